using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Management;
using System.Windows;

namespace CmCaptureService
{
    /// <summary>
    /// Holds only static P/Invoke bindings to the camera toolkit, so there is no instance state and
    /// nothing here keeps track of whether the library is initialised or a device is open. Every
    /// import uses the Cdecl calling convention, so the caller clears the stack. Strings declared
    /// with CharSet.Ansi are converted to the system ANSI code page on the way in. A file path
    /// containing characters outside that code page reaches the native side altered. Where a method
    /// fills a StringBuilder, the native side is given no buffer length, so the caller has to
    /// create the builder with enough capacity first. Methods that return IntPtr hand back a native
    /// char pointer, which the caller reads with Marshal.PtrToStringAnsi. Nothing shown here frees
    /// that memory.
    /// </summary>
    public class CmCaptureSDKHelper
    {
        /// <summary>
        /// The library is loaded lazily, on the first call to any import that names this path, not
        /// when the class is loaded. If the file cannot be found, the error surfaces as a
        /// DllNotFoundException at that first call. Because the path is relative, where it is
        /// searched for depends on the process's DLL search rules at the moment of that call.
        /// </summary>
        private const string SDK_DLL_PATH = "CamSDK/CmCapture.dll";
        /// <summary>
        /// Only the string overload of GetDetectRectMulti binds to this path, beside SDK_DLL_PATH in
        /// the CamSDK folder. Every other import, including the IntPtr overload with the same entry
        /// point, binds to SDK_DLL_PATH. The two overloads can therefore resolve to different native
        /// modules, and each loads or fails independently.
        /// </summary>
        private const string SDK_DLL_PATH4 = "CamSDK/CmCapture4.dll";

        /// <summary>
        /// Signature the native side calls when a device is added or removed. The instance passed
        /// to camRegOutCallBackDeviceChange must stay referenced from managed code for as long as
        /// the native side may call it. Marshalling only holds the delegate for the duration of the
        /// registration call, and once it is garbage-collected a later device event calls into
        /// freed code. With no UnmanagedFunctionPointer attribute, the function pointer uses the
        /// platform default calling convention, and the bool return is marshalled as a 4-byte Win32
        /// BOOL.
        /// </summary>
        public delegate bool DeviceChangedHandle(int type);

        /// <summary>
        /// Preview frame callback. src points at native memory that is only valid during the call,
        /// so copy size bytes out, for example with Marshal.Copy, before returning rather than
        /// keeping the pointer. For example, a 1920 x 1080 frame at 3 bytes per pixel gives size =
        /// 6220800. The same rule applies here: keep a managed reference to the delegate for as
        /// long as it is registered.
        /// </summary>
        public delegate void FrameReceivedHandle(IntPtr src, int width, int height, int size);

        /// <summary>
        /// Auto-capture callback, registered through camStartAutoCapture. The image pointer is
        /// native memory owned by the library, so read it during the call. The delegate instance
        /// has to outlive the capture session until camStopAutoCapture has been called.
        /// </summary>
        public delegate bool AutoCaptureHandler(int state, bool outOfBounds, IntPtr imagePtr);

        /// <summary>
        /// Fingerprint callback passed to camStartFingleTranslate. mPoints is native memory, and
        /// its layout is defined by the library. The delegate must stay referenced until
        /// camStopFingleTranslate returns.
        /// </summary>
        public delegate bool callbackFingleTranslate(int state, IntPtr mPoints);

        /// <summary>
        /// Key-press callback passed to KeyRegCallBackKeyRecept. The registering call returns void,
        /// so nothing reports whether registration took effect. Keep the delegate referenced while
        /// the key device is open.
        /// </summary>
        public delegate bool KeyReceptHandler(int state);

        /// <summary>
        /// A plain static flag shared across the whole process. Nothing in this class reads or
        /// writes it.
        /// </summary>
        public static bool IsUnit { get; set; }

        //相机库初始化
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camInitCameraLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camInitCameraLib();

        //相机库更新
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camUpdateCameraLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camUpdateCameraLib();

        //相机库停止
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camStopCameraLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopCameraLib();

