using CmCaptureService.Enum;
using CmCaptureService.Model;
using System;
using System.Collections.Generic;

namespace CmCaptureService
{
    /// <summary>
    /// 捕获接口
    /// </summary>
    public interface ICaptureService
    {
        #region 初始化和设备操作

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        bool Init();

        /// <summary>
        /// 反初始化
        /// </summary>
        bool UnInit();

        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <returns></returns>
        List<CameraDeviceModel> GetDeviceList();

        /// <summary>
        /// 打开指定设备号摄像头
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        bool OpenCamera(int deviceIndex,int height,int width);

        /// <summary>
        /// 关闭指定设备号摄像头
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="flag">true=重启uvc设备  false=关闭uvc设备</param>
        /// <returns></returns>
        bool CloseCamera(int deviceIndex, bool flag);

        /// <summary>
        /// 关闭InitDevice建立的连接
        /// </summary>
        void CloseInit();

        /// <summary>
        /// 切换裁剪模式
        /// </summary>
        /// <returns></returns>
        bool SwitchCrop(int deviceIndex, CropFormatEnum cropType);

        /// <summary>
        /// 拍照
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        bool Shoot(int deviceIndex, string path);

        /// <summary>
        /// 打开自动捕获线程
        /// </summary>
        /// <param name="deviceIndex">设备下标</param>
        /// <returns></returns>
        bool AutoCapture(int deviceIndex);

        /// <summary>
        /// 关闭自动捕获线程
        /// </summary>
        /// <param name="deviceIndex">设备下标</param>
        /// <returns></returns>
        bool StopAutoCapture(int deviceIndex);

        /// <summary>
        /// 设置指定设备的分辨率
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        bool SetResolution(int deviceIndex, int width, int height);
        #endregion

        #region 事件

        /// <summary>
        /// 自动捕获成功事件
        /// </summary>
        event EventHandler OnAutoCapture;

        /// <summary>
        /// 刷新设备事件
        /// </summary>
        event EventHandler OnDeviceChanged;
        #endregion
    }
}
