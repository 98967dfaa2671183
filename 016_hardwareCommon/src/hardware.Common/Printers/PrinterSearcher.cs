using System.Collections.Generic;
using System.IO.Ports;
using hardware.Common.Enums;

namespace hardware.Common.Printers
{
    /// <summary>
    /// Класс поиска принтера на последовательном порту по специфичным командам
    /// </summary>
    public class PrinterSearcher
    {
        private readonly static Dictionary<byte, PrinterModel> printerModels = new Dictionary<byte, PrinterModel>
        {
            { 0x27, PrinterModel.CitizenCST2000 },
			{ 0x51, PrinterModel.CitizenPPU700 },
			{ 0x75, PrinterModel.CitizenCST2000 },
			{ 0x20, PrinterModel.EpsonEUT422 },
			{ 0x5D, PrinterModel.EpsonEUT422 },
			{ 0x95, PrinterModel.EpsonEUT422 },
            { 0xA8, PrinterModel.Star },
        };

        private static int readBufferSize = 128;

        /// <summary>
        /// Метод для поиска принтера на порту
        /// </summary>
        /// <param name="serialPort">Объект с последовательным портом</param>
        /// <param name="model">Выходной параметр, содержащий модель принтера</param>
        /// <returns>Была ли определена модель принтера</returns>
        public static bool TryToSearch(SerialPort serialPort, out PrinterModel model)
        {
            model = PrinterModel.None;

            try
            {
                // Отправляем команду опросы статуса
                serialPort.Write(new byte[] { 0x1D, 0x49, 0x01 }, 0, 3);

                // Необходимо дождаться ответа
                System.Threading.Thread.Sleep(100);

                // Выделяем память под считываемый ответ
                var readBuffer = new byte[readBufferSize];

                // Получаем ответ
                var count = serialPort.Read(readBuffer, 0, readBuffer.Length);

                // Выделяем память под фактическое число считанных байт
                var buffer = new byte[count];

                // Помещаем считанные данные в выделенный массив
                System.Array.Copy(readBuffer, buffer, count);

                // Проверяем корректность ответа на команду
                if (buffer.Length != 1)
                {
                    return false;
                }

                if (printerModels.TryGetValue(buffer[0], out model))
                {
                    return true;
                }
            }
            catch
            { }

            return false;
        }

        /// <summary>
        /// Метод для идентификации модели принтера на порту
        /// </summary>
        /// <param name="serialPort">Объект с последовательным портом</param>
        /// <returns>Был ли определен ESC/POS принтер</returns>
        public static bool IsItStarPrinter(SerialPort serialPort)
        {
            try
            {
                // Отправляем первую STAR команду опроса статуса integrity check
                serialPort.Write(new byte[] { 0x1B, 0x06, 0x01 }, 0, 3);

                // Необходимо дождаться ответа
                System.Threading.Thread.Sleep(100);

                // Выделяем память под считываемый ответ
                var readBuffer = new byte[readBufferSize];

                // Получаем ответ
                var count = serialPort.Read(readBuffer, 0, readBuffer.Length);

                // Выделяем память под фактическое число считанных байт
                var buffer = new byte[count];

                // Помещаем считанные данные в выделенный массив
                System.Array.Copy(readBuffer, buffer, count);

                // Проверяем корректность ответа на команду
                if (buffer.Length != 9)
                {
                    return false;
                }

                return true;
            }
            catch
            { }

            return false;
        }
    }
}
