using System;
using System.IO;
using Helpers.Tracing;

namespace Update.Logic
{
    public static class FileManager
    {
        /// <summary>
        /// Удаляет все файлы каталога
        /// </summary>
        public static void ClearDirectory(string directory)
        {
            foreach (var file in Directory.GetFiles(directory))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Копирует все файлы каталога в другой, с заменой
        /// </summary>
        public static bool CopyFiles(string from, string to)
        {
            try
            {
                Directory.CreateDirectory(to);
                foreach (var file in Directory.GetFiles(from))
                {
                    File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
                }
                return true;
            }
            catch (Exception ex)
            {
                Logs.Trace("FileManager.CopyFiles(...)", ex, TraceCategoryEnum.Error);
                return false;
            }
        }
    }
}
