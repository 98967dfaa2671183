/*
 * Looks up commission limits by provider id in a static dictionary that the static constructor
 * creates empty.
 */
using System;
using System.Collections.Generic;
using Core.Finances.Commissions.Model;

namespace Core.Finances.Commissions
{
    /// <summary>
    /// Обертка для помощника в работе с лимитами комиссий
    /// </summary>
    static class LimitBindingWrapper
    {
        private static Dictionary<string, Core.Finances.Commissions.Model.CommissionLimit> Limits { get; set; }

        static LimitBindingWrapper()
        {
            Limits = new Dictionary<string, CommissionLimit>();
        }

        public static Boolean HasLimit(string providerId)
        {
            return Limits.ContainsKey(providerId);
        }

        /// <summary>
        /// Returns null for an unknown id, so callers either test HasLimit first or check the
        /// result for null.
        /// </summary>
        public static CommissionLimit GetLimit(string providerId)
        {
            if (Limits.ContainsKey(providerId))
            {
                return Limits[providerId];
            }

            return null;
        }
    }
}
