/*
 * Parses an Intel HEX firmware file into DataSegment groups. Compile reads all lines and requires
 * the end-of-file record before walking them. Address records set the current high offset, and
 * data records are grouped by middle offset. IsOk reports whether every group holds exactly 16
 * records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CCNet.Firmware
{
    public class Firmware_CashCode
    {
        /// <summary>
        /// Stays null until Compile runs on a non-empty file.
        /// </summary>
        List<DataSegment> _dataSegments;
        public List<DataSegment> DataSegments
        {
            get
            {
                return this._dataSegments;
            }
        }

        public bool IsOk { get; private set; }

        string path = string.Empty;

        public Firmware_CashCode(string fPath)
        {
            if (!File.Exists(fPath))
            {
                throw new FileNotFoundException("Файл прошивки не найден");
            }
            path = fPath;
        }

        public void Compile()
        {
            int len;
            int i = 0;
            int offset = 0;
            int oldOffset = -1;
            DataSegment s = null;
            try
            {
                string[] lines = File.ReadAllLines(path);
                len = lines.Length;

                if (len > 0)
                    this._dataSegments = new List<DataSegment>();

                // разбирает файл прошивки на отдельные части (16 строк в сегменте)
                if(!lines.Contains(":00000001FF"))
                {
                    // An empty file also fails here, because it cannot contain the closing record.
                    throw new Exception("Неверный формат файла прошивки. Не обнаружено закрывающей записи.");
                }

                foreach (string line in lines)
                {
                    var sgm = new Segment(line);
                    i++;
                    if (sgm.IsEOF)
                    {
                        break;
                    }

                    // Resetting oldOffset forces the next data record into a new group, even when
                    // its middle offset matches the one before the address record.
                    if (sgm.IsAddrSegment)
                    {
                        offset = ByteHelper.GetInt32(sgm.Data);
                        oldOffset = -1;
                        continue;
                    }

                    // A group is opened only when the middle offset differs from the previous
                    // record's. Records with equal middle offsets that are separated by a
                    // different one therefore end up in separate groups.
                    if (oldOffset != sgm.OffsetMiddle)
                    {
                        oldOffset = sgm.OffsetMiddle;
                        s = new DataSegment(offset, oldOffset);
                        this._dataSegments.Add(s);
                        s.AddSegment(sgm);
                    }
                    else
                    {
                        s.AddSegment(sgm);
                    }
                }

                // check data integrity
                if (_dataSegments.Count(item => item.Segments.Count != 16) == 0)
                    IsOk = true;
                else
                    IsOk = false;

            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
