using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace ImageProcService
{
    /// <summary>
    /// P/Invoke declarations for the native recognition library. Every entry uses the Cdecl
    /// convention and returns an int status code from the library.
    /// </summary>
    internal class IRISOCRHelper
    {
        #region LTS API
        /// <summary>
        /// A relative path, resolved through the normal DLL search at the first call, so the OCR
        /// folder has to be reachable from the process's load locations.
        /// </summary>
        private const string OCRSDK_DLL_PATH = "OCR\\CmOCRSDK_IRIS.dll";
        #endregion

        #region 基本接口

        /// <summary>
        /// 初始化算法
        /// </summary>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_Init();

        /// <summary>
        /// 释放资源，退出程序时调用
        /// </summary>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention =
        CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_UnInit();

        /// <summary>
        /// 获取支持语言的个数
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_GetLanguageCount(ref long count);

        /// <summary>
        /// 获取语言名称
        /// </summary>
        /// <param name="index"></param>
        /// <param name="clanguage"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_GetLanguageName(int index,
        System.Text.StringBuilder clanguage);

        /// <summary>
        /// 获取支持的匹配格式的个数
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_GetFileTypeCount(ref int count);

        /// <summary>
        /// 获取匹配格式的名称
        /// </summary>
        /// <param name="index"></param>
        /// <param name="cfileType"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_GetFileTypeName(int index,
        System.Text.StringBuilder cfileType);

        /// <summary>
        /// 设置模块
        /// </summary>
        /// <param name="navigationPath">模块路径</param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_SetCurDirectory(string
        navigationPath);

        #endregion

        #region 识别
        /// <summary>
        /// 添加图片到识别队列
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_AddFileToRecognizeList(string
        filePath);
      
        /// <summary>
        /// 开始识别
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_ConvertToPreTxt(string
        language);

        /// <summary>
        /// 开始识别并输出到指定路径
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_ConvertToFile(string filePath,
        string language);

        /// <summary>
        /// 检测图像方向
        /// </summary>
        /// <param name="srcfilePath">原始文件路径</param>
        /// <param name="desfilePath">矫正后的图像文件</param>
        /// <param name="language">语言信息</param>
        /// <param name="angle">图像矫正角度</param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_DetectOrientation(string
        srcfilePath, string desfilePath, string language, Int64 angle = 0);
        
        /// <summary>
        ///  获取是否有进度条，部分格式转换模块不提供进度条，通过这个接口查询
        /// </summary>
        /// <param name="available"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_IsProgressBarAvailabel(ref bool
        available);

        /// <summary>
        /// 注册进度条回调，展示转换进度
        /// </summary>
        /// <param name="callbackFun"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_RegProgressBarCallBack(
        ProgressCallBack callbackFun);

        /// <summary>
        /// 注册进度条回调，展示转换进度
        /// </summary>
        /// <param name="callbackFun"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_RegProgressBarCallBack(
        OldProgressCallBack callbackFun);

        /// <summary>
        /// 取消转换
        /// </summary>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_CancelProcess();
        #endregion

        #region 一维码，二维码接口
        /// <summary>
        ///  识别一维码
        /// </summary>
        /// <param name="index"></param>
        /// <param name="srcfilePath">文件路径</param>
        /// <param name="strText">返回的字符串信息</param>
        /// <param name="strTextLen">strText 的长度</param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_RecBarcode(int index, string
        srcfilePath, System.Text.StringBuilder strText, int strTextLen);
        
        /// <summary>
        /// 获取条形码识别结果的个数
        /// </summary>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_GetBarcodeInfoCount();
      
        /// <summary>
        /// 获取二维码条形码识别结果
        /// </summary>
        /// <param name="index"></param>
        /// <param name="strText"></param>
        /// <param name="strTextLen"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_GetBarcodeInfo(int index,
        System.Text.StringBuilder strText, int strTextLen);

        /// <summary>
        /// 识别二维码
        /// </summary>
        /// <param name="index"></param>
        /// <param name="srcfilePath">文件路径</param>
        /// <param name="strText">返回的字符串信息</param>
        /// <param name="strTextLen">strText 的长度</param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_RecQuickMark(int index, string srcfilePath, System.Text.StringBuilder strText, int strTextLen);

        #endregion

        #region 扫描参数接口
        /// <summary>
        /// 获取预处理参数
        /// </summary>
        /// <param name="bDeskew"></param>
        /// <param name="bDetectTextOrientation"></param>
        /// <param name="bSmoothColorImage"></param>
        /// <param name="bUseFixedThreshold"></param>
        /// <param name="ucThreshold"></param>
        /// <param name="bPerspectiveCorrection"></param>
        /// <returns></returns>

        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_GetPreprocessingParameters(
        ref bool bDeskew, ref bool bDetectTextOrientation, ref bool
        bSmoothColorImage, ref bool bUseFixedThreshold, ref int ucThreshold,
        ref bool bPerspectiveCorrection);

        /// <summary>
        /// 设置预处理参数
        /// </summary>
        /// <param name="bDeskew"></param>
        /// <param name="bDetectTextOrientation"></param>
        /// <param name="bSmoothColorImage"></param>
        /// <param name="bUseFixedThreshold"></param>
        /// <param name="ucThreshold"></param>
        /// <param name="bPerspectiveCorrection"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_SetPreprocessingParameters(
        bool bDeskew, bool bDetectTextOrientation, bool bSmoothColorImage, bool
        bUseFixedThreshold, int ucThreshold, bool bPerspectiveCorrection);

        /// <summary>
        /// 设置pdf参数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(OCRSDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CmOCRSDK_SetPdfParameter(int type, int
        count);
        #endregion

    }

    /// <summary>
    /// IRIS OCR service
    /// </summary>
    public class IRISOCRService : IOCRService
    {
        #region Public

        /// <summary>
        /// Queues one file in the native library's own list. The native status code is returned
        /// unchanged.
        /// </summary>
        int IOCRService.AddFileToRecognizeList(string filePath)
        {
           return IRISOCRHelper.CmOCRSDK_AddFileToRecognizeList(filePath);
        }

        /// <summary>
        /// Recognizes the files already added through AddFileToRecognizeList and writes the text
        /// output to dstPath in the given language.
        /// </summary>
        int IOCRService.ConvertToTxt(string dstPath, string language)
        {
            return IRISOCRHelper.CmOCRSDK_ConvertToFile(dstPath, language);
        }

        /// <summary>
        /// Builds a map from the native language index to its name. The keys are exactly the
        /// indexes that GetLanguageName accepts, from 0 to count - 1.
        /// </summary>
        Dictionary<int, string> IOCRService.GetSupportLanguage()
        {
            Dictionary<int, string> dic = new Dictionary<int, string>();

            // Int64 matches the native signature, which takes ref long.
            Int64 count = 0;

            // The status code is not checked. If the call leaves count at 0, the loop does not run
            // and an empty dictionary is returned.
            IRISOCRHelper.CmOCRSDK_GetLanguageCount(ref count);

            for (int i=0;i<count;i++)
            {
                StringBuilder langName = new StringBuilder(256);
                // The native side writes the name into langName, which has room for 256 characters.
                IRISOCRHelper.CmOCRSDK_GetLanguageName(i, langName);
                var name = langName.ToString();

                // i rises by one on each pass, so keys never repeat and Add cannot throw on a
                // duplicate.
                dic.Add(i, name);
            }
           
            return dic;
        }

        /// <summary>
        /// Returns the native status code unchanged.
        /// </summary>
        int IOCRService.Init()
        {
            return IRISOCRHelper.CmOCRSDK_Init();
        }

        /// <summary>
        /// Releases the native library's resources and returns its status code unchanged.
        /// </summary>
        int IOCRService.UnInit()
        {
            return IRISOCRHelper.CmOCRSDK_UnInit();
        } 
        #endregion
    }
}
