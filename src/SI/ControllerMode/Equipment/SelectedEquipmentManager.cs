/*
 * Holds the selected connection mode, which the example and tests reach through NormalSingleton.
 */
namespace SI.ControllerMode.Equipment
{
    /// <summary>
    /// 当前选中设备的管理
    /// </summary>
    public class SelectedEquipmentManager
    {
        public EquipmentConnectionMode SelectedEquipmentConnectionMode { get; set; }
    }
}
