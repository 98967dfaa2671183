/*
 * Keeps a saved list of accounts, each tagged with a ListType. The static constructor loads it
 * once through the shared Serializer, and every change is written straight back. Accounts are
 * compared by exact string equality. Add keeps an account to a single entry, whatever its type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Store;
using System.IO;
using Helpers.Tracing;

namespace Core.Settings.Common.Lists
{
    [Serializable]
    public class ListElement
    {
        public string Account { get; set; }
        public ListType Type { get; set; }
    }

    public static class ListsWrapper
    {
        #region serialization

        /// <summary>
        /// Returns the Serializer's shared instance, so Add and Remove change exactly what
        /// Serialize writes.
        /// </summary>
        public static List<ListElement> Model
        {
            get { return Serializer<List<ListElement>>.Instance; }
            private set { Serializer<List<ListElement>>.Instance = value; }
        }

        /// <summary>
        /// If the file is missing, the list stays as Serializer provides it. Any other load error
        /// is logged and swallowed, so later calls still run.
        /// </summary>
        static ListsWrapper()
        {
            try
            {
                Serializer<List<ListElement>>.Deserialize();
            }
            catch (FileNotFoundException)
            {
                //конфигурационного файла нет
            }
            catch (Exception e)
            {
                Logs.Trace("ListsWrapper.ListsWrapper()", e, TraceCategoryEnum.ERROR);
            }
        }            

        #endregion

        /// <summary>
        /// Проверка наличия реквизита в списках
        /// </summary>
        public static bool InLists(string account)
        {
            // True when the account appears with any type.
            return Model.Count(x => x.Account == account)!=0;
        }

        /// <summary>
        /// Проверка наличия реквизита конкретного списка
        /// </summary>
        public static bool InList(string account, ListType type)
        {
            // True only when the account appears with this exact type.
            return Model.Count(x => x.Account == account && x.Type == type) != 0;            
        }

        /// <summary>
        /// Добавляет элемент списка
        /// </summary>
        public static void Add(string account, ListType type)
        {
            // An account already present under another type is not re-tagged; the call does
            // nothing.
            if (Model.Count(x => x.Account == account) == 0)
            {
                Model.Add(new ListElement { Account = account, Type = type });
                // The list is saved after every addition, not in batches.
                Serializer<List<ListElement>>.Serialize();
            }
        }

        /// <summary>
        /// Удаляет элемент списка
        /// </summary>
        public static void Remove(string account)
        {
            // Only the first matching entry is removed.
            var listElement = Model.FirstOrDefault(x => x.Account == account);
            if (listElement != null)
            {
                Model.Remove(listElement);
                Serializer<List<ListElement>>.Serialize();                
            }
        }
    }
}
