/*
 * Contract for a card recognition engine that is set up from a library path, given image paths and
 * reports progress through an event.
 */
using System;

namespace ImageProcService
{
    /// <summary>
    /// 百度名片识别接口
    /// </summary>
    public interface IBusinessCardProc
    {
        event EventHandler BaiduRecognitionScheduleChanged;

        void Init(string dllPath);

        void AddImage(string imagePath);

        void OutImage(string imagePath);
    }
}
