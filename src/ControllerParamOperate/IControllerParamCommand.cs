/*
 * Declares what each controller operator offers. Entering and leaving smart mode and setting the
 * work mode take an optional equipment list and report a PackageResult. Showing and leaving the
 * calibration screen for a step report a bool. The light-point calls return nothing.
 */
using System.Collections.Generic;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Enum;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;

namespace ControllerParamOperate
{
    /// <summary>
    /// 控制器智能设置操作：CX、MX、Mars 各自实现
    /// </summary>
    public interface IControllerParamCommand
    {
        PackageResult EnterSmartMode(List<AbstractEquipment> listEquip = null);

        PackageResult ExitSmartMode(List<AbstractEquipment> listEquip = null);

        bool SetDVIHitScreenDisplay(AutoSetStepType autoStepType, HitScreenParam hitScreenParam);

        void AddLightPoint(int count = 1);

        bool ExitDVIHitScreenDisplay(AutoSetStepType autoStepType);

        void ClearAllLightPoint();

        void RemoveLightPoint(int count = 1);

        PackageResult SetControlSmartMode(ControlWorkMode mode, List<AbstractEquipment> listEquip = null);
    }
}