        //设置预览数据返回图片格式
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetPreviewImageFormat", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetPreviewImageFormat(long nType);

        //相机库释放
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camUnInitCameraLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camUnInitCameraLib();

        /// <summary>
        /// 录屏
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="audioindex"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camStartRecordScreen", CallingConvention = CallingConvention.Cdecl)]
        public static extern int StartRecordScreen(string filePath, int audioindex, int left, int top, int right, int bottom);

        /// <summary>
        /// 停止录屏
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camStopRecordScreen", CallingConvention = CallingConvention.Cdecl)]
        public static extern int StopRecordScreen();

        /// <summary>
        /// 获取相机总数
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetDevCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevCount(ref int count);


        /// <summary>
        /// 获取相机类型
        /// </summary>
        /// <param name="index"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetDevType", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevType(int index, ref int type);

        /// <summary>
        /// 获取相机名称
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetDevName", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevName(int index);

        /// <summary>
		/// 获取厂商ID
		/// </summary>
		/// <param name="cVid"></param>
		/// <returns>0：成功 -1：失败</returns>
		[DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevVid", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int camGetDevVid(int devIndex, StringBuilder strVid);

        /// <summary>
        /// 获取产品ID
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="strPid"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevPid", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int camGetDevPid(int devIndex, StringBuilder strPid);

        /// <summary>
        /// 获取设备类型
        /// </summary>
        /// <param name="cVid"></param>
        /// <returns>0：成功 -1：失败</returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetDevDimension", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int camGetDevDimension(int devIndex, StringBuilder strType);

        /// <summary>
        /// 获取相机支持的分辨率总数
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetResolutionCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetResolutionCount(int index, int formatIndex, ref int count);

        /// <summary>
        /// 获取分辨率
        /// </summary>
        /// <param name="resolutionIndex"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetResolution", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetResolution(int index, int formatIndex, int resolutionIndex, ref int width, ref int height);

        /// <summary>
        /// 设置分辨率
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetResolution", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetResolution(int index, int width, int height);

        /// <summary>
        /// 获取当前分辨率
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetCurResolution", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetCurResolution(int index, ref int subtype, ref int width, ref int height);

        /// <summary>
        /// 获取媒体类型数量
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetMediaTypeCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetMediaTypeCount(int index, ref int count);

        /// <summary>
        /// 获取媒体类型名称
        /// </summary>
        /// <param name="index"></param>
        /// <param name="formatIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetMediaTypeName", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetMediaTypeName(int index, int formatIndex);

        /// <summary>
        /// 获取视频源媒体子类型名称
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="index"></param>
        /// <param name="subMediaType"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetMediaTypeNameEx", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetMediaTypeNameEx(int devIndex, int index, StringBuilder subMediaType);

        /// <summary>
        /// 设置视频媒体类型
        /// </summary>
        /// <param name="index"></param>
        /// <param name="formatIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetMediaType", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetMediaType(int index, int formatIndex);

        /// <summary>
        /// 是不是已开启图像引脚 
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camIsStillPin", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool camIsStillPin(int devIndex);

        /// <summary>
        /// 获取固件版本
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetFwVersion", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetFwVersion(int devIndex, StringBuilder cVersion);

        /// <summary>
        /// 获取设备序列号
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetDevSN", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevSN(long devIndex);


        /// <summary>
        /// 获取设备序列号
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetDevSNEx", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevSNEx(int devIndex, StringBuilder cSn);

        /// <summary>
        /// 获取镜头版本
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetLensModel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetLensModel(int devIndex, StringBuilder cLensModel);

        /// <summary>
        /// 获取相机硬件版本
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetCameraModel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetCameraModel(int devIndex, StringBuilder cCameraModel);

        /// <summary>
        /// 打开设备
        /// </summary>
        /// <param name="name"></param>
        /// <param name="subtype"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camOpenDev", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camOpenDev(int devIndex, int subtype, int width, int height);

        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camCloseDev", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCloseDev(int devIndex);

        /// <summary>
        /// Pauses or resumes preview on the device at devIndex. The meaning of the lstyle values is
        /// defined by the native library. Returns the library's int status code.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camPause", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camPause(int devIndex, int lstyle);

        /// <summary>
        /// 设备状态(添加、拔出)注册回调函数
        /// </summary>
        /// <param name="deviceChanged"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camRegOutCallBackDeviceChange", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camRegOutCallBackDeviceChange(DeviceChangedHandle deviceChanged);

        /// <summary>
        /// 预览数据注册回调函数
        /// </summary>
        /// <param name="index"></param>
        /// <param name="frameReceived"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camRegOutCallBackGetPreviewImage", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camRegOutCallBackGetPreviewImage(int index, FrameReceivedHandle frameReceived);

        /// <summary>
        /// 检测是否自动对焦
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camIsAutoFocus", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsAutoFocus(int devIndex);


        /// <summary>
        /// 自动对焦
        /// </summary>
        /// <param name="index"></param>
        /// <param name="devIndex"></param>
        /// <param name="focusType"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camAutoFocus", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camAutoFocus(int index, int focusType);

        /// <summary>
        /// 蜂鸣声
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <param name="duration"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camEnableBuzzer", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Buzzer(int index, int count, int duration, int interval);

        /// <summary>
        /// 获取快照键的状态
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetSnapState", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetSnapState(int devIndex);

        /// <summary>
        /// 设置图像质量
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetImageJPGQuanlity", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetImageJPGQuanlity(int devIndex, int quality);

        /// <summary>
        /// 采集图像并保存
        /// </summary>
        /// <param name="index"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camCaptureImageFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureImageFile(int index, StringBuilder path);

        /// <summary>
        /// 采集图像并返回buffer
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="bpp"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camCaptureImageBuff", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camCaptureImageBuff(int devIndex, ref int width, ref int height, ref int bpp);

        /// <summary>
        /// 采集图像
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="bpp"></param>
        /// <param name="size"></param>
        /// <param name="src"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camCaptureImageBuffEx", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureImageBuffEx(int nCurID, ref int width, ref int height, ref int bpp, ref int size, IntPtr src);

        /// <summary>
        /// 采集图像
        /// </summary>
        /// <param name="nCurID"></param>
        /// <param name="size"></param>
        /// <param name="src"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camCaptureMJPGBuf", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureMJPGBuf(int nCurID, ref int size, ref IntPtr src);

        /// <summary>
        /// 抓拍时是否图像自动裁边
        /// </summary>
        /// <param name="index"></param>
        /// <param name="cropType"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetImageAutoCrop", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetImageAutoCrop(int index, int cropType);

        /// <summary>
        /// 抓拍时是否图像校正
        /// </summary>
        /// <param name="index"></param>
        /// <param name="rotateMode"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetImageRotateMode", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RotateCapture(int index, int rotateMode);

        /// <summary>
        /// 自定义抓的图像大小
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetImageCusCropRect", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetCropRectangle(int devIndex, int left, int top, int right, int bottom);

        /// <summary>
        /// 获取框的位置
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="ptRArray"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetRectPos", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetRectPos(int devIndex, IntPtr ptMRectRArray);

        /// <summary>
        /// 图像是否自动调节亮度和对比度
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetImageAdjust", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetAdjust(int devIndex, int type = 1);
		
        /// <summary>
        /// 是否去除除噪点
        /// </summary>
        /// <param name="index"></param>
        /// <param name="enabled"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetImageDenoise", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RemoveNoise(int index, bool enabled);

        /// <summary>
        /// 设置单色
        /// </summary>
        /// <param name="index"></param>
        /// <param name="colorType"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetImageColorStyle", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetImageColorStyle(int index, int colorType);

        /// <summary>
        /// 获取DPI
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="xDPI"></param>
        /// <param name="yDPI"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetImageDPI", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetImageDPI(int devIndex, ref int xDPI, ref int yDPI);

        /// <summary>
        /// 设置水印
        /// </summary>
        /// <param name="index"></param>
        /// <param name="content"></param>
        /// <param name="position"></param>
        /// <param name="fontSize"></param>
        /// <param name="font"></param>
        /// <param name="fItalic"></param>
        /// <param name="fUnderline"></param>
        /// <param name="fWeight"></param>
        /// <param name="angle"></param>
        /// <param name="opacity"></param>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <param name="isAvailable"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetImageWaterMark", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetImageWatermark(int index, string content, int position, int fontSize, string font,
            [param: MarshalAs(UnmanagedType.Bool)]
            bool fItalic,
            [param: MarshalAs(UnmanagedType.Bool)]
            bool fUnderline,
            [param: MarshalAs(UnmanagedType.Bool)]
            bool fWeight,
            float angle, float opacity, int r, int g, int b,
            [param: MarshalAs(UnmanagedType.Bool)]
            bool isAvailable);

