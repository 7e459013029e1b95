/*
 * Wraps the camera SDK helper: Init registers callbacks and starts the library, GetDeviceList
 * enumerates devices into a shared list, and the other methods act on a device by its position in
 * that list. GetDeviceList must therefore run before OpenCamera or CloseCamera, which index the
 * list directly. SDK device-change notifications restart the library and raise OnDeviceChanged,
 * while auto-capture notifications raise OnAutoCapture. Only opening and closing are serialized by
 * camLock; the other calls take no lock.
 */
using CmCaptureService.Model;
using System;
using System.Collections.Generic;
using System.Text;

namespace CmCaptureService
{
    /// <summary>
    ///  供显微摄像机操作类
    /// </summary>
    public class CaptureService : ICaptureService
    {
        /// <summary>
        /// Serializes OpenCamera and CloseCamera so that opening, closing and the per-device state
        /// they set do not interleave.
        /// </summary>
        private object camLock = new object();
        /// <summary>
        /// Refilled by each GetDeviceList call and returned to callers as this same instance; a
        /// device index in every other method is a position in this list.
        /// </summary>
        private List<CameraDeviceModel> deviceList = new List<CameraDeviceModel>();
        /// <summary>
        /// Both delegates are created once in Init and kept in fields, so the SDK is handed objects
        /// that stay referenced for the life of the service.
        /// </summary>
        private CmCaptureSDKHelper.AutoCaptureHandler autocaptureHandler;
        private CmCaptureSDKHelper.DeviceChangedHandle deviceChangedHandle;

        /// <summary>
        /// 自动拍照回调
        /// </summary>
        public event EventHandler OnAutoCapture;
        /// <summary>
        /// 设备更改
        /// </summary>
        public event EventHandler OnDeviceChanged;

        /// <summary>
        /// 初始化设备
        /// </summary>
        /// <returns></returns>
        bool ICaptureService.Init()
        {
            // The null checks make repeated Init calls create the handlers and register the
            // device-change callback only once, while the library is still initialized on each
            // call.
            if (this.autocaptureHandler == null)
            {
                this.autocaptureHandler = new CmCaptureSDKHelper.AutoCaptureHandler(autoCapture);
            }
            if (this.deviceChangedHandle == null)
            {
                this.deviceChangedHandle = new CmCaptureSDKHelper.DeviceChangedHandle(onDeviceChanged);
                CmCaptureSDKHelper.camRegOutCallBackDeviceChange(this.deviceChangedHandle);
            }
            // Unlike most SDK calls here, which treat 0 as success, library initialization is
            // checked against 1.
            return CmCaptureSDKHelper.camInitCameraLib() == 1;
        }

        /// <summary>
        /// 自动拍照：5 静止图像状态
        /// </summary>
        /// <param name="state"></param>
        /// <param name="outBounds"></param>
        /// <param name="intPtr"></param>
        /// <returns></returns>
        private bool autoCapture(int state, bool outBounds, IntPtr intPtr)
        {
            // Every state is logged to the console; only state 5 raises the event, with null event
            // args, and the callback always returns true to the SDK.
            System.Console.WriteLine("state==" + state.ToString());
            if (state == 5)
            {
                this.OnAutoCapture?.Invoke(this, null);
            }
            return true;
        }

        /// <summary>
        /// 监听设备修改
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        bool onDeviceChanged(int type)
        {
            // The change type is ignored: any change restarts the library, and subscribers are
            // notified only after the restart has run.
            CmCaptureSDKHelper.camUnInitCameraLib();
            CmCaptureSDKHelper.camInitCameraLib();
            this.OnDeviceChanged?.Invoke(this, null);
            return true;
        }

