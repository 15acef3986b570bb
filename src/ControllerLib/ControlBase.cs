/*
 * Builds JSON bodies for the MX controller's calibration-screen API and posts them over HTTP. The
 * Get...JsonStr helpers serialize anonymous objects, whose property names become the JSON keys.
 * SendURLData posts one body to the ControllerUrl setting plus a path. A refused connection or a
 * non-2xx status raises WebException and gives Failed; otherwise it gives Success without reading
 * the reply.
 */
using System.Configuration;
using System.Drawing;
using System.Net;
using Newtonsoft.Json;
using ProtocalLibComomon;

namespace ControllerLib
{
    /// <summary>
    /// MX 控制器的 HTTP 接口（配置 ControllerUrl）
    /// </summary>
    public class ControlBase
    {
        /// <summary>
        /// POST json 到 ControllerUrl + url，2xx 为成功
        /// </summary>
        public PackageResult SendURLData(string jsonData, string url)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.UploadString(ConfigurationManager.AppSettings["ControllerUrl"] + url, "POST", jsonData);
                }
                return PackageResult.Success;
            }
            catch (WebException)
            {
                return PackageResult.Failed;
            }
        }

        public string GetControlHitScreenEnJsonStr(bool enable)
        {
            return JsonConvert.SerializeObject(new { enable });
        }

        public string GetControlHitScreenBackGroundJsonStr(Color color)
        {
            return JsonConvert.SerializeObject(new { color = ToJsonColor(color) });
        }

        public string GetControlHitScreenDrawregionJsonStr(Color color, int x, int y, int width, int height)
        {
            return JsonConvert.SerializeObject(new { color = ToJsonColor(color), regions = new[] { new { x, y, width, height } } });
        }

        public string GetControlHitScreenDrawMutiRegionJsonStr(Color color, int x1, int y1, int width1, int height1, int x2, int y2, int width2, int height2)
        {
            // The two regions keep their argument order in the regions array.
            var regions = new[] { new { x = x1, y = y1, width = width1, height = height1 }, new { x = x2, y = y2, width = width2, height = height2 } };
            return JsonConvert.SerializeObject(new { color = ToJsonColor(color), regions });
        }

        private static object ToJsonColor(Color color)
        {
            // Alpha is dropped and each byte is written as a number, so Color.Red becomes
            // {"r":255,"g":0,"b":0}.
            return new { r = color.R, g = color.G, b = color.B };
        }
    }
}
