/*
 * Contract for a second card recognition engine that takes image paths and reports progress
 * through an event.
 */
using System;

namespace ImageProcService
{
    /// <summary>
    /// 腾讯名片识别接口
    /// </summary>
    public interface IBusinessCardTencent
    {
        event EventHandler TencentRecognitionScheduleChanged;

        void AddImage(string imagePath);
    }
}
