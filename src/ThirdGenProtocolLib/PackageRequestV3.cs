/*
 * Serializes a request as board index, address and data length, then the data, little-endian
 * through BinaryWriter. Timeout, SleepTime and AfterTimeout are not written.
 */
using System.IO;
using ProtocalLibComomon;

namespace ThirdGenProtocolLib
{
    /// <summary>
    /// 三代协议请求包：板序号(2) 地址(4) 数据长度(2) 数据，小端
    /// </summary>
    public class PackageRequestV3 : IPackage
    {
        public byte[] DataThree { get; set; }

        public uint ScanboardAddr { get; set; }

        public int Timeout { get; set; }

        public int SleepTime { get; set; }

        public int ScanBoardIndex { get; set; }

        public int AfterTimeout { get; set; }

        public byte[] ToBytes()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // For example, index 0, address 0x2000040 and data {01} give 00-00 40-00-00-02
                // 01-00 01, nine bytes.
                writer.Write((ushort)ScanBoardIndex);
                writer.Write(ScanboardAddr);
                writer.Write((ushort)DataThree.Length);
                writer.Write(DataThree);
                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