        /// <summary>
        /// 自动采集
        /// </summary>
        /// <param name="index"></param>
        /// <param name="type"></param>
        /// <param name="param"></param>
        /// <param name="captureHandle"></param>
        /// <param name="detection"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camStartAutoCapture", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartAutoCapture(int index, int type, int param, AutoCaptureHandler captureHandle, bool detection);

        /// <summary>
        /// 关闭自动采集
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camStopAutoCapture", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopAutoCapture(int index);

        /// <summary>
        /// 拼图
        /// </summary>
        /// <param name="image1"></param>
        /// <param name="image2"></param>
        /// <param name="output"></param>
        /// <param name="type"></param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camCombineImage", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CombineImage(string image1, string image2, string output, int type, int offsetX, int offsetY, int width = 0, int height = 0);

        /// <summary>
        /// Pauses automatic capture on devIndex without unregistering the AutoCaptureHandler. The
        /// delegate passed to camStartAutoCapture therefore still has to stay alive while capture
        /// is paused.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camPauseAutoCapture", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camPauseAutoCapture(int devIndex, int lstyle);

        /// <summary>
        /// 文件转旋转
        /// </summary>
        /// <param name="path"></param>
        /// <param name="rotateMode"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camRotateImage", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RotateImage(string path, int rotateMode);

