/*
 * Sizes in pixels and colours of the background zone and of the middle zone, which BlankScreen
 * draws from its top-left corner.
 */
using System.Drawing;

namespace Common.SmartSetting.CommonData
{
    /// <summary>
    /// 打屏参数：背景区与中间区的尺寸和颜色
    /// </summary>
    public class HitScreenParam
    {
        public int BackWidth { get; set; }

        public int BackHeight { get; set; }

        public int MidWidth { get; set; }

        public int MidHeight { get; set; }

        public Color BackColor { get; set; }

        public Color MidColor { get; set; }
    }
}
