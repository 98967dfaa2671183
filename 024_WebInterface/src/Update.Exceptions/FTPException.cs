using System;
using Update.Model;

namespace Update.Exceptions
{
    public class FTPException : Exception
    {
        public FTPException(DownloadResult result)
            : base("Загрузка по FTP: " + result)
        {
            Result = result;
        }

        public DownloadResult Result { get; private set; }
    }
}