        /// <summary>
        /// 采集mjpg写入文件
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="filePathPtr"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camCaptureMJPGFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureMJPGFile(int devIndex, string filePathPtr);

        /// <summary>
        /// 显示图像设置窗口
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camShowImageSettingWindow", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camShowImageSettingWindow(int devIndex);

        /// <summary>
        /// 获取麦克分总数
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetAudioDevCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetAudioDevCount(ref int count);

        /// <summary>
        /// 获取麦克风名称
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetAudioDevName", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetAudioDevName(int index);

        /// <summary>
        /// 获取可写入视频格式数目
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetVideoEncodeCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetVideoFormatCount(ref int count);

        /// <summary>
        /// 获取可写入视频格式名称字符串
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetVideoEncodeName", CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetVideoEncodeName(int index, StringBuilder name);

        /// <summary>
        /// 视频录制
        /// </summary>
        /// <param name="index"></param>
        /// <param name="path"></param>
        /// <param name="microphone"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camStartRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartRecord(int index, string path, int microphone = 0, int quality = 1);

        /// <summary>
        /// 设置录制参数
        /// </summary>
        /// <param name="lFPS"></param>
        /// <param name="lVideoBitrate"></param>
        /// <param name="lAudioBitrate"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetRecordRate", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetRecordRate(int lFPS, int lVideoBitrate, int lAudioBitrate);

        /// <summary>
        /// Declared without a CharSet, which has no effect because no strings are passed. Each
        /// int[] is passed as a pointer to its first element and is only pinned for the duration of
        /// the call. The native side receives no array lengths, so every array must hold at least
        /// as many entries as the layout mode uses. Because of the pinning limit, the native side
        /// cannot keep these pointers after the call returns.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "camSetMultiRecordParam")]
        public static extern int camSetMultiRecordParam(int lLayoutMode, int[] offsetX, int[] offsetY, int[] ImageWidth, int[] ImageHeight);
        
	    /// <summary>
        /// 停止录制
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camStopRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopRecord(int index);


        /// <summary>
        /// 获取麦克分音量
        /// </summary>
        /// <param name="microphoneIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camGetMicrophoneVolumeLevel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetMicrophoneVolume(int microphoneIndex);

