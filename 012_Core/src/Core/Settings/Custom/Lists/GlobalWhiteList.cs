/*
 * Serializable list of number strings for one terminal, stored in GlobalWhiteList.dat through
 * SerializePathHelper.
 */
namespace Core.Settings.Custom.Lists
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class GlobalWhiteList : IAutoValidate
    {
        //------------------------------------------------------------------------------------------------ поля
        public long TerminalId { get; set; }

        /// <summary>
        /// Список номеров, которые не нуждаются в подтверждении
        /// </summary>
        public List<string> Numbers { get; set; }

        //------------------------------------------------------------------------------------------------ Интерфейс IAutoValidate

        public bool IsValid
        {
            get
            {
                // An empty list passes, so no numbers is valid, while a null list, meaning none
                // was set, is not.
                if ((TerminalId == 0) || (Numbers == null))
                {
                    return false;
                }

                return true;
            }
        }
    }
}
