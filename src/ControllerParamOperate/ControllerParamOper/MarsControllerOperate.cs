/*
 * Handles controller parameter commands for one connection mode by writing raw data to device
 * addresses. The writes go through the scan-board data accessor, using third-generation protocol
 * packages. Entering smart mode sends a fixed sequence of writes and folds their results into one
 * outcome. Exiting smart mode and setting the control mode are single writes. Hit-screen display
 * uses a local topmost BlankScreen window in _hitScreenForm. That window must be created by
 * SetDVIHitScreenDisplay before the point and exit calls have any effect.
 */
using System;
using System.Collections.Generic;
using Common.SmartSetting;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Enum;
using SI.ControllerMode.Equipment;
using Nova.SampleFrameWork.Common;
using ScanBoardAccessor;
using ProtocalLibComomon;
using ThirdGenProtocolLib;
using Common.Controls;
namespace ControllerParamOperate
{
    public class MarsControllerOperate : AbstractService<MarsControllerOperate>, IControllerParamCommand
    {
        BlankScreen _hitScreenForm;
        /// <summary>
        /// Taken from the shared SendScanBoardParameters instance when this object is constructed;
        /// every package is sent through it.
        /// </summary>
        private IDataAccessor dataAccessor = SendScanBoardParameters.Instance.Accessor;

        private bool _HwHitScreen = false;//hw_hit_screen


        #region IControllerParamCommand 成员

        public PackageResult EnterSmartMode(List<AbstractEquipment> listEquip = null)
        {
            // Each write's result is combined with &=, so one failed write does not stop later
            // writes. The method returns Failed if any write failed. This first write passes
            // device type 0; all later writes use the default of 1.
            bool allWritten = SendPackage(GetPackage(new byte[] { 0x01 }, 0x2000040, 0, 3000), null, false, 3000, 0) == PackageResult.Success;

            allWritten &= SendPackage(GetPackage(new byte[] { 0x00, 0x00, 0x00, 0x00 }, 0x2000028, 0, 3000), null, false, 3000) == PackageResult.Success;
            allWritten &= SendPackage(GetPackage(new byte[] { 0x00, 0x02, 0x00, 0x02 }, 0x2000024, 0, 3000), null, false, 3000) == PackageResult.Success;
            // Runs 16 times, for i from 0 to 15, and sends three writes per iteration.
            for (int i = 0; i < 16; i++)
            {
                uint scanboardAddr;
                // Indices 0 to 7 step by 32 from the first base address, and 8 to 15 step by 32
                // from the second. For example, i = 9 gives 0x31000200 + 32 = 0x31000220.
                if (i < 8)
                {
                    scanboardAddr = (uint)(0x31000000 + i * 32);
                }
                else
                {
                    scanboardAddr = (uint)(0x31000200 + (i - 8) * 32);
                }

                allWritten &= SendPackage(GetPackage(new byte[] { 0xE8, 0x03 }, scanboardAddr, 0, 3000), null, false, 3000) == PackageResult.Success;

                // Writes 2000 zero bytes to blocks spaced 4096 apart. For example, i = 1 gives
                // 0x4001000.
                allWritten &= SendPackage(GetPackage(new byte[2000], (uint)(0x4000000 + i * 4096), 0, 3000), null, false, 3000) == PackageResult.Success;
                uint regIndex = 0x2000051;
                // Indices 0 to 3, 4 to 7 and 8 to 15 each step by 9 from their own base address.
                // For example, i = 5 gives 0x20000B1 + 9 = 0x20000BA.
                if (i >= 16)
                    regIndex = (uint)(0x2010241 + (i - 16) * 9);
                else if (i >= 8)
                    regIndex = (uint)(0x2000131 + (i - 8) * 9);
                else if (i >= 4)
                    regIndex = (uint)(0x20000B1 + (i - 4) * 9);
                else
                    regIndex = (uint)(0x2000051 + i * 9);

                allWritten &= SendPackage(GetPackage(new byte[] { 0x00, 0x02, 0x00, 0x02, 0x00, 0x00 }, regIndex, 0, 3000), null, false, 3000) == PackageResult.Success;
            }
            // One last write after the loop, folded into the same combined result.
            allWritten &= SendPackage(GetPackage(new byte[] { 0x00 }, 0x3100100, 0, 3000), null, false, 3000) == PackageResult.Success;
            return allWritten ? PackageResult.Success : PackageResult.Failed;
        }

