/*
 * One static instance holds one TcpDataAccessor, so every caller of Instance.Accessor shares its
 * connection.
 */
namespace ScanBoardAccessor
{
    /// <summary>
    /// 发送卡参数的访问入口
    /// </summary>
    public class SendScanBoardParameters
    {
        public static SendScanBoardParameters Instance { get; } = new SendScanBoardParameters();

        public IDataAccessor Accessor { get; } = new TcpDataAccessor();
    }
}
