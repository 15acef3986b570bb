namespace ProtocalLibComomon
{
    /// <summary>
    /// 可发送的数据包
    /// </summary>
    public interface IPackage
    {
        /// <summary>
        /// These are the bytes sent after the device-type byte that TcpDataAccessor puts first.
        /// </summary>
        byte[] ToBytes();
    }
}
