/*
 * Drives the calibration hit screen in one of two ways, chosen by the SmartSettingHwHitScreen app
 * setting, which EnterSmartMode reads. In hardware mode, ControlBase sends JSON requests to the
 * controller's hwscreen endpoints. In that mode the drawn points are tracked as a count in
 * _drawedTotalPoint. They are laid out row by row across a middle zone whose size comes from
 * _hitScreenParam. A 3-second timer redraws the points and makes the newest one blink. Otherwise a
 * local BlankScreen window is used, as in the other implementations. SetDVIHitScreenDisplay must
 * store the parameters before the point calls or the timer can draw anything.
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
using System.Configuration;
using ControllerLib;
using System.Timers;
using Singleton;
namespace ControllerParamOperate
{
    public class MXControllerOperate : AbstractService<MXControllerOperate>, IControllerParamCommand
    {
        BlankScreen _hitScreenForm;
        private int _drawedTotalPoint = 0;
        /// <summary>
        /// Starts as true, so if EnterSmartMode never runs, every call takes the hardware path.
        /// </summary>
        private bool _HwHitScreen = true;
        /// <summary>
        /// Its Elapsed handler runs on a thread-pool thread, not the UI thread.
        /// </summary>
        System.Timers.Timer timer = new System.Timers.Timer();
        private HitScreenParam _hitScreenParam;

        #region IControllerParamCommand 成员

        public PackageResult EnterSmartMode(List<AbstractEquipment> listEquip = null)
        {
            // The setting must be present, because ToString is called on its value. A value that
            // does not parse as a bool makes TryParse set the flag to false, which selects the
            // window path.
            bool.TryParse(ConfigurationManager.AppSettings["SmartSettingHwHitScreen"].ToString(), out _HwHitScreen);
            if (_HwHitScreen)
            {

                #region 设置硬件智能模式
                _hitScreenForm = null;
                NormalSingleton<ControlBase>.Instance.SendURLData(NormalSingleton<ControlBase>.Instance.GetControlHitScreenEnJsonStr(true), "/api/v1/device/hwscreen/correction");//进入硬件智能模式
                #endregion
                timer.Interval = 3000;
                // Detaching before attaching keeps exactly one Timer_Tick subscription, even when
                // EnterSmartMode is called repeatedly.
                timer.Elapsed -= Timer_Tick;
                timer.Elapsed += Timer_Tick;
                // The timer stays off until a consistency step starts it.
                timer.Enabled = false;
            }
            return PackageResult.Success;
        }

        public PackageResult ExitSmartMode(List<AbstractEquipment> listEquip = null)
        {
            if (_HwHitScreen)
            {
                // The timer is stopped before leaving hardware mode, so no tick sends drawing
                // requests after the exit request.
                timer.Enabled = false;
                NormalSingleton<ControlBase>.Instance.SendURLData(NormalSingleton<ControlBase>.Instance.GetControlHitScreenEnJsonStr(false), "/api/v1/device/hwscreen/correction");
            }
            else
            {
                if (_hitScreenForm != null)
                {
                    _hitScreenForm.Close();
                    _hitScreenForm = null;
                }
            }
            return PackageResult.Success;
        }

        public bool SetDVIHitScreenDisplay(AutoSetStepType autoStepType, HitScreenParam hitScreenParam)
        {
            if (hitScreenParam == null)
            {
                return false;
            }
            // Stored so later point calls and timer ticks use these middle-zone dimensions.
            _hitScreenParam = hitScreenParam;
            if (_HwHitScreen)
            {
                // Each display change pauses the blinking and re-sends the enable request before
                // the step's own drawing.
                timer.Enabled = false;
                NormalSingleton<ControlBase>.Instance.SendURLData(NormalSingleton<ControlBase>.Instance.GetControlHitScreenEnJsonStr(true), "/api/v1/device/hwscreen/correction");
            }
            switch (autoStepType)
            {
                case Common.SmartSetting.Enum.AutoSetStepType.None:
                    break;
                case Common.SmartSetting.Enum.AutoSetStepType.WHITE_BAL:
                case Common.SmartSetting.Enum.AutoSetStepType.REC_709:
                case Common.SmartSetting.Enum.AutoSetStepType.VID_SHARP:
                case Common.SmartSetting.Enum.AutoSetStepType.UNI_CHECK:
                    if (_HwHitScreen)
                    {
                        SetControlHitScreen(hitScreenParam);//硬件智能模式处理
                    }
                    else
                    {
                        _hitScreenForm = new BlankScreen();
                        _hitScreenForm.Left = 0;
                        _hitScreenForm.Top = 0;
                        _hitScreenForm.Topmost = true;
                        _hitScreenForm.SetDVIZoneInfo(hitScreenParam.BackWidth, hitScreenParam.BackHeight, hitScreenParam.MidWidth, hitScreenParam.MidHeight, hitScreenParam.BackColor, hitScreenParam.MidColor);
                        _hitScreenForm.Show();
                    }
                    break;
                case Common.SmartSetting.Enum.AutoSetStepType.CONSIST_ADJUST:
                    // Every consistency step starts counting points from zero.
                    _drawedTotalPoint = 0;
                    if (_HwHitScreen)
                    {
                        timer.Enabled = false;
                        // Fills the background with the middle color. AddLightPoint then raises
                        // the count to 1, draws that first point and re-enables the timer.
                        SetDistributeHitScreenBackGround(hitScreenParam);//硬件智能模式处理
                        AddLightPoint();
                        timer.Enabled = true;
                    }
                    else
                    {
                        _hitScreenForm = new BlankScreen();
                        _hitScreenForm.Left = 0;
                        _hitScreenForm.Top = 0;
                        _hitScreenForm.Topmost = true;
                        _hitScreenForm.SetDVIZoneInfo(hitScreenParam.BackWidth, hitScreenParam.BackHeight, hitScreenParam.MidWidth, hitScreenParam.MidHeight, hitScreenParam.BackColor, hitScreenParam.MidColor);
                        _hitScreenForm.GridSegmentation(hitScreenParam.MidHeight, hitScreenParam.MidWidth);
                        _hitScreenForm.AddLightPoint();
                        _hitScreenForm.Show();
                    }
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
            if (_HwHitScreen)
            {
                //5S硬件智能模式
                timer.Elapsed -= Timer_Tick;
                timer.Enabled = false;
                _drawedTotalPoint += count;
                SetDistributeControlHitScreen(_hitScreenParam);
                timer.Enabled = true;
                timer.Elapsed += Timer_Tick;
            }
            else
            {
                // On the window path this assumes SetDVIHitScreenDisplay has already created the
                // window.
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
            if (_HwHitScreen)
            {
                // The step type is ignored; hardware mode is simply disabled.
                NormalSingleton<ControlBase>.Instance.SendURLData(NormalSingleton<ControlBase>.Instance.GetControlHitScreenEnJsonStr(false), "/api/v1/device/hwscreen/correction");
            }
            else
            {
                if (_hitScreenForm != null)
                {
                    // The window is closed, but the reference is kept.
                    _hitScreenForm.Close();
                }
            }

            return true;
        }

        public void ClearAllLightPoint()
        {
            if (_HwHitScreen)
            {
                //5S硬件智能模式
                timer.Enabled = false;
                ClearAllDistributePoints();
                timer.Enabled = true;
            }
            else
            {
                if (_hitScreenForm != null)
                {
                    _hitScreenForm.DeletAllPoint();
                }
            }
        }

        /// <summary>
        /// 除亮点
        /// </summary>
        /// <param name="count"></param>
        public void RemoveLightPoint(int count = 1)
        {
            if (_HwHitScreen)
            {
                //5S硬件智能模式
                _drawedTotalPoint -= count;
                // Once the count falls below zero nothing is redrawn. Timer_Tick also skips any
                // count of zero or less.
                if (_drawedTotalPoint < 0) return;
                SetDistributeControlHitScreen(_hitScreenParam);
            }
            else
            {
                if (_hitScreenForm != null)
                {
                    if (count > 0)
                    {
                        // A count of zero or less removes nothing; otherwise the window removes
                        // one point per iteration.
                        for (var i = 0; i < count; i++)
                        {
                            _hitScreenForm.DeletePonit();
                        }
                    }
                }
            }
        }


        public PackageResult SetControlSmartMode(ControlWorkMode mode, List<AbstractEquipment> listEquip = null)
        {
            // Reports success without sending anything.
            return PackageResult.Success;
        }

        //set single hit screen
        private PackageResult SetControlHitScreen(HitScreenParam hitScreenParam)
        {
            //硬件智能模式处理
            NormalSingleton<ControlBase>.Instance.SendURLData(NormalSingleton<ControlBase>.Instance.GetControlHitScreenBackGroundJsonStr(System.Drawing.Color.FromArgb(0, 0, 0)), "/api/v1/device/hwscreen/backgroundchanged");//设置背景
            // Color.FromArgb with three components gives a fully opaque color from the middle
            // color's RGB values.
            System.Drawing.Color color = System.Drawing.Color.FromArgb(hitScreenParam.MidColor.R, hitScreenParam.MidColor.G, hitScreenParam.MidColor.B);//获取打点区域的颜色
            // The region starts at 0,0 and uses the middle zone's width and height.
            var jsonData = NormalSingleton<ControlBase>.Instance.GetControlHitScreenDrawregionJsonStr(color, 0, 0, hitScreenParam.MidWidth, hitScreenParam.MidHeight);//给定打点位置以及尺寸
            return NormalSingleton<ControlBase>.Instance.SendURLData(jsonData, "/api/v1/device/hwscreen/correction/drawregion");
        }


        //set disttribute hit screen(points)
        private PackageResult SetDistributeControlHitScreen(HitScreenParam hitScreenParam)
        {
            //hardware hit screen
            System.Drawing.Color color = System.Drawing.Color.White;
            int drawnW, drawnH;
            // Points fill row by row across MidWidth, which must not be zero. For example, a count
            // of 23 with MidWidth 10 gives drawnW 3 and drawnH 2. The call then receives the
            // full-row block 0,0,10,2 and the partial row 0,2,3,1.
            drawnW = _drawedTotalPoint % hitScreenParam.MidWidth;
            drawnH = _drawedTotalPoint / hitScreenParam.MidWidth;
            var jsonData = NormalSingleton<ControlBase>.Instance.GetControlHitScreenDrawMutiRegionJsonStr(color, 0, 0, hitScreenParam.MidWidth, drawnH, 0, drawnH, drawnW, 1);
            return NormalSingleton<ControlBase>.Instance.SendURLData(jsonData, "/api/v1/device/hwscreen/correction/drawmultiregion");
        }

        /// <summary>
        /// Only sets the background, using the middle color; the points are drawn separately.
        /// </summary>
        private void SetDistributeHitScreenBackGround(HitScreenParam hitScreenParam)
        {
            var color = System.Drawing.Color.FromArgb(hitScreenParam.MidColor.R, hitScreenParam.MidColor.G, hitScreenParam.MidColor.B);
            NormalSingleton<ControlBase>.Instance.SendURLData(NormalSingleton<ControlBase>.Instance.GetControlHitScreenBackGroundJsonStr(color), "/api/v1/device/hwscreen/backgroundchanged");
        }

        private void ClearAllDistributePoints()
        {
            // Returns without sending anything if no display parameters have been stored yet.
            if (_hitScreenParam == null) return;
            // Clearing resets the count to 1, not 0, so a single point remains. With MidWidth 10
            // this sends no full rows and a partial row 0,0,1,1.
            _drawedTotalPoint = 1;
            System.Drawing.Color color = System.Drawing.Color.White;
            int drawnW, drawnH;
            drawnW = _drawedTotalPoint % _hitScreenParam.MidWidth;
            drawnH = _drawedTotalPoint / _hitScreenParam.MidWidth;
            var jsonData = NormalSingleton<ControlBase>.Instance.GetControlHitScreenDrawMutiRegionJsonStr(color, 0, 0, _hitScreenParam.MidWidth, drawnH, 0, drawnH, drawnW, 1);
            NormalSingleton<ControlBase>.Instance.SendURLData(jsonData, "/api/v1/device/hwscreen/correction/drawmultiregion");
        }


        private void Timer_Tick(object sender, EventArgs e)
        {
            // Returns early until parameters are stored and at least one point exists.
            if (_hitScreenParam == null || _drawedTotalPoint <= 0) return;
            System.Drawing.Color color = System.Drawing.Color.White;
            int drawnW, drawnH;
            drawnW = _drawedTotalPoint % _hitScreenParam.MidWidth;
            drawnH = _drawedTotalPoint / _hitScreenParam.MidWidth;
            // First draws the current count exactly as SetDistributeControlHitScreen does.
            var jsonData = NormalSingleton<ControlBase>.Instance.GetControlHitScreenDrawMutiRegionJsonStr(color, 0, 0, _hitScreenParam.MidWidth, drawnH, 0, drawnH, drawnW, 1);         //绘制全白
            NormalSingleton<ControlBase>.Instance.SendURLData(jsonData, "/api/v1/device/hwscreen/correction/drawmultiregion");

            // Blocks the timer's thread-pool thread for 1.5 seconds between the two requests.
            System.Threading.Thread.Sleep(1500);
            // Redraws with the partial row one point shorter, which darkens the newest point. With
            // count 23 and MidWidth 10 the partial row shrinks from width 3 to 2. With the 3000 ms
            // interval, that point is lit for about half of each cycle.
            jsonData = NormalSingleton<ControlBase>.Instance.GetControlHitScreenDrawMutiRegionJsonStr(color, 0, 0, _hitScreenParam.MidWidth, drawnH, 0, drawnH, drawnW - 1, 1);//绘制去黑
            NormalSingleton<ControlBase>.Instance.SendURLData(jsonData, "/api/v1/device/hwscreen/correction/drawmultiregion");
        }

        #endregion

    }
}
