/*
 * Declares cdecl entry points of the native CmTWAINGrabber.dll for choosing a data source, an
 * image type and a type property, for naming and placing saved files, and for starting a scan. It
 * also wraps StartScan so that a finished scan raises a static event. The selection setters take
 * zero-based indexes within the range of the matching Get...Count call. String buffers are
 * StringBuilder instances sized by the caller. TwainService calls the setters and SetSavePath
 * before Scan, which reads none of them itself.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TwainService
{
    internal class TwainHelper
    {
        private const string DllPath = @"CmTWAINGrabber.dll";

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 GetDSCount();

        /// <summary>
        /// Writes the name of source nIndex into pszBuf. Only a pointer crosses to native code, so
        /// the caller must give the builder enough capacity for the name, as TwainService does with
        /// 260.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetDSAt(int nIndex, StringBuilder pszBuf);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetCurDS();

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetCurDS(int nIndex);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetImageTypeCount();

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetImageTypeAt(int nIndex, StringBuilder wsz);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetCurImageType();

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetCurImageType(int nIndex);

        /// <summary>
        /// 判断一下参数是否可以打开,以显示参数设置页面
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetCurImageTypePropertyEnable(int nIndex);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetImageTypePropertyCount();

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetImageTypePropertyAt(int nIndex, StringBuilder wsz);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetCurImageTypeProperty();

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetCurImageTypeProperty(int nIndex);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetNamePrefix(StringBuilder wsz);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetNamePrefix(StringBuilder wsz);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetNameIndex(StringBuilder wsz);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetNameIndex(StringBuilder wsz);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int StartScan();

        /// <summary>
        /// Static, so subscriptions outlive any single TwainService instance, and each += adds
        /// another handler instead of replacing one.
        /// </summary>
        public static event EventHandler EventScanClosed;

        /// <summary>
        /// A StartScan result of -1 means failure, and the method returns false without raising the
        /// event. Any other value counts as success: EventScanClosed is raised synchronously with a
        /// null sender, and true is returned afterwards.
        /// </summary>
        public static bool Scan()
        {
            var nRet = StartScan();
            if (nRet == -1)
            {
                return false;
            }
            else
            {
                EventScanClosed?.Invoke(null, new EventArgs());
                return true;
            }
        }

        /// <summary>
        /// 保存路径(目录路径,不包含文件名)
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetSavePath(StringBuilder wsz);
    }
}