        /// <summary>
        /// 获取摄像设备
        /// </summary>
        /// <returns></returns>
        List<CameraDeviceModel> ICaptureService.GetDeviceList()
        {
            // For each device index the SDK fills its identity strings into 256-character buffers,
            // then its current resolution and its list of format-0 resolutions.
            int devCount = 0;

            int wRet = CmCaptureSDKHelper.camGetDevCount(ref devCount);
            // Because the returned list is this same field, callers holding an earlier result see
            // it cleared and refilled.
            deviceList.Clear();
            if (devCount > 0)
            {
                int i;
                for (i = 0; i < devCount; i++)
                {
                    int usbType = 0;
                    int resCount = 0;
                    int t = 0;
                    int w = 0;
                    int h = 0;

                    StringBuilder sPID = new StringBuilder(256);
                    StringBuilder sVID = new StringBuilder(256);
                    StringBuilder sDimension = new StringBuilder(256);
                    StringBuilder snEx = new StringBuilder(256);
                    StringBuilder sFwVersion = new StringBuilder(256);

                    //获取设备名称
                    IntPtr camPtr = CmCaptureSDKHelper.camGetDevName(i);
                    string strName = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(camPtr);
                    //获取设备PID
                    CmCaptureSDKHelper.camGetDevPid(i, sPID);
                    //获取设备VID
                    CmCaptureSDKHelper.camGetDevVid(i, sVID);
                    //获取设备Dimension号
                    CmCaptureSDKHelper.camGetDevDimension(i, sDimension);
                    //获取设备SN
                    IntPtr snPtr = CmCaptureSDKHelper.camGetDevSN(i);
                    string sn = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(snPtr);
                    //获取设备SNEX
                    CmCaptureSDKHelper.camGetDevSNEx(i, snEx);
                    //获取设备类型，
                    CmCaptureSDKHelper.camGetDevType(i, ref usbType);
                    //获取固件信息
                    CmCaptureSDKHelper.camGetFwVersion(i, sFwVersion);
                    // The first format-0 resolution is applied as the current one, so listing
                    // devices also changes each device's resolution; camGetCurResolution then
                    // overwrites w and h with the values the device reports.
                    CmCaptureSDKHelper.camGetResolutionCount(i, 0, ref resCount);
                    CmCaptureSDKHelper.camGetResolution(i, 0, 0, ref w, ref h);


                    CmCaptureSDKHelper.camSetResolution(i, w, h);
                    CmCaptureSDKHelper.camGetCurResolution(i, ref t, ref w, ref h);
                    // Width and height are copied into the model here, before the loop below
                    // reuses w and h, so DeviceWidth and DeviceHeight keep the current resolution.
                    deviceList.Add(
                        new CameraDeviceModel()
                        {
                            DeviceName = strName,
                            DeviceResolution = new List<string>(),
                            DevicePID = sPID.ToString(),
                            DeviceVID = sVID.ToString(),
                            DeviceDimension = sDimension.ToString(),
                            DeviceSN = sn,
                            DeviceSNEX = snEx.ToString(),
                            DeviceType = usbType.ToString(),
                            DeviceFW = sFwVersion.ToString(),
                            DeviceHeight = h,
                            DeviceWidth = w,
                            DeviceIndex = i,
                        }
                        );

                    // Each format-0 resolution is appended as text to the model just added at the
                    // end of the list; for example, 1920 and 1080 become "1920x1080".
                    for (int j = 0; j < resCount; j++)
                    {
                        CmCaptureSDKHelper.camGetResolution(i, 0, j, ref w, ref h);
                        deviceList[deviceList.Count - 1].DeviceResolution.Add(w.ToString() + "x" + h.ToString());
                    }


                }
            }
            return deviceList;
        }

        /// <summary>
        /// 打开摄像设备
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="height"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        bool ICaptureService.OpenCamera(int deviceIndex, int height, int width)
        {
            // deviceIndex must be a valid position in deviceList from a prior GetDeviceList, or
            // the indexing below throws.
            lock (camLock)
            {
                // The preview callback is registered before the device is opened; camOpenDev
                // receives width before height, the reverse of this method's parameter order.
                CmCaptureSDKHelper.camRegOutCallBackGetPreviewImage(deviceIndex, deviceList[deviceIndex].frameRecvHandle);
                int ret = CmCaptureSDKHelper.camOpenDev(deviceIndex, 0, width, height);
                // The callback image size is fixed at 1920 by 1080 whatever resolution was
                // requested.
                CmCaptureSDKHelper.camSetCallBackImageSize(deviceIndex, 1920, 1080);
                // stopRender is set to true whether or not the open succeeded; success is an SDK
                // return of 0.
                deviceList[deviceIndex].stopRender = true;
                return ret == 0;
            }
        }

