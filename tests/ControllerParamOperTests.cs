/*
 * Checks that the connection mode picks the operator type, then exercises each operator. For CX it
 * reads the BlankScreen window's pixels. For MX a local HTTP listener records posts, and for Mars
 * a local TCP listener reads frames and replies 0. The tests share the mode, operator and TCP
 * accessor singletons, so each starts with Select, and xUnit runs one class's tests one at a time.
 * The listener ports must match ControllerUrl and ScanBoardEndPoint in the test configuration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common.Controls;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Enum;
using ProtocalLibComomon;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Singleton;
using Xunit;

namespace ControllerParamOperate.Tests
{
    public class ControllerParamOperTests
    {
        /// <summary>
        /// A red 4 by 2 middle zone on a blue 40 by 30 background, so FirstRow can tell zones and
        /// lit cells apart by colour.
        /// </summary>
        private static readonly HitScreenParam Param = new HitScreenParam { BackWidth = 40, BackHeight = 30, MidWidth = 4, MidHeight = 2, BackColor = Color.Blue, MidColor = Color.Red };

        /// <summary>
        /// Stores the mode, then calls SetCommand so the returned operator matches it.
        /// </summary>
        private static IControllerParamCommand Select(EquipmentConnectionMode mode)
        {
            NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode = mode;
            ContrllerParamOperCommon.Instance.SetCommand();
            return ContrllerParamOperCommon.Instance.ControllerParamOper;
        }

        [Fact]
        public void SetCommand_PicksTheOperatorOfTheConnectionMode()
        {
            Assert.IsType<CXControllerOperate>(Select(EquipmentConnectionMode.None));
            Assert.IsType<CXControllerOperate>(Select(EquipmentConnectionMode.Normal));
            Assert.IsType<MXControllerOperate>(Select(EquipmentConnectionMode.Backup));
            Assert.IsType<MarsControllerOperate>(Select(EquipmentConnectionMode.CSC));
        }

        [Fact]
        public void HitScreenWindow_ShowsZonesAndLightPoints()
        {
            var oper = Select(EquipmentConnectionMode.Normal);
            Assert.False(oper.SetDVIHitScreenDisplay(AutoSetStepType.CONSIST_ADJUST, null));

            Assert.True(oper.SetDVIHitScreenDisplay(AutoSetStepType.CONSIST_ADJUST, Param));
            var form = Application.OpenForms.OfType<BlankScreen>().Single();
            Assert.Equal(new Size(40, 30), form.ClientSize);
            // Pixels x 0..3 lie in the 4-wide middle zone and x 4..5 in the background. So the
            // window opens with one lit cell one pixel wide, and each light-point call moves the
            // white/red edge by one pixel.
            Assert.Equal("WRRRBB", FirstRow(form));
            oper.AddLightPoint();
            Assert.Equal("WWRRBB", FirstRow(form));
            oper.RemoveLightPoint();
            Assert.Equal("WRRRBB", FirstRow(form));
            oper.ClearAllLightPoint();
            Assert.Equal("RRRRBB", FirstRow(form));
            Assert.True(oper.ExitDVIHitScreenDisplay(AutoSetStepType.CONSIST_ADJUST));
            Assert.Empty(Application.OpenForms.OfType<BlankScreen>());
        }

        [Fact]
        public void MXHardwareHitScreen_PostsToTheController()
        {
            var requests = new List<string>();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:18090/");
                listener.Start();
                // Records path and body of each request in arrival order. Each upload returns only
                // after Response.Close, which follows the record, so all seven are listed when the
                // using block ends.
                Task.Run(() =>
                {
                    while (true)
                    {
                        var context = listener.GetContext();
                        lock (requests)
                        {
                            requests.Add(context.Request.Url.AbsolutePath + " " + new StreamReader(context.Request.InputStream).ReadToEnd());
                        }
                        context.Response.Close();
                    }
                });
                var oper = Select(EquipmentConnectionMode.Backup);
                Assert.Equal(PackageResult.Success, oper.EnterSmartMode());
                Assert.True(oper.SetDVIHitScreenDisplay(AutoSetStepType.CONSIST_ADJUST, Param));
                oper.AddLightPoint(2);
                Assert.True(oper.ExitDVIHitScreenDisplay(AutoSetStepType.CONSIST_ADJUST));
                oper.ExitSmartMode();
            }
            const string correction = "/api/v1/device/hwscreen/correction";
            const string white = "{\"color\":{\"r\":255,\"g\":255,\"b\":255},\"regions\":[{\"x\":0,\"y\":0,\"width\":4,\"height\":0},";
            // Expected are two enable:true posts and the red middle colour sent as background.
            // Then comes a two-region draw after showing the screen and another after
            // AddLightPoint(2): the first region stays white 4 by 0, the second widens from 1 to
            // 3. Last are two enable:false posts.
            Assert.Equal(new[]
            {
                correction + " {\"enable\":true}",
                correction + " {\"enable\":true}",
                "/api/v1/device/hwscreen/backgroundchanged {\"color\":{\"r\":255,\"g\":0,\"b\":0}}",
                correction + "/drawmultiregion " + white + "{\"x\":0,\"y\":0,\"width\":1,\"height\":1}]}",
                correction + "/drawmultiregion " + white + "{\"x\":0,\"y\":0,\"width\":3,\"height\":1}]}",
                correction + " {\"enable\":false}",
                correction + " {\"enable\":false}"
            }, requests);
        }

        [Fact]
        public async Task MarsSmartMode_WritesRegistersToTheSendingCard()
        {
            var frames = new List<string>();
            var listener = new TcpListener(IPAddress.Loopback, 18091);
            listener.Start();
            // Reads exactly 54 frames in the layout TcpDataAccessor and PackageRequestV3 produce,
            // replies 0 to each, then closes the connection.
            var server = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var reader = new BinaryReader(stream);
                    while (frames.Count < 54)
                    {
                        var deviceType = reader.ReadByte();
                        var index = reader.ReadUInt16();
                        var address = reader.ReadUInt32();
                        var data = reader.ReadBytes(reader.ReadUInt16());
                        // The address is in hex without leading zeros and at most 6 data bytes are
                        // kept, e.g. "1 0 2000051 00-02-00-02-00-00".
                        frames.Add(string.Format("{0} {1} {2:X} {3}", deviceType, index, address, BitConverter.ToString(data.Take(6).ToArray())));
                        stream.WriteByte(0);
                    }
                }
            });
            var oper = Select(EquipmentConnectionMode.CSC);
            Assert.Equal(PackageResult.Success, oper.EnterSmartMode());
            Assert.Equal(PackageResult.Success, oper.SetControlSmartMode(ControlWorkMode.Smart));
            Assert.Equal(PackageResult.Success, oper.ExitSmartMode());
            // Awaiting the server first means all 54 frames are recorded and its end of the
            // connection is closed.
            await server;
            listener.Stop();

            Assert.Equal(54, frames.Count);
            // Address 2000040 gets 01 in the first frame, the only one shown with device type 0,
            // and 00 in the last.
            Assert.Equal(new[] { "0 0 2000040 01", "1 0 2000028 00-00-00-00", "1 0 2000024 00-02-00-02", "1 0 31000000 E8-03", "1 0 4000000 00-00-00-00-00-00", "1 0 2000051 00-02-00-02-00-00" }, frames.Take(6));
            Assert.Equal("1 0 3100100 00", frames[51]);
            Assert.Equal("1 0 2000000 01", frames[52]);
            Assert.Equal("1 0 2000040 00", frames[53]);
            // the kept connection is broken, then nothing listens
            Assert.Equal(PackageResult.Failed, oper.SetControlSmartMode(ControlWorkMode.Normal));
            // The failed call dropped the kept client, so this one reconnects, finds the listener
            // stopped and gets a SocketException.
            Assert.Equal(PackageResult.Failed, oper.SetControlSmartMode(ControlWorkMode.Normal));
            Assert.Equal(PackageResult.Failed, oper.EnterSmartMode());
        }

        /// <summary>
        /// Renders the form into a bitmap and maps pixels x 0..5 of the top row to W, R or B. Any
        /// other colour makes IndexOf return -1, and the indexing throws.
        /// </summary>
        private static string FirstRow(Form form)
        {
            var palette = new[] { Color.White.ToArgb(), Color.Red.ToArgb(), Color.Blue.ToArgb() };
            using (var bitmap = new Bitmap(form.Width, form.Height))
            {
                form.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                return string.Concat(Enumerable.Range(0, 6).Select(x => "WRB"[Array.IndexOf(palette, bitmap.GetPixel(x, 0).ToArgb())]));
            }
        }
    }
}