        /// <summary>
        /// 多路视频录制
        /// </summary>
        /// <param name="array"></param>
        /// <param name="CamIDCount"></param>
        /// <param name="filePath"></param>
        /// <param name="microphone"></param>
        /// <param name="videoFormat"></param>
        /// <param name="compressionRatio"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camStartMultiRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartMultiRecord(int[] array, int CamIDCount, string filePath, int microphone, int videoFormat, int compressionRatio = 25);

        /// <summary>
        /// 停止录制
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camStopMultiRecord", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopMultiRecord();


        /// <summary>
        /// 添加PDF文件到组合列表
        /// </summary>
        /// <param name="inputPath"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camAddFileToPDFList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camAddFileToPDFList(string inputPath);

        /// <summary>
        /// 创建PDF
        /// </summary>
        /// <param name="outputPath"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camCombinePDF", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCombinePDF(string outputPath, int quality);

        /// <summary>
        /// 添加TIF格式的文件到组合列表
        /// </summary>
        /// <param name="inputPath"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camAddFileToTIFList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camAddFileToTIFList(string inputPath);

        /// <summary>
        /// 创建TIF格式的文件
        /// </summary>
        /// <param name="outputPath"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camCombineTIF", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCombineTIF(string outputPath);

        /// <summary>
        /// 初始化条码库
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "coderInitBarcoder", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InitBarcoder();

        /// <summary>
        /// 反初始化条码库
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "coderUnInitBarcoder", CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnInitBarcoder();

        /// <summary>
        /// 实时识别
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="bIsAvailable"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "coderNameByBarcode", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NameByBarcode(int devIndex, bool bIsAvailable, int left, int top, int right, int bottom);

        /// <summary>
        /// 从文件里识别
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "coderRecognizeBarcode", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RecognizeBarcode(string imagePath, int left, int top, int right, int bottom);

        /// <summary>
        /// 根据图像数据识别
        /// </summary>
        /// <param name="src"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="size"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "coderRecognizeBarcodeByBuffer", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RecognizeBarcodeByBuffer(IntPtr src, int width, int height, int size, int left, int top, int right, int bottom);

        /// <summary>
        /// 初始化身份证OCR
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "cardOCRInitIDCardOCR", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InitIDCardOCR();

        /// <summary>
        /// 反初始化身份证OCR
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "cardOCRUnInitIDCardOCR", CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnInitIDCardOCR();

        /// <summary>
        /// 身份证识别
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="headerFilePath"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "cardOCRRecognizeIDCard_OCR", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RecognizeIDCard_OCR(string imagePath, string headerFilePath);

        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="n_NameType"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "cardOCRNameByIDCard", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NameByIDCard(int devIndex, int n_NameType);

        /// <summary>
        /// 获取语言总数
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "ocrGetLanguageCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLanguageCount(ref int count);

        /// <summary>
        /// 获取语言名称
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "ocrGetLanguageName", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLanguageName(int index, StringBuilder name);

        /// <summary>
        /// 添加识别文件到识别队列
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "ocrAddImageFileToOCRList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InsertImageFileToOCR(string fileName);

        /// <summary>
        /// 生成TXT或者DOCX文件
        /// </summary>
        /// <param name="output"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "ocrCombineToFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CombineOCR(string output,int type);

        /// <summary>
        /// 打开设备
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "KeyOpenDevice", CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeyOpenDevice();

        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "KeyCloseDevice", CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeyCloseDevice();

        /// <summary>
        /// 设置自动补光
        /// </summary>
        /// <param name="enabled"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "KeySetAutoLights", CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeySetAutoLights(bool enabled);


        /// <summary>
        /// 三色灯设置
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "KeySetLedState", CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeySetLedState(int state);

        /// <summary>
        /// 设置接收数据委托
        /// </summary>
        /// <param name="handler"></param>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "KeyRegCallBackKeyRecept", CallingConvention = CallingConvention.Cdecl)]
        public static extern void KeyRegCallBackKeyRecept(KeyReceptHandler handler);

        /// <summary>
        /// OCR初始化
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "otrInit", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Init();

