/*
 * Declares one send of a package to the sending card, with reply, equipment, broadcast, timeout,
 * retry and device-type arguments.
 */
using System.Collections.Generic;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;

namespace ScanBoardAccessor
{
    /// <summary>
    /// 向发送卡发送数据包
    /// </summary>
    public interface IDataAccessor
    {
        PackageResult SendDataNew(IPackage package, bool needReply, List<AbstractEquipment> listEquipment, bool isBroadcast, int timeout, bool isRetry, byte deviceType);
    }
}
