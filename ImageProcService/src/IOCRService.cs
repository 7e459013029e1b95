/*
 * Contract for an OCR service that is initialised and released through Init and UnInit. It takes
 * queued files and converts them to text at a destination in a chosen language, and it answers
 * with int codes.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ImageProcService
{
    /// <summary>
    /// IRIS OCR service interface
    /// </summary>
    public interface IOCRService
    {
        int Init();

        int UnInit();

        Dictionary<int, string> GetSupportLanguage();

        int AddFileToRecognizeList(string filePath);

        int ConvertToTxt(string dstPath, string language);
    }

    /// <summary>
    /// 转换进度回调（百分比）
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int ProgressCallBack(int percent);

    /// <summary>
    /// A void-returning form of ProgressCallBack; both delegates use the C calling convention so
    /// native code can call them.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OldProgressCallBack(int percent);
}
