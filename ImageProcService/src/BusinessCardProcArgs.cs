using System;

namespace ImageProcService
{
    /// <summary>
    /// 名片处理程序
    /// </summary>
    public class BusinessCardProcArgs : EventArgs
    {
        /// <summary>
        /// 处理状态Start, End,Error
        /// </summary>
        public string Status;

        /// <summary>
        /// 当前处理文件
        /// </summary>
        public string CurrentImagePath;

        /// <summary>
        /// 处理结果
        /// </summary>
        public string ProcResult;
    }
}
