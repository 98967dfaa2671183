/*
 * Encashment detail line carrying a signature that CurrentEncashment.AddMoney refreshes.
 */
using System;

namespace Core.Finances.Encashments.Model
{
    public class CurrentEncashmentDetail : EncashmentDetail
    {
        public String Signature { get; set; }
    }
}
