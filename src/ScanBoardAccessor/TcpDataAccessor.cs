/*
 * Sends packages to the sending card over one TCP connection, opened on the first call from the
 * ScanBoardEndPoint setting and kept for later calls. Each call writes a frame of the device-type
 * byte followed by the package's bytes, then waits up to timeout for one reply byte, and 0 gives
 * Success. Any other byte, end of stream (-1), IOException or SocketException closes and forgets
 * the connection and gives Failed, so the next call connects again.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;

namespace ScanBoardAccessor
{
    /// <summary>
    /// 经 TCP 连接发送卡（配置 ScanBoardEndPoint，host:port）：首次发送时连接并保持，
    /// 发送 设备类型 + 数据包，应答一个字节 0 为成功
    /// </summary>
    public class TcpDataAccessor : IDataAccessor
    {
        private readonly object _syncRoot = new object();
        private TcpClient _client;

        public PackageResult SendDataNew(IPackage package, bool needReply, List<AbstractEquipment> listEquipment, bool isBroadcast, int timeout, bool isRetry, byte deviceType)
        {
            // The lock keeps each write and its reply read together, so concurrent calls cannot
            // take each other's reply byte.
            lock (_syncRoot)
            {
                try
                {
                    if (_client == null)
                    {
                        var endPoint = ConfigurationManager.AppSettings["ScanBoardEndPoint"].Split(':');
                        _client = new TcpClient(endPoint[0], int.Parse(endPoint[1]));
                    }
                    var packageBytes = package.ToBytes();
                    var frame = new byte[packageBytes.Length + 1];
                    frame[0] = deviceType;
                    packageBytes.CopyTo(frame, 1);
                    var stream = _client.GetStream();
                    stream.Write(frame, 0, frame.Length);
                    stream.ReadTimeout = timeout;
                    if (stream.ReadByte() == 0)
                    {
                        return PackageResult.Success;
                    }
                }
                catch (IOException)
                {
                }
                catch (SocketException)
                {
                }
                if (_client != null)
                {
                    _client.Close();
                    _client = null;
                }
                return PackageResult.Failed;
            }
        }
    }
}
