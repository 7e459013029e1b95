/*
 * Runs a dialog for naming a personal folder, either creating a new one or renaming the selected
 * one, using state held on the main view model. On load, MainViewModel.IsRenameFolder chooses the
 * rename or create wording. For creation, a unique default name is proposed from the folders at
 * the root (PersonalCardModels) or under the selected folder (PersonalFolderId.Children). Confirm
 * passes the typed name to MainViewModel.ModifyFolder or AddFolder, and going back, confirming or
 * closing lowers the main window's mask.
 */
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using IxlaRix.Global;
using IxlaRix.Properties;
using System.Windows;
using IxlaRix.Service;
using IxlaRix;
using MControls.Themes.Styles;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// View model for the personal-folder naming window; it reads and changes folder data only
    /// through the main view model.
    /// </summary>
    public class PersonalFolderControlViewModel : BaseViewModel
    {
        /// <summary>
        /// 得到主界面  之前传进来的数据
        /// </summary>
        MainViewModel main = ViewModelLocator.GetInstance().MainVM;
        #region Attribute Init

        #region Command
        /// <summary>
        /// 窗体加载Command
        /// </summary>
        public DelegateCommand<object> WinLoadedCommand { get; set; }
        /// <summary>
        /// 返回Command
        /// </summary>
        public DelegateCommand<object> GoBackCommand { get; set; }
        /// <summary>
        /// 移动窗体Command
        /// </summary>
        public DelegateCommand<object> WindowMoveCommand { get; set; }
        /// <summary>
        /// 确定Command
        /// </summary>
        public DelegateCommand<object> ConfirmCommand { get; set; }

        /// <summary>
        /// 窗体注销Command
        /// </summary>
        public DelegateCommand<object> WinClosingCommand { get; set; }
        #endregion

        #region Attribute
        /// <summary>
        /// 文件夹标题
        /// </summary>
        private string folderControlTitle;

        public string FolderControlTitle
        {
            get { return folderControlTitle; }
            set { folderControlTitle = value; RaisePropertyChanged("FolderControlTitle"); }
        }
        /// <summary>
        /// 文件夹名称
        /// </summary>
        private string personalFolderNameText;

        public string PersonalFolderNameText
        {
            get { return personalFolderNameText; }
            set { personalFolderNameText = value; RaisePropertyChanged("PersonalFolderNameText"); }
        }

        /// <summary>
        /// 按钮确认文本
        /// </summary>
        private string btnConfirmText;

        public string BtnConfirmText
        {
            get { return btnConfirmText; }
            set { btnConfirmText = value; RaisePropertyChanged("BtnConfirmText"); }
        }
        #endregion
        #endregion

        #region Command Execution
        /// <summary>
        /// 窗体加载执行方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void WinLoadedAction(object obj)
        {
            if (main.IsRenameFolder)
            {
                FolderControlTitle = ResourceHelper.LoadLanFromKey("PersonalFolderControlView_RenameFolder");
                BtnConfirmText = ResourceHelper.LoadLanFromKey("PersonalFolderControlView_RenameFolder");
                // In rename mode the name box starts empty rather than showing the current folder
                // name.
                PersonalFolderNameText = "";
            }
            else
            {
                FolderControlTitle = ResourceHelper.LoadLanFromKey("PersonalFolderControlView_NewFolder");
                BtnConfirmText = ResourceHelper.LoadLanFromKey("PersonalFolderControlView_New");	//新建
                // A null PersonalFolderId means no folder is selected, so the default name is
                // checked against the root list instead of a folder's children.
                if (main.PersonalFolderId == null)
                {
                    SetPersonalFolderNameText(true);
                }
                else
                {
                    SetPersonalFolderNameText(false);
                }
            }
        }

        /// <summary>
        /// 设置文件夹名字
        /// </summary>
        /// <param name="isNUll"></param>
        private void SetPersonalFolderNameText(bool isNUll)
        {
            // Proposes the bare label X if no existing name equals X exactly, otherwise the first
            // free name among X1 to Xn, where n is the total folder count. For example, names {X,
            // X1, Y} give n = 3; X and X1 are taken, so the result is X2. Because X itself is one
            // of the n folders, at most n-1 of the n candidates can be taken, so the loop always
            // finds one.
            List<string> folderName;
            int folderCount;
            if (isNUll)
            {
                folderCount = main.PersonalCardModels.Count;
                // Contains on each FolderName is a substring test, so names like MyX are kept as
                // well; the later checks use List.Contains, which compares whole names.
                folderName = main.PersonalCardModels.Where(t => t.FolderName.Contains(ResourceHelper.LoadLanFromKey("PersonalFolderControlView_FolderText"))).Select(t => t.FolderName).ToList();
            }
            else
            {
                folderCount = main.PersonalFolderId.Children.Count;
                folderName = main.PersonalFolderId.Children.Where(t => t.FolderName.Contains(ResourceHelper.LoadLanFromKey("PersonalFolderControlView_FolderText"))).Select(t => t.FolderName).ToList();
            }
            if (folderName.Contains(ResourceHelper.LoadLanFromKey("PersonalFolderControlView_FolderText")))	//新建文件夹
            {
                // The loop runs i from 1 to folderCount, so one candidate is tried for each
                // existing folder.
                for (int i = 1; i < folderCount + 1; i++)
                {
                    if (folderName.Contains(ResourceHelper.LoadLanFromKey("PersonalFolderControlView_FolderText") + i.ToString()))	//新建文件夹
                    {
                        continue;
                    }
                    else
                    {
                        PersonalFolderNameText = ResourceHelper.LoadLanFromKey("PersonalFolderControlView_FolderText") + i.ToString();	//新建文件夹
                        return;
                    }
                }
            }
            else
            {
                PersonalFolderNameText = ResourceHelper.LoadLanFromKey("PersonalFolderControlView_FolderText");	//新建文件夹
            }
        }

        /// <summary>
        /// 确认方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void ConfirmAction(object obj)
        {
            if (main.IsRenameFolder)
            {
                // Rename uses the selected folder's FolderId, so PersonalFolderId must be set
                // whenever IsRenameFolder is true. The first argument in every call here comes
                // from PathHelper.GetPhoneOrEmail.
                main.ModifyFolder(PathHelper.GetPhoneOrEmail(), main.PersonalFolderId.FolderId, PersonalFolderNameText);
            }
            else
            {
                if (main.PersonalFolderId == null)
                {
                    // With no folder selected, the new folder is added with the parent id "3".
                    main.AddFolder(PathHelper.GetPhoneOrEmail(), "3", PersonalFolderNameText);
                }
                else
                {
                    main.AddFolder(PathHelper.GetPhoneOrEmail(), main.PersonalFolderId.FolderId, PersonalFolderNameText);
                }
            }
            // The mask is lowered after the add or modify call returns.
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
        }


        /// <summary>
        /// 返回方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void GoBackAction(object obj)
        {
            // Closes the dialog and lowers the main mask without changing any folder.
            WindowOprHelper.CloseWindow(IxlaRix.Properties.Resources.PersonalFolderControlView);
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
        }


        /// <summary>
        /// 移动窗体方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void WindowMoveAction(object obj)
        {
            MToolKit.Helper.WindowOprHelper.MoveWindow(IxlaRix.Properties.Resources.PersonalFolderControlView);
        }

        /// <summary>
        /// 窗体注销方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void WinClosingAction(object obj)
        {
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            // Drops the helper's stored instance for this view by its resource name.
            WindowOprHelper.RemoveWindowInstance(Resources.PersonalFolderControlView);
        }
        #endregion

        #region 方法
        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // Each command wraps the private handler with the matching name; none of the handlers
            // read the command parameter.
            this.WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            this.GoBackCommand = new DelegateCommand<object>(GoBackAction);
            this.WindowMoveCommand = new DelegateCommand<object>(WindowMoveAction);
            this.ConfirmCommand = new DelegateCommand<object>(ConfirmAction);
            this.WinClosingCommand = new DelegateCommand<object>(WinClosingAction);
        }

        protected override void RegisterLanguageHandle()
        {
        }
        #endregion
    }
}
