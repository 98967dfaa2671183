using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Helpers.Helpers;
using Helpers.Tracing;
using Update.Logic;
using Update.Model;

namespace Update
{
    /// <summary>
    /// Обновление программы и загрузка баннеров с FTP-сервера в каталог temp
    /// </summary>
    public class Updater
    {
        /// <summary>
        /// Архив версии в ее каталоге на сервере
        /// </summary>
        private const string UpdateArchive = "update.zip";

        private readonly SignatureConfiguration config;

        private readonly string tempDirectory = Path.Combine(Environment.CurrentDirectory, "temp");

        public Updater(SignatureConfiguration config)
        {
            this.config = config;
        }

        /// <summary>
        /// Каталог на сервере называет версию. Если это не запущенная версия, ее архив скачивается
        /// и распаковывается в temp/update, а actualVersion говорит, что новую версию пора ставить.
        /// </summary>
        public bool Update(out bool actualVersion)
        {
            actualVersion = false;
            try
            {
                if (config.Directory == Assembly.GetEntryAssembly()?.GetName().Version.ToString())
                {
                    return true;
                }

                Download(new[] { UpdateArchive });
                if (!ZipWrapper.Extract(Path.Combine(tempDirectory, UpdateArchive), Path.Combine(tempDirectory, "update")))
                {
                    return false;
                }
                actualVersion = true;
                return true;
            }
            catch (Exception ex)
            {
                Logs.Trace("Updater.Update(...)", ex, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Скачивает файлы баннеров в temp
        /// </summary>
        public bool UpdateAdv(List<string> files)
        {
            try
            {
                Download(files);
                return true;
            }
            catch (Exception ex)
            {
                Logs.Trace("Updater.UpdateAdv(...)", ex, TraceCategoryEnum.Error);
                return false;
            }
        }

        private void Download(IEnumerable<string> files)
        {
            Directory.CreateDirectory(tempDirectory);
            using (var ftp = new FTPClientWrapper(config.Adress, config.Login, config.Password))
            {
                ftp.OpenPassive();
                ftp.ChangeDirectory(config.Directory);
                foreach (var file in files)
                {
                    ftp.GetFile(file, Path.Combine(tempDirectory, file));
                }
            }
        }
    }
}
