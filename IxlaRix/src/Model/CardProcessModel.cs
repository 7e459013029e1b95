/*
 * Bindable status of one card in the processing list: its file path, display index, a processing
 * state code, and deleted and attachment flags. Every setter except Path raises a change notice.
 * Path is a plain auto-property, so changing it after binding does not refresh the view.
 */
using MToolKit.MVVM.Framework;
using System;

namespace IxlaRix.Model
{
    public class CardProcessModel:BaseViewModel
    {
        #region 属性
        private string index;
        /// <summary>
        /// Stored as a plain int rather than an enum, so any int can be set; the known codes are
        /// the ones in the note on IsProcessing.
        /// </summary>
        private int isProcessing;
        private bool isDeleted;
        private bool hasAttach;
        /// <summary>
        /// 当前名片的路径
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// 名片的序号
        /// </summary>
        public string Index { get { return index; } set { index = value; RaisePropertyChanged("Index"); } }
        /// <summary>
        /// 名片处理的标志标志 -1首次加载正在处理 -2 切换名片处理 0正常 1已处理 2删除图片
        /// </summary>
        public int IsProcessing { get { return isProcessing; } set { isProcessing = value; RaisePropertyChanged("IsProcessing"); } }
        /// <summary>
        /// 当前卡片已删除
        /// </summary>
        public bool IsDeleted { get { return isDeleted; } set { isDeleted = value; RaisePropertyChanged("IsDeleted"); } }
        /// <summary>
        /// 添加附件成功
        /// </summary>
        public bool HasAttach { get { return hasAttach; } set { hasAttach = value; RaisePropertyChanged("HasAttach"); } }

        #endregion

        #region 命令

        //初始化属性
        protected override void InitializedAttribute()
        {
           
        }
        //初始化所有命令
        protected override void InitializedCommand()
        {
        }

        /// <summary>
        /// 语言切换
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
        }
        #endregion
    }
}
