// Stand-in for the LED controller hardware, which is not here: answers on loopback as the MX
// controller's HTTP API and as the Mars sending card over TCP, and prints what it receives.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ControllerStandIn
{
    /// <summary>
    /// 控制器硬件的替身。用法：ControllerStandIn [HTTP 端口 18080] [TCP 端口 18081]
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int httpPort = args.Length > 0 ? int.Parse(args[0]) : 18080;
            int tcpPort = args.Length > 1 ? int.Parse(args[1]) : 18081;
            var sendingCard = new TcpListener(IPAddress.Loopback, tcpPort);
            sendingCard.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var client = sendingCard.AcceptTcpClient();
                    new Thread(() => ServeSendingCard(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();

            var controllerApi = new HttpListener();
            controllerApi.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            controllerApi.Start();
            Console.WriteLine("MX controller API on http://127.0.0.1:{0}/, Mars sending card on 127.0.0.1:{1}", httpPort, tcpPort);
            while (true)
            {
                var context = controllerApi.GetContext();
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    Console.WriteLine("HTTP {0} {1} {2}", context.Request.HttpMethod, context.Request.Url.AbsolutePath, reader.ReadToEnd());
                }
                context.Response.Close();
            }
        }

        /// <summary>
        /// 读取每帧：设备类型(1) 板序号(2) 地址(4) 数据长度(2) 数据，小端；打印后应答一个字节 0
        /// </summary>
        private static void ServeSendingCard(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var reader = new BinaryReader(stream);
                try
                {
                    while (true)
                    {
                        var deviceType = reader.ReadByte();
                        var boardIndex = reader.ReadUInt16();
                        var address = reader.ReadUInt32();
                        var data = reader.ReadBytes(reader.ReadUInt16());
                        Console.WriteLine("TCP device {0} board {1} address 0x{2:X} data[{3}] {4}{5}", deviceType, boardIndex, address, data.Length, BitConverter.ToString(data.Take(16).ToArray()), data.Length > 16 ? "-..." : "");
                        stream.WriteByte(0);
                    }
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
