using System;
using System.IO;
using System.Text;
using System.IO.Compression;

namespace Core.Helper
{
    /// <summary>
    /// Output layout, before Base64: a 4-byte length of the UTF-8 source, then the gzip stream. For
    /// "abc" the length is 3.
    /// </summary>
    public static class InvoiceCompressor
    {
        /// <summary>
        /// Производит конвертацию строки в сжатый массив байтов,
        /// представленныйй в строковом формате
        /// </summary>
        public static string CompressString(string text)
        {
            // переводим строку в байт-код, так как будем производить сжатие байтов
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true so ms can still be read after the zip is disposed. Disposing
            // writes the gzip trailer, so reading ms earlier would give a truncated stream.
            using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
            {
                zip.Write(buffer, 0, buffer.Length);
            }

            ms.Position = 0;
            byte[] compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            // Файл сжатия преобразуем в строку для сохранения/передачи
            var gZipBuffer = new byte[compressed.Length + 4];
            System.Buffer.BlockCopy(compressed, 0, gZipBuffer, 4, compressed.Length);
            // BitConverter uses machine byte order, so both ends must share it.
            System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
            return Convert.ToBase64String(gZipBuffer);
        }

        /// <summary>
        /// Производит разждатие строки в простую строку 
        /// </summary>
        public static string DecompressString(string compressedText)
        {
            // Преобразуем в байт-коды
            byte[] gZipBuffer = Convert.FromBase64String(compressedText);
            using (MemoryStream ms = new MemoryStream())
            {
                // Первые четыре байта содержат размер исходной строки
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                ms.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                // Буфер под исходную строку
                byte[] buffer = new byte[dataLength];

                ms.Position = 0;
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
                {
                    int offset = 0;
                    int read;
                    // Read may return fewer bytes than asked, so the loop runs until the buffer is
                    // full or the stream ends. A short stream leaves the tail zero-filled.
                    while (offset < buffer.Length && (read = zip.Read(buffer, offset, buffer.Length - offset)) > 0)
                        offset += read;
                }

                // Преобразуем в строку простую
                return Encoding.UTF8.GetString(buffer);
            }
        }
    }
}