        /// <summary>
        /// OCR反初始化
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "otrUnInit", CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnInit();

        /// <summary>
        /// 模板个数
        /// </summary>
        /// <param name="nTCount"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "otrGetTemplateCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetTemplateCount(ref int nTCount);

        /// <summary>
        /// 获取模板信息
        /// </summary>
        /// <param name="count"></param>
        /// <param name="chMsg"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "otrGetTemplateInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetTemplateInfo(int count, StringBuilder chMsg, ref int nMsgSize);

        /// <summary>
        /// 识别
        /// </summary>
        /// <param name="nIndex"></param>
        /// <param name="chPath"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "otrRecog", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Recog(int nIndex, string chPath);

        /// <summary>
        /// 获取识别数量
        /// </summary>
        /// <param name="nCount"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "otrGetResultCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetResultCount(ref int nCount);

        /// <summary>
        /// 获取识别结果
        /// </summary>
        /// <param name="nIndex"></param>
        /// <param name="chName"></param>
        /// <param name="chResult"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "otrGetResultInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetResultInfo(int nIndex, StringBuilder chName, StringBuilder chResult);
        
        /// <summary>
        /// Reports whether the device at devIndex supports light control. Returns an int and is not
        /// marshalled as bool, so the caller has to interpret the value itself.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camLightSupport", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camLightSupport(int devIndex);
        
        /// <summary>
        /// The light and laser switches are passed as plain ints rather than bools, so the exact
        /// value given is what the native side sees.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetLightCtrl", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetLightCtrl(int devIndex, int bIsLight, int bIsLaser);
        
        /// <summary>
        /// Generic video parameter setter. Which property para1, para2 and flag select is defined
        /// by the native library, and lvalue is the value applied. Returns the library's int status
        /// code.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetVideoParameter", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetVideoParameter(int devIndex, int para1, int para2, int lvalue, int flag);
        
        /// <summary>
        /// 是否支持16:2 
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camIsSupport162", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsSupport162(int devIndex, ref int isSupport162);

        /// <summary>
        /// 采集的图像是否为书本模式
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="IsBook"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camCaptureIsBook", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureIsBook(int devIndex, ref int IsBook);
        
		/// <summary>
        /// 设置回调图像大小 
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetCallBackImageSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetCallBackImageSize(int devIndex, int width, int height);

        /// <summary>
        /// 设置回调图像大小
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="fscale"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camSetCallBackImageSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetCallBackImageSize(int devIndex, float fscale);

        /// <summary>
        /// 是否支持云台
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="bIsPZT"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camIsSupportPZT", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsSupportPZT(int devIndex, ref int bIsPZT);

        /// <summary>
        /// 获取相机授权信息
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="license"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camDevGetDevLicense", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camDevGetDevLicense(int devIndex, StringBuilder license);

        /// <summary>
        /// 获取识别框
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH4, CharSet = CharSet.Ansi, EntryPoint = "GetDetectRectMulti", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetDetectRectMulti(string filePath);

        /// <summary>
        /// Binds the same entry point as the string overload above, but in SDK_DLL_PATH. The caller
        /// supplies an already-marshalled pointer, so the caller controls the encoding and must
        /// keep the memory alive for the duration of the call. The returned IntPtr is native memory
        /// that the caller reads.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "GetDetectRectMulti", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetDetectRectMulti(IntPtr s);

        /// <summary>
        /// 是否支持自动AI抓拍
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camIsAutoAiCaptrue", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsAutoAiCaptrue(int devIndex);
        
        
        /// <summary>
        /// 开始指纹翻译
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camStartFingleTranslate", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartFingleTranslate(int devIndex,callbackFingleTranslate fun);

        /// <summary>
        /// 停止指纹翻译
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camStopFingleTranslate", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopFingleTranslate(int devIndex);

        /// <summary>
        /// 是否可以指纹识别
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camIsFingleTrans", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsCanFingleTrans(int devIndex);

        /// <summary>
        /// 是否已经曝光稳定
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, EntryPoint = "camIsExposureStable", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool camIsExposureStable(int devIndex, ref int status);
    }
}
