/*
 * Keeps one lazily created, process-wide object that decides which controller implementation
 * handles parameter commands. The choice depends on the connection mode of the currently selected
 * equipment. The first read of Instance builds the object, and its constructor makes the choice.
 * Callers then go through ControllerParamOper. SetCommand can be called again later to make the
 * choice afresh.
 */
using System;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using Singleton;

namespace ControllerParamOperate
{
    public class ContrllerParamOperCommon
    {
        private static readonly Object syncRoot = new Object();

        private static ContrllerParamOperCommon instance;

        public static ContrllerParamOperCommon Instance
        {
            get
            {
                // Double-checked locking: the outer test avoids taking the lock once the instance
                // exists. The inner test stops two threads that both passed the outer test from
                // each building an instance.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new ContrllerParamOperCommon();
                    }
                }
                return ContrllerParamOperCommon.instance;
            }
        }

        /// <summary>
        /// Stays null if the connection mode matches no case in SetCommand.
        /// </summary>
        public IControllerParamCommand ControllerParamOper = null;

        private ContrllerParamOperCommon()
        {
            // The field is always null at this point, so construction always runs SetCommand.
            if (ControllerParamOper == null)
            {
                SetCommand();
            }
        }

        /// <summary>
        /// Reads the selected equipment's connection mode each time it runs. For a mode with no
        /// case, the previous implementation is kept.
        /// </summary>
        public void SetCommand()
        {
            var equipmentManager = NormalSingleton<SelectedEquipmentManager>.Instance;
            switch (equipmentManager.SelectedEquipmentConnectionMode)
            {
                // None and Normal both use the same implementation.
                case SI.ControllerMode.EquipmentConnectionMode.None:
                case SI.ControllerMode.EquipmentConnectionMode.Normal:
                    ControllerParamOper = new CXControllerOperate();
                    break;
                case SI.ControllerMode.EquipmentConnectionMode.Backup:
                    ControllerParamOper = new MXControllerOperate();
                    break;
                case SI.ControllerMode.EquipmentConnectionMode.CSC:
                    ControllerParamOper = new MarsControllerOperate();
                    break;
                default:
                    break;
            }
        }
    }
}
