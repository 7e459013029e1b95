/*
 * Backs the window where the user picks one group for the account that is logging in. On load it
 * shows the login view model's user ID. A double click on a group raises OnChooseGroup with the
 * clicked index and then closes the window. Closing clears the login window's masking flag if it
 * is set, and the closing handler drops the registered window instance.
 */
using ImageProcService;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using MToolkit.Controls;
using MToolkit.Controls.EmailManager;
using System;
using System.Collections.Generic;
using System.Windows;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using IxlaRix.View;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// ChooseGroup View 控制逻辑
    /// </summary>
    public class ChooseGroupViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing list for GroupList. Replacing it through the setter notifies the view, but
        /// adding to or removing from the list in place does not, since List raises no change
        /// events.
        /// </summary>
        private List<AccountInfoModel> groupList = new List<AccountInfoModel>();

        /// <summary>
        /// 选择组事件notify
        /// </summary>
        public event EventHandler OnChooseGroup;

        #region 属性

        #region 命令
        /// <summary>
        /// 窗体加载
        /// </summary>
        public DelegateCommand<object> WinLoadedCommand { get; set; }
        /// <summary>
        /// 窗体移动命令
        /// </summary>
        public DelegateCommand<object> WindowMoveCommand { get; set; }
        /// <summary>
        /// 窗体销毁
        /// </summary>
        public DelegateCommand<object> WinClosingCommand { get; set; }
        /// <summary>
        /// 窗体closed
        /// </summary>
        public DelegateCommand<object> ClosedCommand { get; set; }
        /// <summary>
        /// Group List鼠标两击
        /// </summary>
        public DelegateCommand<object> GroupListMouseDownCommand { get; set; }
        #endregion

        private string accountNum;
        /// <summary>
        /// 手机号_主账号
        /// </summary>
        public string AccountNum
        {
            get { return accountNum; }
            set
            {
                accountNum = value;
                RaisePropertyChanged(nameof(AccountNum));
            }
        }

        /// <summary>
        /// group列表
        /// </summary>
        public List<AccountInfoModel> GroupList
        {
            get { return groupList; }
            set
            {
                groupList = value;
                RaisePropertyChanged(nameof(GroupList));
            }
        }

        #endregion

        #region 构造函数
        public ChooseGroupViewModel() : base()
        {
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// Copies the user ID typed in the login view so the window shows which account the group
        /// is for.
        /// </summary>
        private void WinLoadedAction(object obj)
        {
            //设置账号
            AccountNum = ViewModelLocator.GetInstance().AccountLoginVM.UserIDText;
        }

        /// <summary>
        /// Used both by the close command and after a group is chosen. The masking flag is written
        /// only when it is set, and then the window is closed through the helper.
        /// </summary>
        private void ClosedAction(object obj)
        {
            if (ViewModelLocator.GetInstance().AccountLoginVM.IsShowMainViewMasking)
                ViewModelLocator.GetInstance().AccountLoginVM.IsShowMainViewMasking = false;
            WindowOprHelper.CloseWindow(Resources.ChooseGroupView);
        }

        /// <summary>
        /// Removes the registered window instance only when the helper still reports it as
        /// existing.
        /// </summary>
        private void WinClosingAction(object obj)
        {
            if (WindowOprHelper.IsExist(Resources.ChooseGroupView))
                WindowOprHelper.RemoveWindowInstance(Resources.ChooseGroupView);
        }

        private void WindowMoveAction(object obj)
        {
            WindowOprHelper.MoveWindow(Resources.ChooseGroupView);
        }

        /// <summary>
        /// obj must be the boxed int index of the clicked group: a null parameter is ignored, and a
        /// value of another type makes the cast throw. Subscribers get the index in GroupListArg
        /// before the window closes, so they run while it is still open.
        /// </summary>
        private void GroupListMouseDownAction(object obj)
        {
            if (null != obj)
            {
                OnChooseGroup?.Invoke(this, new GroupListArg((int)obj));
                ClosedAction(obj);
            }
        }

        #endregion

        #region 方法

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            WindowMoveCommand = new DelegateCommand<object>(WindowMoveAction);
            WinClosingCommand = new DelegateCommand<object>(WinClosingAction);
            ClosedCommand = new DelegateCommand<object>(ClosedAction);
            GroupListMouseDownCommand = new DelegateCommand<object>(GroupListMouseDownAction);
        }

        protected override void RegisterLanguageHandle()
        {

        }

        #endregion
    }

    /// <summary>
    /// Event data for OnChooseGroup: the index of the chosen group as passed from the view.
    /// </summary>
    public class GroupListArg : EventArgs
    {
        /// <summary>
        /// index
        /// </summary>
        public int GroupIndex { get; set; }

        public GroupListArg(int index)
        {
            GroupIndex = index;
        }
    }
}
