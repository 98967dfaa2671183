/*
 * Supplies the fixed subfolder name and the banner sizes used by AdvertisingBuilder. Place 3 gets
 * 320 by 190, and every other place gets 225 by 165.
 */
namespace GUIModel.Advertising
{
    public static class AdvertisingHelper
    {
        /// <summary>
        /// Получение пути для сохранения файлов для распознавания устройствами
        /// </summary>
        public static string GetSubPath()
        {
            return "_regional_";
        }

        public static void GetWidthAndHeight(int place, out string width, out string height)
        {
            width = "225";
            height = "165";
            if (place == 3)
            {
                width = "320";
                height = "190";
            }
        }
    }
}
