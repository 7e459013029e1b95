/*
 * Holds descriptive data for one capture device and turns frames from a native callback into a WPF
 * bitmap. The constructor points frameRecvHandle at a private handler. That handler moves each
 * frame onto the UI thread, writes it into a Bgr24 WriteableBitmap that is reused until the frame
 * size changes, and then raises OnRenderEvent. Frames are rendered only while stopRender is true.
 */
using static CmCaptureService.CmCaptureSDKHelper;
using CmCaptureService.Enum;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CmCaptureService.Model
{
    public class CameraDeviceModel
    {
        /// <summary>
        /// 设备名
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 设备PID
        /// </summary>
        public string DevicePID { get; set; }

        /// <summary>
        /// 设备VID
        /// </summary>
        public string DeviceVID { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// 设备分辨率
        /// </summary>
        public string DeviceDimension { get; set; }

        /// <summary>
        /// 设备支持的分辨率列表
        /// </summary>
        public List<string> DeviceResolution { get;set; }

        /// <summary>
        /// 激光设备SN
        /// </summary>
        public string DeviceSN { get; set; }

        /// <summary>
        /// 激光设备SNEX
        /// </summary>
        public string DeviceSNEX { get; set; }

        /// <summary>
        /// 激光设备FW
        /// </summary>
        public string DeviceFW { get; set; }

        /// <summary>
        /// 设备宽
        /// </summary>
        public int DeviceWidth { get; set; }

        /// <summary>
        /// 设备高
        /// </summary>
        public int DeviceHeight { get; set; }

        /// <summary>
        /// 设备下标
        /// </summary>
        public int DeviceIndex { get; set; }

        /// <summary>
        /// 帧回调函数
        /// </summary>
        public FrameReceivedHandle frameRecvHandle { get; set; }

        /// <summary>
        /// 画面渲染事件
        /// </summary>
        public event EventHandler OnRenderEvent;

        /// <summary>
        /// 渲染开关
        /// </summary>
        public bool stopRender = false;

        /// <summary>
        /// The same bitmap instance is reused for every frame of unchanged size, so event handlers
        /// all receive this one object.
        /// </summary>
        public WriteableBitmap writeable;
        /// <summary>
        /// tempWidth and tempHeight record the size of the current bitmap; starting at 0 forces the
        /// first real frame to allocate one.
        /// </summary>
        public int tempWidth = 0;
        public int tempHeight = 0;
        public CameraDeviceModel()
        {
            // The property has no initializer, so it is still null here and the handler is always
            // assigned.
            if (frameRecvHandle == null)
            {
                frameRecvHandle = OnRecvFrame;
            }
        }
        /// <summary>
        /// 视频帧回调
        /// </summary>
        /// <param name="src"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="size"></param>
        private void OnRecvFrame(IntPtr src, int width, int height, int size)
        {
            // Frames are dropped whenever stopRender is false.
            if (!stopRender)
                return;
            if (Application.Current == null)
                return;
            // Invoke is synchronous, so the callback returns only after the pixels have been
            // copied from src.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (tempHeight != height || tempWidth != width)
                {
                    // Bgr24 uses 3 bytes per pixel; for example, a 1920x1080 frame has a stride of
                    // 5760 and a buffer of 6,220,800 bytes.
                    writeable = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgr24, null);
                    tempWidth = width;
                    tempHeight = height;
                }
                // A 0x0 first frame matches the initial sizes, so no bitmap exists yet.
                if (writeable == null)
                    return;
                // The stride of width*3 treats rows as unpadded, and size is passed as the source
                // buffer length.
                writeable.WritePixels(new Int32Rect(0, 0, width, height), src, size, width * 3);
                OnRenderEvent?.Invoke(this, new OnRenderEventArgs { Image = writeable });
            });
        }
    }



    /// <summary>
    /// 渲染事件参数
    /// </summary>
    public class OnRenderEventArgs : EventArgs
    {
        public int DeviceIndex { get; set; }
        /// <summary>
        /// OnRecvFrame sets only Image, to the shared bitmap, and leaves DeviceIndex at 0.
        /// </summary>
        public BitmapSource Image { get; set; }
    }
}