        /// <summary>
        /// 关闭摄像设备
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        bool ICaptureService.CloseCamera(int deviceIndex, bool flag)
        {
            lock (camLock)
            {
                // With no enumerated devices the call reports success without touching the SDK;
                // otherwise the index is taken as valid.
                if (deviceList.Count == 0) return true;
                // The model's rendering fields are reset before closing, leaving writeable null
                // and both temporary sizes at zero for the next open.
                deviceList[deviceIndex].stopRender = false;
                deviceList[deviceIndex].writeable = null;
                deviceList[deviceIndex].tempWidth = 0;
                deviceList[deviceIndex].tempHeight = 0;
                int ret = -1;
                try
                {
                    ret = CmCaptureSDKHelper.camCloseDev(deviceIndex);
                }
                catch
                {
                    // An exception from the SDK close is handled like a return of 0, so the method
                    // then reports success.
                    ret = 0;
                }
                return ret == 0;
            }
        }

        /// <summary>
        /// 关闭SDK
        /// </summary>
        void ICaptureService.CloseInit()
        {
            // Calls the helper's own UnInit, which is a different call from the camUnInitCameraLib
            // used by UnInit below.
            CmCaptureSDKHelper.UnInit();
        }

        /// <summary>
        ///  切换裁剪格式
        /// </summary>
        /// <param name="deviceIndex">打开的画面的那个摄像头，index</param>
        /// <param name="cropType"></param>
        /// <returns></returns>
        bool ICaptureService.SwitchCrop(int deviceIndex, Enum.CropFormatEnum cropType)
        {
            // The crop enum's integer value is passed straight through; the SDK result is not
            // checked and true is always returned.
            CmCaptureSDKHelper.camSetImageAutoCrop(deviceIndex, (int)cropType);
            return true;
        }

        /// <summary>
        ///  摄像头拍摄
        /// </summary>
        /// <param name="deviceIndex">打开的画面的那个摄像头，index</param>
        /// <param name="path">图片保存地址</param>
        /// <returns></returns>
        bool ICaptureService.Shoot(int deviceIndex, string path)
        {
            // Writes a capture to path; success is an SDK return of 0.
            return CmCaptureSDKHelper.camCaptureMJPGFile(deviceIndex, path) == 0;
        }

        /// <summary>
        /// 开启自动拍照，拍照回调通过【OnAutoCapture】事件返回
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        bool ICaptureService.AutoCapture(int deviceIndex)
        {
            // Passes the handler created in Init, so Init must run first; results then arrive
            // through autoCapture and the OnAutoCapture event.
            return CmCaptureSDKHelper.camStartAutoCapture(deviceIndex, 0, 5, autocaptureHandler, false) == 0;
        }

        /// <summary>
        ///  停止自动拍照
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        bool ICaptureService.StopAutoCapture(int deviceIndex)
        {
            return CmCaptureSDKHelper.camStopAutoCapture(deviceIndex) == 0;
        }

        /// <summary>
        /// 取消初始化
        /// </summary>
        /// <returns></returns>
        bool ICaptureService.UnInit()
        {
            // Render flags are cleared on every listed device before the library is shut down;
            // success here is 0, not the 1 that Init checks.
            foreach (var temp in deviceList)
                temp.stopRender = false;
            return CmCaptureSDKHelper.camUnInitCameraLib() == 0;
        }

        /// <summary>
        ///  设置分辨率
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        bool ICaptureService.SetResolution(int deviceIndex, int width, int height)
        {
            // Changes the resolution directly, without updating DeviceWidth or DeviceHeight in
            // deviceList.
            return CmCaptureSDKHelper.camSetResolution(deviceIndex, width, height) == 0;
        }
    }
}
