/*
 * Builds CCNet command frames in this order: sync byte, device address, total length, command
 * code, payload, then a CRC-16 from CRCCalculator over everything before it. Frames for commands
 * without payload are built once and cached per command.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CCNet
{
    internal static class CommandBuilder
    {
        // Синхронизирующий байт
        private const byte SYNC = 0x02;

        // Адрес устройства
        private const byte ADR = 0x03;

        private static Dictionary<CCNetCommand, byte[]> Cache { get; set; }

        static CommandBuilder()
        {
            Cache = new Dictionary<CCNetCommand, byte[]>();
        }

        /// <summary>
        /// Later calls for the same command return the same cached array instance, not a new copy.
        /// </summary>
        public static byte[] GetCommand(CCNetCommand command)
        {
            var data = new byte[] { };
            if (!Cache.ContainsKey(command))
            {
                var fullCommand = GetCommand(command, data);
                Cache.Add(command, fullCommand);
            }
            return Cache[command];
        }
        public static byte[] GetCommand(CCNetCommand command, byte[] data)
        {
            // обнуляем индекс
            int i = 0;

            // размер включает 4 байта + 2 байта на CRC-16
            var size = (data.Length + 6);
            // The length byte counts the whole frame, so the payload can be at most 249 bytes. An
            // empty payload gives a 6-byte frame.
            if (size > 0xFF)
            {
                throw new ArgumentException("big data size");
            }

            // формируем команду
            var buffer = new byte[size];
            buffer[i++] = SYNC;
            buffer[i++] = ADR;
            buffer[i++] = (byte)size;
            buffer[i++] = (byte)command;
            foreach (var item in data)
            {
                buffer[i++] = item;
            }

            // рассчитываем CRC-16
            var m = buffer.Take(size - 2).ToArray();
            // C# evaluates arguments left to right, so the low CRC byte lands at index size-2 and
            // the high byte at size-1.
            CRCCalculator.Calculate(m, out buffer[i++], out buffer[i++]);
            return buffer;
        }
    }
}
