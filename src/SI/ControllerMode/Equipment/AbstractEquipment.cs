namespace SI.ControllerMode.Equipment
{
    /// <summary>
    /// 设备基类
    /// </summary>
    public abstract class AbstractEquipment
    {
    }
}
