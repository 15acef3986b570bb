/*
 * Runs one operator through a whole smart-setting session from the command line. The first
 * argument picks the connection mode and the second the calibration step. The calls then run in a
 * fixed order: enter smart mode, show the calibration screen, change light points, then unwind in
 * reverse. Run prints each result. After screen-changing calls it pumps window messages for two
 * seconds so the window can paint without a message loop.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Enum;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Singleton;

namespace ControllerParamOperate.Example
{
    /// <summary>
    /// 示例：按连接模式与校正步骤走一遍智能设置的全部调用
    /// 用法：ControllerParamOperate.Example None|Normal|Backup|CSC 步骤类型 [中间区宽 中间区高]
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: ControllerParamOperate.Example None|Normal|Backup|CSC " + string.Join("|", Enum.GetNames(typeof(AutoSetStepType))) + " [midWidth midHeight]");
                return;
            }
            // Enum.Parse is case-sensitive and throws ArgumentException on an unknown name. The
            // mode is stored before the operator is fetched. The tests show SetCommand mapping it
            // to an operator type, e.g. Backup to MXControllerOperate.
            NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode = (EquipmentConnectionMode)Enum.Parse(typeof(EquipmentConnectionMode), args[0]);
            var step = (AutoSetStepType)Enum.Parse(typeof(AutoSetStepType), args[1]);
            // The middle-zone size is read only when both width and height are given; otherwise it
            // is 64 by 32 inside 320 by 240.
            var hitScreenParam = new HitScreenParam
            {
                BackWidth = 320,
                BackHeight = 240,
                MidWidth = args.Length > 3 ? int.Parse(args[2]) : 64,
                MidHeight = args.Length > 3 ? int.Parse(args[3]) : 32,
                BackColor = Color.Black,
                MidColor = Color.FromArgb(0, 128, 0)
            };

            var oper = ContrllerParamOperCommon.Instance.ControllerParamOper;
            Console.WriteLine("operator: " + oper.GetType().Name);
            Run("EnterSmartMode()", () => oper.EnterSmartMode());
            Run("SetControlSmartMode(Smart)", () => oper.SetControlSmartMode(ControlWorkMode.Smart));
            Run("SetDVIHitScreenDisplay(" + step + ")", () => oper.SetDVIHitScreenDisplay(step, hitScreenParam), true);
            // The void light-point calls return "done" to fit Run's Func<object>.
            Run("AddLightPoint(3)", () => { oper.AddLightPoint(3); return "done"; }, true);
            Run("RemoveLightPoint(1)", () => { oper.RemoveLightPoint(1); return "done"; }, true);
            Run("ClearAllLightPoint()", () => { oper.ClearAllLightPoint(); return "done"; }, true);
            Run("ExitDVIHitScreenDisplay(" + step + ")", () => oper.ExitDVIHitScreenDisplay(step), true);
            Run("SetControlSmartMode(Normal)", () => oper.SetControlSmartMode(ControlWorkMode.Normal));
            Run("ExitSmartMode()", () => oper.ExitSmartMode());
        }

        /// <summary>
        /// 执行一步并打印结果；改变画面的步骤之后处理窗口消息两秒，以便看到画面
        /// </summary>
        private static void Run(string call, Func<object> action, bool changesScreen = false)
        {
            Console.WriteLine(call + ": " + action());
            var watch = Stopwatch.StartNew();
            // Application.DoEvents handles pending window messages on this thread. With 20 ms
            // sleeps that is about 100 passes, and unflagged calls skip the loop.
            while (changesScreen && watch.ElapsedMilliseconds < 2000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
