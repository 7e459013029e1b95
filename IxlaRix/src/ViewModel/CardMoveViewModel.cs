/*
 * Lets the user pick one personal folder as a target, then moves the current or checked cards into
 * it or saves them to it through the business-card service. When the window loads, the folder tree
 * is taken from the main view model and its check marks are cleared. The folder-check and
 * left-click commands record a single target in selectItemOnly, which the primary command then
 * reads. The service call runs on a background task, and its result is passed back to the UI
 * thread to close the window, refresh the main view, or show the server's message as a tooltip.
 * Closing, cancelling and each request clear the main window's masking flag.
 */
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using IxlaRix.View;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// CardMove View 逻辑
    /// </summary>
    public class CardMoveViewModel : BaseViewModel
    {
        /// <summary>
        /// The one folder the cards will go to. It is set by a check, a left click or the search
        /// helper and cleared on load. The primary command does nothing while it is null.
        /// </summary>
        private GroupInfoModel selectItemOnly = null;
        /// <summary>
        /// Starts false and is set to true at the end of the first folder-check handling, and
        /// nothing here sets it back. So only the first check change in the lifetime of this view
        /// model is reverted.
        /// </summary>
        private bool selectMode = false;

        #region 属性

        #region 命令
        /// <summary>
        /// 窗体加载
        /// </summary>
        public DelegateCommand<object> WinLoadedCommand { get; set; }
        /// <summary>
        /// 窗体移动
        /// </summary>
        public DelegateCommand<object> WinMoveCommand { get; set; }
        /// <summary>
        /// 窗体销毁
        /// </summary>
        public DelegateCommand<object> WinClosingCommand { get; set; }
        /// <summary>
        /// 文件夹Checked
        /// </summary>
        public DelegateCommand<object> FolderCheckedCommand { get; set; }
        /// <summary>
        /// 主要操作按钮
        /// </summary>
        public DelegateCommand<object> PrimaryCommand { get; set; }
        /// <summary>
        /// 取消操作按钮
        /// </summary>
        public DelegateCommand<object> CancelCommand { get; set; }
        /// <summary>
        /// 个人文件夹鼠标左单左击选中文件夹
        /// </summary>
        public DelegateCommand<object> PersonalFolderLeftButtonCommand { get; set; }
        #endregion

        /// <summary>
        /// Holds the folder tree bound to the TreeView. The setter raises change notification, so
        /// assigning a whole new collection replaces the displayed tree.
        /// </summary>
        private ObservableCollection<GroupInfoModel> cardTreeViewContent = new ObservableCollection<GroupInfoModel>();
        /// <summary>
        /// TreeView内容
        /// </summary>
        public ObservableCollection<GroupInfoModel> CardTreeViewContent
        {
            get { return cardTreeViewContent; }
            set
            {
                cardTreeViewContent = value;
                RaisePropertyChanged(nameof(CardTreeViewContent));
            }
        }
        #endregion

        #region 构造函数
        public CardMoveViewModel() : base() { }
        #endregion

        #region 事件处理

        /// <summary>
        /// Runs when the window loads. It takes the main view model's personal folder tree and
        /// clears every folder's selection: the top level here, and deeper levels through
        /// ClearTreeView.
        /// </summary>
        private void WinLoadedAction(object obj)
        {
            //遍历复制
            CardTreeViewContent = ViewModelLocator.GetInstance().MainVM.PersonalCardModels;
            // No folder is shown ticked, so no target is kept from an earlier opening.
            selectItemOnly = null;
            foreach (GroupInfoModel moveList in CardTreeViewContent)
            {
                moveList.IsSelected = false;
                if (moveList.Children.Count > 0)
                {
                    ClearTreeView(moveList);
                }
            }
        }

        /// <summary>
        /// Clears the main window's masking flag and drops the registered window instance for this
        /// view.
        /// </summary>
        private void WinClosingAction(object obj)
        {
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            WindowOprHelper.RemoveWindowInstance(Resources.CardMoveView);
        }

        /// <summary>
        /// Depth-first walk that clears IsSelected on every descendant of model, but not on model
        /// itself; the caller clears the top level. For a tree A &gt; B &gt; C, calling it with A
        /// clears B, then C.
        /// </summary>
        private void ClearTreeView(GroupInfoModel model)
        {
            foreach (var child in model.Children)
            {
                child.IsSelected = false;
                if (child.Children.Count > 0)
                {
                    ClearTreeView(child);
                }
            }
        }

        private void WinMoveAction(object obj)
        {
            WindowOprHelper.MoveWindow(Resources.CardMoveView);
        }

        /// <summary>
        /// Keeps one folder recorded as ticked: ticking a folder unticks the previously recorded
        /// one and records the new one. On the first check change after construction selectMode is
        /// still false, so that change is undone (a tick becomes an untick and the reverse), though
        /// a tick still records the folder. Unticking does not clear selectItemOnly, so the last
        /// ticked folder stays the target. obj is expected to be the GroupInfoModel whose state
        /// changed.
        /// </summary>
        private void FolderCheckedAction(object obj)
        {
            GroupInfoModel itemSelect = obj as GroupInfoModel;
            if (itemSelect.IsSelected)
            {
                if (null != selectItemOnly && itemSelect != selectItemOnly)
                {
                    selectItemOnly.IsSelected = false;
                }
                selectItemOnly = itemSelect;
                if (!selectMode)
                    itemSelect.IsSelected = false;
            }
            else
            {
                if (!selectMode)
                    itemSelect.IsSelected = true;
            }
            selectMode = true;
        }

        /// <summary>
        /// A left click on a folder makes it the target without changing any check mark. A
        /// parameter that is not a GroupInfoModel is ignored.
        /// </summary>
        private void PersonalFolderLeftButtonAction(object obj)
        {
            GroupInfoModel item = obj as GroupInfoModel;
            if (null == item)
            {
                return;
            }
            selectItemOnly = item;
        }

        /// <summary>
        /// Looks for the folder whose FolderId equals foldId and records it as the target. Each
        /// node is compared first, then its direct children. Only when no direct child matches does
        /// the search recurse into them, wrapping the children in a new collection to fit the
        /// parameter type. If nothing matches, selectItemOnly keeps its value.
        /// </summary>
        private void FindTheNode(ObservableCollection<GroupInfoModel> cardTree, string foldId)
        {
            foreach (GroupInfoModel i in cardTree)
            {
                if (i.FolderId == foldId)
                {
                    selectItemOnly = i;
                    break;
                }
                else if (i.Children.FirstOrDefault(t => t.FolderId == foldId) != null)
                {
                    selectItemOnly = i.Children.FirstOrDefault(t => t.FolderId == foldId);
                    break;
                }
                else if (i.Children != null && i.Children.FirstOrDefault(t => t.FolderId == foldId) == null)
                {
                    FindTheNode(new ObservableCollection<GroupInfoModel>(i.Children), foldId);
                }
            }
        }

        /// <summary>
        /// Sends the chosen cards to the target folder. When IsCurrCardGrouping is set, the single
        /// card is the main grid's current item; otherwise the cards checked in DgCardSource are
        /// used. When IsCheckedPersonalCardFolder is set, the cards are moved out of CurrFolderId;
        /// otherwise they are saved into the folder. Without a target nothing happens and the
        /// window stays open.
        /// </summary>
        private void PrimaryAction(object obj)
        {
            MainViewModel vm = ViewModelLocator.GetInstance().MainVM;
            if (null == selectItemOnly)
                return;
            if (vm.IsCurrCardGrouping)
            {

                if (vm.IsCheckedPersonalCardFolder)
                {
                    MoveToOwnFolder(PathHelper.GetPhoneOrEmail(), vm.DataGridItem.CardID, vm.CurrFolderId, selectItemOnly.FolderId);
                    MToolkit.Log.LogHelper.LogInfo("MoveToOwnFolder");
                }
                else
                {
                    SaveToOwnFolder(PathHelper.GetPhoneOrEmail(), vm.DataGridItem.CardID, selectItemOnly.FolderId);
                    MToolkit.Log.LogHelper.LogInfo("SaveToOwnFolder");
                }

            }
            else
            {
                if (vm.IsCheckedPersonalCardFolder)
                {
                    // With several checked cards their IDs are joined by commas, for example
                    // "a,b,c". If no card is checked, nothing is sent.
                    List<string> cardIDList = vm.DgCardSource.Where(t => t.IsCheck).Select(t => t.CardID).ToList();
                    if (cardIDList.Count > 1)
                    {
                        string cardIDs = string.Join(",", cardIDList);
                        MoveToOwnFolder(PathHelper.GetPhoneOrEmail(), cardIDs, vm.CurrFolderId, selectItemOnly.FolderId);
                    }
                    else if (cardIDList.Count == 1)
                    {
                        MoveToOwnFolder(PathHelper.GetPhoneOrEmail(), cardIDList[0], vm.CurrFolderId, selectItemOnly.FolderId);
                    }
                    // The log line is written even when no card was checked and no request was
                    // sent; "pass:0" marks that case.
                    MToolkit.Log.LogHelper.LogInfo("MoveToOwnFolder pass:"+cardIDList.Count);
                }
                else
                {
                    // Uses the same selection rule as the move branch: one ID is sent alone, and
                    // several are sent comma-joined.
                    List<string> cardIDList = vm.DgCardSource.Where(t => t.IsCheck).Select(t => t.CardID).ToList();
                    if (cardIDList.Count > 1)
                    {
                        string cardIDs = string.Join(",", cardIDList);
                        SaveToOwnFolder(PathHelper.GetPhoneOrEmail(), cardIDs, selectItemOnly.FolderId);
                    }
                    else if (cardIDList.Count == 1)
                    {
                        SaveToOwnFolder(PathHelper.GetPhoneOrEmail(), cardIDList[0], selectItemOnly.FolderId);
                    }
                    //保存名片
                    MToolkit.Log.LogHelper.LogInfo("SaveToOwnFolder pass:" + cardIDList.Count);
                }

            }
        }

        /// <summary>
        /// Clears the main window's masking flag at once, then calls SaveToPersonalCardList on a
        /// thread-pool task so the UI does not wait. Success needs a response whose Result equals
        /// the True resource string; the window then closes and CardMoveUpdate refreshes the main
        /// view. A response with any other Result is logged, closes the window and is shown as a
        /// tooltip. A null response leads to no further action, and the window stays open.
        /// </summary>
        private void SaveToOwnFolder(string phoneNumber, string cardID, string folderID)
        {
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            Task.Factory.StartNew(() =>
            {
                HttpHelper.ResponseContent<object> rst = ServiceHelper.Instance().BusinessCard.SaveToPersonalCardList<object>(phoneNumber, cardID, folderID);
                if (null != rst && rst.Result == Resources.True)
                {
                    //主线程
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        WindowOprHelper.CloseWindow(Resources.CardMoveView);
                        ViewModelLocator.GetInstance().MainVM.CardMoveUpdate();
                    });
                }
                else
                {
                    if (null != rst)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            MToolkit.Log.LogHelper.LogError("SaveToOwnFolder" + rst.Msg);
                            WindowOprHelper.CloseWindow(Resources.CardMoveView);
                            // Chinese shows the server message as is. English swaps in a
                            // translation when the message contains the known "already exists"
                            // text, and shows any other message as is.
                            if (SoftwareInfoModel.Instance.Language == Resources.CN)
                                ViewModelLocator.GetInstance().MainVM.ToolTipText = rst.Msg;
                            else if (SoftwareInfoModel.Instance.Language == Resources.EN)
                            {
                                if (rst.Msg.Contains(Resources.TargetAlreadyExistsCN))
                                    ViewModelLocator.GetInstance().MainVM.ToolTipText = Resources.TargetAlreadyExistsEN;
                                else
                                    ViewModelLocator.GetInstance().MainVM.ToolTipText = rst.Msg;
                            }
                            // The tooltip is made visible whatever the language. For a language
                            // other than CN or EN, it keeps its previous text.
                            ViewModelLocator.GetInstance().MainVM.ToolTipVisibility = Visibility.Visible;
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Follows the same pattern as SaveToOwnFolder, but calls MoveCard with both the old and
        /// the new folder ID.
        /// </summary>
        private void MoveToOwnFolder(string phoneNumber, string cardID, string oldfolderID, string newfolderID)
        {
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            Task.Factory.StartNew(() =>
            {
                HttpHelper.ResponseContent<object> rst = ServiceHelper.Instance().BusinessCard.MoveCard<object>(phoneNumber, cardID, oldfolderID, newfolderID);
                if (null != rst && rst.Result == Properties.Resources.True)
                {
                    //主线程
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        WindowOprHelper.CloseWindow(Resources.CardMoveView);
                        ViewModelLocator.GetInstance().MainVM.CardMoveUpdate();
                    });
                }
                else
                {
                    if (null != rst)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            MToolkit.Log.LogHelper.LogError("MoveToOwnFolder" + rst.Msg);
                            WindowOprHelper.CloseWindow(Resources.CardMoveView);
                            if (SoftwareInfoModel.Instance.Language == Resources.CN)
                                ViewModelLocator.GetInstance().MainVM.ToolTipText = rst.Msg;
                            else if (SoftwareInfoModel.Instance.Language == Resources.EN)
                            {
                                // Here the English replacement is triggered by a fixed literal
                                // rather than the resource strings used by SaveToOwnFolder; any
                                // other message is shown unchanged.
                                if (rst.Msg.Contains("已在目标文件夹存在"))
                                    ViewModelLocator.GetInstance().MainVM.ToolTipText = "Cannot move to the same directory";
                                else
                                    ViewModelLocator.GetInstance().MainVM.ToolTipText = rst.Msg;
                            }
                            ViewModelLocator.GetInstance().MainVM.ToolTipVisibility = Visibility.Visible;

                        });
                    }
                }
            });
        }

        /// <summary>
        /// Closes the window without sending any request and clears the main window's masking flag.
        /// </summary>
        private void CancelAction(object obj)
        {
            WindowOprHelper.CloseWindow(Resources.CardMoveView);
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
        }
        #endregion

        #region 方法
        protected override void InitializedAttribute()
        {

        }

        /// <summary>
        /// Binds each command to its handler; every handler takes an untyped parameter from the
        /// view.
        /// </summary>
        protected override void InitializedCommand()
        {
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            WinClosingCommand = new DelegateCommand<object>(WinClosingAction);
            WinMoveCommand = new DelegateCommand<object>(WinMoveAction);
            FolderCheckedCommand = new DelegateCommand<object>(FolderCheckedAction);
            PrimaryCommand = new DelegateCommand<object>(PrimaryAction);
            CancelCommand = new DelegateCommand<object>(CancelAction);
            PersonalFolderLeftButtonCommand = new DelegateCommand<object>(PersonalFolderLeftButtonAction);
        }

        protected override void RegisterLanguageHandle()
        {

        }
        #endregion

    }
}
