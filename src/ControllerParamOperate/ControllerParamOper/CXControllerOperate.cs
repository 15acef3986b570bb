/*
 * Provides the controller parameter commands for one connection mode. The smart-mode calls do no
 * work here and always report success. Every hit-screen operation acts on a topmost BlankScreen
 * window kept in _hitScreenForm. SetDVIHitScreenDisplay has to run first to create that window.
 * Until then, the calls that add, remove or clear points, and the exit call, find the field null
 * and do nothing.
 */
using System;
using System.Collections.Generic;
using Common.SmartSetting;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Enum;
using SI.ControllerMode.Equipment;
using Nova.SampleFrameWork.Common;
using ProtocalLibComomon;
using Common.Controls;

namespace ControllerParamOperate
{
    public class CXControllerOperate : AbstractService<CXControllerOperate>, IControllerParamCommand
    {
        /// <summary>
        /// Holds the window created by the most recent SetDVIHitScreenDisplay call. Each display
        /// call replaces it with a new instance.
        /// </summary>
        BlankScreen _hitScreenForm;

        public PackageResult EnterSmartMode(List<AbstractEquipment> listEquip = null)
        {
            return PackageResult.Success;
        }

        public PackageResult ExitSmartMode(List<AbstractEquipment> listEquip = null)
        {
            return PackageResult.Success;
        }

        /// <summary>
        /// Returns false only when hitScreenParam is null. None, unlisted step types and every
        /// handled type all return true, so true does not mean a window was shown.
        /// </summary>
        public bool SetDVIHitScreenDisplay(AutoSetStepType autoStepType, HitScreenParam hitScreenParam)
        {
            if (hitScreenParam == null)
            {
                return false;
            }

            switch (autoStepType)
            {
                case Common.SmartSetting.Enum.AutoSetStepType.None:
                    break;
                case Common.SmartSetting.Enum.AutoSetStepType.WHITE_BAL:
                case Common.SmartSetting.Enum.AutoSetStepType.REC_709:
                case Common.SmartSetting.Enum.AutoSetStepType.VID_SHARP:
                case Common.SmartSetting.Enum.AutoSetStepType.UNI_CHECK:
                    // The window is placed at the screen origin and kept above other windows.
                    _hitScreenForm = new BlankScreen();
                    _hitScreenForm.Left = 0;
                    _hitScreenForm.Top = 0;
                    _hitScreenForm.Topmost = true;
                    _hitScreenForm.SetDVIZoneInfo(hitScreenParam.BackWidth, hitScreenParam.BackHeight, hitScreenParam.MidWidth, hitScreenParam.MidHeight, hitScreenParam.BackColor, hitScreenParam.MidColor);
                    _hitScreenForm.Show();
                    break;
                case Common.SmartSetting.Enum.AutoSetStepType.CONSIST_ADJUST:
                    _hitScreenForm = new BlankScreen();
                    _hitScreenForm.Left = 0;
                    _hitScreenForm.Top = 0;
                    _hitScreenForm.Topmost = true;
                    _hitScreenForm.SetDVIZoneInfo(hitScreenParam.BackWidth, hitScreenParam.BackHeight, hitScreenParam.MidWidth, hitScreenParam.MidHeight, hitScreenParam.BackColor, hitScreenParam.MidColor);
                    // GridSegmentation takes the middle zone's height first and then its width.
                    // SetDVIZoneInfo takes width first.
                    _hitScreenForm.GridSegmentation(hitScreenParam.MidHeight, hitScreenParam.MidWidth);
                    // The consistency step starts with one lit point already drawn.
                    _hitScreenForm.AddLightPoint();
                    _hitScreenForm.Show();
                    break;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// 添加亮点
        /// </summary>
        public void AddLightPoint(int count = 1)
        {
            if (_hitScreenForm != null)
            {
                _hitScreenForm.AddLightPoint();
            }
        }

        /// <summary>
        /// 退解指定需要退出的智能模式
        /// </summary>
        /// <param name="autoStepType"></param>
        /// <returns></returns>
        public bool ExitDVIHitScreenDisplay(AutoSetStepType autoStepType)
        {
            // Exit closes the window but leaves the field set; the step type is not consulted.
            if (_hitScreenForm != null)
            {
                _hitScreenForm.Close();
            }
            return true;
        }
                
        public void ClearAllLightPoint()
        {
            if (_hitScreenForm != null)
            {
                _hitScreenForm.DeletAllPoint();
            }
        }

        /// <summary>
        /// 除亮点
        /// </summary>
        /// <param name="count"></param>
        public void RemoveLightPoint(int count = 1)
        {
            // Removes one point per call whatever count is given.
            if (_hitScreenForm != null)
            {
                _hitScreenForm.DeletePonit();
            }
        }

        public PackageResult SetControlSmartMode(ControlWorkMode mode, List<AbstractEquipment> listEquip = null)
        {
            // Reports success without sending anything to the equipment.
            return PackageResult.Success;
            
        }
    }
}
