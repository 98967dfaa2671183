using System;
using System.IO;
using System.Net;

namespace Update.Logic
{
    /// <summary>
    /// Загрузка файлов с FTP-сервера и выгрузка на него
    /// </summary>
    public class FTPClientWrapper : IDisposable
    {
        private readonly string host;
        private readonly NetworkCredential credential;
        private bool passive;
        private string directory = string.Empty;

        public FTPClientWrapper(string host, string user, string password)
        {
            this.host = host;
            credential = new NetworkCredential(user, password);
        }

        public void OpenPassive()
        {
            passive = true;
        }

        public void ChangeDirectory(string directory)
        {
            this.directory = directory ?? string.Empty;
        }

        public void GetFile(string remoteFile, string localFile)
        {
            var request = Request(remoteFile, WebRequestMethods.Ftp.DownloadFile);
            using (var response = request.GetResponse())
            using (var stream = response.GetResponseStream())
            using (var file = File.Create(localFile))
            {
                stream.CopyTo(file);
            }
        }

        public void PutFile(string localFile, string remoteFile)
        {
            var request = Request(remoteFile, WebRequestMethods.Ftp.UploadFile);
            using (var stream = request.GetRequestStream())
            using (var file = File.OpenRead(localFile))
            {
                file.CopyTo(stream);
            }
            request.GetResponse().Dispose();
        }

        private FtpWebRequest Request(string remoteFile, string method)
        {
            var request = (FtpWebRequest)WebRequest.Create(new Uri(string.Format("ftp://{0}/{1}", host, string.IsNullOrEmpty(directory) ? remoteFile : directory.Trim('/') + "/" + remoteFile)));
            request.Method = method;
            request.Credentials = credential;
            request.UsePassive = passive;
            request.UseBinary = true;
            return request;
        }

        public void Dispose()
        {
        }
    }
}
