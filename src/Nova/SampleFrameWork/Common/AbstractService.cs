namespace Nova.SampleFrameWork.Common
{
    /// <summary>
    /// 服务基类
    /// </summary>
    public abstract class AbstractService<T>
    {
    }
}