        public PackageResult ExitSmartMode(List<AbstractEquipment> listEquip = null)
        {
            // Writes zero to the same address the first write of EnterSmartMode set, and returns
            // that single write's result.
            return SendPackage(GetPackage(new byte[] { 0x00 }, 0x2000040, 0, 3000), null, false, 3000);
        }

        public bool SetDVIHitScreenDisplay(AutoSetStepType autoStepType, HitScreenParam hitScreenParam)
        {
            if (hitScreenParam == null)
            {
                return false;
            }

            // Apart from the null check, this behaves like the window path of the other
            // implementations: true is returned for every step type.
            switch (autoStepType)
            {
                case Common.SmartSetting.Enum.AutoSetStepType.None:
                    break;
                case Common.SmartSetting.Enum.AutoSetStepType.WHITE_BAL:
                case Common.SmartSetting.Enum.AutoSetStepType.REC_709:
                case Common.SmartSetting.Enum.AutoSetStepType.VID_SHARP:
                case Common.SmartSetting.Enum.AutoSetStepType.UNI_CHECK:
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
                    _hitScreenForm.GridSegmentation(hitScreenParam.MidHeight, hitScreenParam.MidWidth);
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
                // Unlike the other single-window implementation, the requested count is passed on
                // to the window.
                _hitScreenForm.AddLightPoint(count);
            }
        }

        /// <summary>
        /// 退解指定需要退出的智能模式
        /// </summary>
        /// <param name="autoStepType"></param>
        /// <returns></returns>
        public bool ExitDVIHitScreenDisplay(AutoSetStepType autoStepType)
        {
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
            if (_hitScreenForm != null)
            {
                // A count of zero or less removes nothing; otherwise one point is removed per
                // iteration.
                if (count > 0)
                {
                    for (var i = 0; i < count; i++)
                    {
                        _hitScreenForm.DeletePonit();
                    }
                }
            }
        }


        /// <summary>
        /// Wraps raw data and a target address into a request object. Callers here pass sleepTime 0
        /// and timeout 3000 positionally; the other settings keep their defaults of 0.
        /// </summary>
        private ThirdGenProtocolLib.PackageRequestV3 GetPackage(byte[] data, uint scanboardAddr, int sleepTime = 0, int timeout = 0, int afterTimeOut = 0, int scanboardindex = 0)
        {
            return new PackageRequestV3
            {
                DataThree = data,
                ScanboardAddr = scanboardAddr,
                Timeout = timeout,
                SleepTime = sleepTime,
                ScanBoardIndex = scanboardindex,
                AfterTimeout = afterTimeOut
            };
        }


        public PackageResult SetControlSmartMode(ControlWorkMode mode, List<AbstractEquipment> listEquip = null)
        {
            // The mode value is cast to a single byte, so only its low 8 bits are written. No
            // timeout is given here, so the 30000 ms default of SendPackage applies.
            return SendPackage(GetPackage(new byte[] { (byte)mode }, 0x2000000), null);
        }

        /// <summary>
        /// 将实参打包后发送出去，是否发送广播数据包
        /// </summary>
        /// <param name="package"></param>
        /// <param name="listEquipment"></param>
        /// <param name="clientTimeout"></param>
        /// <returns></returns>
        private PackageResult SendPackage(IPackage package, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false, int clientTimeout = 30000, byte deviceType = 1)
        {
            // Forwards the package, equipment list, client timeout and device type to the
            // accessor, and returns its result unchanged.
            return dataAccessor.SendDataNew(package, true, listEquipment, false, clientTimeout, false, deviceType);
        }
        #endregion

    }
}
