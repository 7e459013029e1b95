/*
 * Declares an image-processing interface with one Init method taking a library path, implemented
 * explicitly by CommonProc.
 */
namespace ImageProcService
{
    /// <summary>
    /// 通用图像处理接口
    /// </summary>
    public interface ICommonProc
    {
        void Init(string dllPath);
    }

    /// <summary>
    /// 通用图像处理
    /// </summary>
    public class CommonProc : ICommonProc
    {
        void ICommonProc.Init(string dllPath)
        {

        }
    }
}
