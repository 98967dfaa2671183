using System;
using System.Collections.Generic;
using System.Linq;
using Core.Store;
using Helpers.Tracing;
using System.IO;

namespace Core.Settings.Common.BanknoteNominal
{
    /// <summary>
    /// Дата-класс для поставки информации о запрещенных купюрах
    /// </summary>
    [Serializable]
    public class BanknoteNominalItem
    {
        /// <summary>
        /// Величина купюры.
        /// </summary>
        public int Nominal { get; set; }

        /// <summary>
        /// Запрещена купюра или нет
        /// </summary>
        public bool IsBanned { get; set; }

        /// <summary>
        /// Конструктор модели для того, чтобы сериализатор работал
        /// </summary>
        public BanknoteNominalItem()
        {
        }
    }

    /// <summary>
    /// Обертка для организации работы контроллера.
    /// При каждом запуске список читается из файла.
    /// В файле хранится список номиналов с признаком запрета.
    /// </summary>
    public static class BanknoteNominalWrapper
    {
        /// <summary>
        /// Модель под контролем обертки. Если список пуст, подставляется список по умолчанию
        /// </summary>
        public static List<BanknoteNominalItem> Model
        {
            // An empty stored list is swapped for the defaults in memory only. Nothing is written
            // until Serialize is called.
            get 
            {
                // если список пуст,
                // то устанавливаем данные по умолчанию
                if (Serializer<List<BanknoteNominalItem>>.Instance.Count == 0)
                    Serializer<List<BanknoteNominalItem>>.Instance = Default;
                
                return Serializer<List<BanknoteNominalItem>>.Instance;
            }
            set { Serializer<List<BanknoteNominalItem>>.Instance = value; }
        }

        /// <summary>
        /// В конструкторе считываем данные из файла
        /// </summary>
        static BanknoteNominalWrapper()
        {
            // A missing file is normal and ignored. Other load errors are logged and the wrapper
            // still initialises.
            try
            {
                Serializer<List<BanknoteNominalItem>>.Deserialize();
            }
            catch (FileNotFoundException)
            {
                //конфигурационного файла нет
            }
            catch (Exception e)
            {
                Logs.Trace("NominalWrapper.NominalWrapper()", e, TraceCategoryEnum.ERROR);                            
            }
        }

        /// <summary>
        /// Явное сохранение модели
        /// </summary>
        public static void Serialize()
        {
            // Changes made through Model are not persisted until this is called.
            Serializer<List<BanknoteNominalItem>>.Serialize();
        }

        /// <summary>
        /// Список номиналов по умолчанию
        /// </summary>
        private static List<BanknoteNominalItem> Default
        {
            get 
            {
                // A fresh list on every call. IsBanned is left false, so no nominal is banned by
                // default.
                return new List<BanknoteNominalItem>
                {
                    new BanknoteNominalItem(){Nominal = 10},
                    new BanknoteNominalItem(){Nominal = 50},
                    new BanknoteNominalItem(){Nominal = 100},
                    new BanknoteNominalItem(){Nominal = 200},
                    new BanknoteNominalItem(){Nominal = 500},
                    new BanknoteNominalItem(){Nominal = 1000},
                    new BanknoteNominalItem(){Nominal = 2000},
                    new BanknoteNominalItem(){Nominal = 5000}
                };  
            }
        }

        /// <summary>
        /// Клиенту нужно знать, запрещен ли данный номинал.
        /// Возвращает признак запрета для переданного номинала.
        /// </summary>
        public static bool NominalIsBanned(int nominal)
        {
            // A nominal missing from the list, or any error while looking it up, is reported as
            // not banned.
            try
            {
                var outmodel = Model.FirstOrDefault(x => x.Nominal == nominal);
                if (outmodel != null)
                    return outmodel.IsBanned;
            }
            catch (Exception e)
            {
                Logs.Trace("BanknoteNominalWrapper.NominalIsBanned", e, TraceCategoryEnum.SYSTEM);                            
            }

            // В остальных случаях номинал не запрещен
            return false;
        }
    }
}
