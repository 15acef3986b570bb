/*
 * Work modes for SetControlSmartMode: Normal is 0, Smart is 1.
 */
namespace Common.SmartSetting.Enum
{
    /// <summary>
    /// 控制器工作模式
    /// </summary>
    public enum ControlWorkMode
    {
        Normal = 0,
        Smart = 1
    }
}
