namespace ProtocalLibComomon
{
    /// <summary>
    /// 发包结果
    /// </summary>
    public enum PackageResult
    {
        /// <summary>
        /// Failed covers caught network and I/O errors as well as a non-zero reply.
        /// </summary>
        Success,
        Failed
    }
}
