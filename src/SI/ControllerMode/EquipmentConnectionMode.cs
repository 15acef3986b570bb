/*
 * Per the tests, None and Normal select CX, Backup MX and CSC Mars.
 */
namespace SI.ControllerMode
{
    /// <summary>
    /// 设备连接模式
    /// </summary>
    public enum EquipmentConnectionMode
    {
        None,
        Normal,
        Backup,
        CSC
    }
}
