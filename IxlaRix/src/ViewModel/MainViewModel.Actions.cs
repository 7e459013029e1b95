/*
 * Runs the main window's commands and the callbacks that other view-models call after card
 * changes. Two recognition-progress handlers move onto the UI thread. On "start" they mark the
 * image. On "end" they check the internet, parse the JSON result into an attribute array, and then
 * either queue the image for BusinessCardTencent (when IsNeedTcProc is 1 or 2) or save it through
 * DealWithoutNewCard or DealAddNewCard. WinLoadedAction subscribes both handlers and starts a
 * never-ending polling thread; WinClosingAction unsubscribes them. CurrFolderId is a string
 * holding either a list mode (1–6) set by DataGridColumnVisibilitySet or a personal folder id, and
 * the Card*Update callbacks read it to decide what to reload. CompleteCard maps an uploaded image
 * path to its server result and is read by the delete methods.
 */
#region

using HttpService;
using MControls;
using MToolKit.Helper;
using MToolKit.Helper.ShellHelper;
using MToolKit.MVVM.Framework;
using MToolkit.Log;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Image = System.Windows.Controls.Image;
using Color = System.Windows.Media.Color;
using BusinessCardProcArgs = ImageProcService.BusinessCardProcArgs;

#endregion

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// View-Model of the MainView.xaml
    /// </summary>
    public partial class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// 百度，根据进度推进状态
        /// </summary>
        private void BusinessCardProc_BaiduRecognitionScheduleChanged(object sender, EventArgs e)
        {
            // BeginInvoke queues the body on the UI thread and returns at once, so the raising
            // thread is not blocked. The argument must be a BusinessCardProcArgs, because it is
            // cast at every use.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                #region   百度推进中

                // A Status other than "start" or "end" matches neither branch, and the handler
                // then does nothing.
                if (((BusinessCardProcArgs)e).Status == "start")
                {
                    string currimagePath = ((BusinessCardProcArgs)e).CurrentImagePath;
                    //百度返回的识别内容
                    string procResult = ((BusinessCardProcArgs)e).ProcResult;
                    // On "start" only the image's entry is marked through
                    // SetRecognitionResult(path, true); the recognition text is read but not used
                    // yet.
                    this.SetRecognitionResult(currimagePath, true);
                }
                #endregion

                #region  百度推进完成
                else if (((BusinessCardProcArgs)e).Status == "end")
                {
                    //图片
                    string currimagePath = ((BusinessCardProcArgs)e).CurrentImagePath;
                    //百度返回的识别内容
                    string procResult = ((BusinessCardProcArgs)e).ProcResult;
                    // Connectivity is checked before parsing. With no connection, RecogWarning
                    // shows the no-network text for this image, and nothing is saved or forwarded.
                    if (!HttpHelper.IsInternetConnected())
                    {
                        RecogWarning(ResourceHelper.LoadLanFromKey("MainView_NoNetwork"), currimagePath);
                        return;
                    }
                    // procResult holds the first recognizer's JSON, deserialized with Newtonsoft
                    // into RecognitionCardModel.
                    RecognitionCardModel baiduResult = JsonConvert.DeserializeObject<RecognitionCardModel>(procResult);

                    var temp = new HttpService.model.Attributelist[8];

                    // RecogResultAdd builds the attribute array that the save helpers take; it
                    // replaces the array created on the line above.
                    temp = RecogResultAdd(baiduResult);
                    // Only the values 1 and 2 send the image on to the second recognizer; any
                    // other value saves this recognizer's result directly.
                    if (IsNeedTcProc == 1 || IsNeedTcProc == 2)
                    {
                        #region 如果需要腾讯识别，向腾讯推进，腾讯识别完后保存到数据库
                        // Only the image path is queued here. The card is saved later, when
                        // BusinessCardProc_TencentRecognitionScheduleChanged receives that
                        // service's "end" status, so temp from this branch is not saved.
                        ServiceHelper.Instance().BusinessCardTencent.AddImage(currimagePath);
                        #endregion
                    }
                    else
                    {
                        #region---不需要启动腾讯

                        // Paths listed in the scan view-model's WithoutNewCardList go to
                        // DealWithoutNewCard; every other path goes to DealAddNewCard.
                        if (ViewModelLocator.GetInstance().BusinessCardScanVM.WithoutNewCardList.Contains(currimagePath))//如果已经加载过反面
                        {
                            DealWithoutNewCard(temp, currimagePath); //处理反面名片不需要新建按钮
                        }
                        else
                        {
                            DealAddNewCard(temp, currimagePath); //处理不需要新建按钮
                        }
                        #endregion

                    }

                }
                #endregion

            }));

        }
        /// <summary>
        /// 腾讯，根据进度推进状态
        /// </summary>
        private void BusinessCardProc_TencentRecognitionScheduleChanged(object sender, EventArgs e)
        {
            // Uses the same dispatch pattern as the first handler, but this is the last stage, so
            // its "end" branch always saves instead of forwarding.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                #region   腾讯推进中

                // Statuses other than "start" or "end" are ignored here as well.
                if (((BusinessCardProcArgs)e).Status == "start")
                {
                    string currimagePath = ((BusinessCardProcArgs)e).CurrentImagePath;
                    //腾讯返回的识别内容
                    string procResult = ((BusinessCardProcArgs)e).ProcResult;
                    // Marks the image as being recognized, as the first handler does; the result
                    // text is not used on "start".
                    this.SetRecognitionResult(currimagePath, true);
                }
                #endregion

                #region  腾讯推进完成
                else if (((BusinessCardProcArgs)e).Status == "end")
                {
                    //图片
                    string currimagePath = ((BusinessCardProcArgs)e).CurrentImagePath;
                    //腾讯返回的识别内容
                    string procResult = ((BusinessCardProcArgs)e).ProcResult;
                    // Without a connection the image gets the no-network warning and is not saved.
                    if (!HttpHelper.IsInternetConnected())//如果没有网络
                    {
                        RecogWarning(ResourceHelper.LoadLanFromKey("MainView_NoNetwork"), currimagePath);
                        return;
                    }
                    //有网络
                    TencentBusinessCardResult tencentResult = JsonConvert.DeserializeObject<TencentBusinessCardResult>(procResult);

                    var temp = new HttpService.model.Attributelist[8];

                    // TencentResultConvert maps the second recognizer's model into the same
                    // attribute-array shape, so the same save helpers serve both recognizers.
                    temp = TencentResultConvert(tencentResult);

                    #region ---腾讯识别后直接存到数据库中

                    // Uses the same WithoutNewCardList test as the first handler to choose between
                    // updating an existing card and creating a new one.
                    if (ViewModelLocator.GetInstance().BusinessCardScanVM.WithoutNewCardList.Contains(currimagePath))//如果已经加载过反面
                    {
                        DealWithoutNewCard(temp, currimagePath); //处理反面名片不需要新建按钮
                    }
                    else
                    {
                        DealAddNewCard(temp, currimagePath); //处理不需要新建按钮
                    }
                    #endregion

                }
                #endregion
            }));

        }


        /// <summary>
        /// 窗口最小化
        /// </summary>
        private void WindowMinAction(object obj)
        {
            // The window is found by its resource name, Resources.MainView, not through the
            // command parameter.
            WindowOprHelper.MinWindow(Resources.MainView);
        }

        /// <summary>
        /// 窗口最大化
        /// </summary>
        private void WindowMaxAction(object obj)
        {
            var win = obj as Window;
            // The window counts as maximized only when its width equals the work-area width
            // exactly. Any other width maximizes, and an equal width restores. For example, with a
            // 1920-wide work area, a 1280-wide window is maximized. The command parameter must be
            // the Window.
            if (win.Width != SystemParameters.WorkArea.Width)
            {
                WindowOprHelper.MaxWindow(Resources.MainView);
            }
            else
            {
                WindowOprHelper.NormalWindow(Resources.MainView);
            }


        }

        /// <summary>
        /// 窗口退出
        /// </summary>
        private void WindowCloseAction(object obj)
        {
            // Closing goes through the helper by resource name; the unsubscribing and process
            // cleanup happen in WinClosingAction.
            WindowOprHelper.CloseWindow(Resources.MainView);
        }

        /// <summary>
        /// 主窗口加载
        /// </summary>
        private void WinLoadedAction(object obj)
        {

            //初始化sqlite数据库
            InitSqlite();
            //个人资料以及设置信息初始化
            InitShowSetting();
            // Runs after the database and settings are initialized and loads the personal folders
            // for the account key returned by GetPhoneOrEmail.
            GetPersonalFolder(PathHelper.GetPhoneOrEmail());
            //创建名片库路径
            CreateCardPath();
            GetAdvertising();


            //订阅可任务进度改变事件
            ServiceHelper.Instance().BusinessCardProc.BaiduRecognitionScheduleChanged += this.BusinessCardProc_BaiduRecognitionScheduleChanged;
            // These subscriptions pair with the removals in WinClosingAction. Recognition events
            // raised before the window loads reach neither handler.
            ServiceHelper.Instance().BusinessCardTencent.TencentRecognitionScheduleChanged += this.BusinessCardProc_TencentRecognitionScheduleChanged;
            #region 编辑控件按钮状态
            // Sets the edit buttons' enabled state before any list is loaded.
            ControlBtnEnabledSet();
            #endregion
            //开启线程监测网速
            Thread NetRemoteThread = new Thread(NetRemote);
            // Its loop never ends, so it runs in the background and ends with the program.
            NetRemoteThread.IsBackground = true;
            // The polling thread starts before the first list load and keeps isConnected and the
            // message list refreshed for the whole session.
            NetRemoteThread.Start();

            // Blocks the UI thread for 50 ms before the recent-cards list is loaded.
            Thread.Sleep(50);

            #region 加载最近查看的名片
            // Mode 1 sets CurrFolderId to "1", clears the grid and loads the first page of 30
            // recently viewed cards.
            DataGridColumnVisibilitySet(1);
            IsCheckedLastViewed = true;
            #endregion
            #region 左侧目录栏背景，初始为灰色,回到首页的状态是
            // The left tree's initial background is a fixed light gray, and the tree view itself
            // is transparent.
            this.InitLeftTreeBackground = new SolidColorBrush(Color.FromRgb(239, 240, 244));
            this.LeftTreeViewBackground = System.Windows.Media.Brushes.Transparent;
            #endregion

        }
        /// <summary>
        /// Runs on the background thread with no exit condition. The first check runs at once and
        /// then repeats every 20000 ms, writing isConnected from this thread and calling
        /// MessageList with the account key and the arguments 1, 1.
        /// </summary>
        private void NetRemote()
        {
            //检测网络信息 20s
            while (true)
            {
                isConnected = HttpHelper.IsInternetConnected();
                MessageList(PathHelper.GetPhoneOrEmail(), 1, 1);

                // The 20-second sleep sets the poll interval, so a connection change can take up
                // to 20 s to show in isConnected.
                Thread.Sleep(20000);
            }
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        private void WinClosingAction(object obj)
        {
            // Logs the shutdown before any cleanup runs.
            LogHelper.LogInfo("close ixlarix.");
            // Kills every running process named TwainShell, whichever program started it, so no
            // scanner shell outlives the main window.
            foreach (var process in Process.GetProcessesByName("TwainShell"))
            {
                process.Kill();
            }
            #region 取消订阅可任务进度发生改变
            // Removes the handlers added in WinLoadedAction, so the recognition services no longer
            // call into this view-model.
            ServiceHelper.Instance().BusinessCardProc.BaiduRecognitionScheduleChanged -= this.BusinessCardProc_BaiduRecognitionScheduleChanged;
            ServiceHelper.Instance().BusinessCardTencent.TencentRecognitionScheduleChanged -= this.BusinessCardProc_TencentRecognitionScheduleChanged;
            #endregion
        }

        /// <summary>
        /// 窗口大小变化
        /// </summary>
        private void WinSizeChangedAction(EventCommandParameter obj)
        {
            // Sender must be the Window; its actual size drives every layout value below.
            var height = (obj.Sender as Window).ActualHeight;
            var width = (obj.Sender as Window).ActualWidth;

            // The tree height is the window height minus 560; the detail height is 30% of the
            // height minus 130. For example, a height of 900 gives 340 and 231, so
            // CardDetailHeightAdd is 261.
            TreeScrollViewerHeight = height - 560; //名片库左侧Tree滚动条高度
            CardDetailHeight = (height - 130) * 0.3;
            CardDetailHeightAdd = CardDetailHeight + 30;
            // For example, a width of 1200 gives ((1200 − 208) × 0.6 − 109) / 2 = (595.2 − 109) /
            // 2 = 243.1.
            CardImageWidth = ((width - 208) * 0.6 - 109) / 2;
        }

        /// <summary>
        /// 名片分组选中操作
        /// </summary>
        private void PersonalFolderCapturedChangedAction(EventCommandParameter obj)
        {
            // PersonalFolderInit runs before the selection is read, even when nothing is selected.
            PersonalFolderInit();

            // The command parameter must be the TreeView, and its selected item is cast to
            // GroupInfoModel.
            var item = (obj.Parameter as TreeView).SelectedItem;
            if (item != null)
            {
                //点击的是某一名片分组
                CurrFolderId = (item as GroupInfoModel).FolderId;
                if (!IsCheckedPersonalCardFolder)
                    IsCheckedPersonalCardFolder = true;
                //设置DataGrid显示的列
                SetDataGridColumnVisibility(true, true, false, false, true, true, true, false);
                // Loads the first page of 30 cards for the selected folder id.
                GetCommonViewCard(PathHelper.GetPhoneOrEmail(), BusinessCardTypeEnum.Personal, 1, 30, Convert.ToInt32(CurrFolderId));
            }
        }

        /// <summary>
        /// 勾选上面选项切换名片库里面的名片
        /// </summary>
        private void CheckControlAction(object obj)
        {
            // Convert.ToInt32 accepts a boxed int or a numeric string such as "2". Mode 3 only
            // unchecks IsCheckedPersonalCardFolder and reloads nothing here; every other mode
            // reloads through DataGridColumnVisibilitySet.
            var mode = Convert.ToInt32(obj);
            if (3 == mode)
            {
                IsCheckedPersonalCardFolder = false;
            }
            else
            {
                DataGridColumnVisibilitySet(mode);
            }
        }

        /// <summary>
        /// 根据模式设置DataGrid和按钮状态
        /// </summary>
        /// <param name="mode">1为最近，2为通讯录</param>
        private void DataGridColumnVisibilitySet(int mode)
        {
            // CurrFolderId is set first so that later callbacks such as CardShootUpdate and
            // CardLookUpdate know which list is shown.
            CurrFolderId = mode.ToString();
            TreeFolderInit();
            // Invoke is synchronous, so the buttons are updated and the grid is cleared on the UI
            // thread before any load below starts, even when the caller runs on a worker thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                SetControlBtnVisibility(mode);
                DgCardSource.Clear();
            }));
            // Modes 1 to 6 each pick a loader and a column set. Any other value only clears the
            // grid and updates the buttons.
            switch (mode)
            {
                case 1://最近查看
                    // Every loader below asks for page 1 with a page size of 30.
                    GetRecentViewCard(PathHelper.GetPhoneOrEmail(), 1, 30, "");
                    SetDataGridColumnVisibility(false, false, false, true, false, true, true, false);
                    break;
                case 2://通讯录
                    // The contacts list is the Group card type, fetched with folder id 0.
                    GetCommonViewCard(PathHelper.GetPhoneOrEmail(), BusinessCardTypeEnum.Group, 1, 30, 0);//0表示通讯录
                    SetDataGridColumnVisibility(true, true, true, false, false, true, true, false);
                    break;
                case 3://个人名片夹
                    InitChoosePersonalCard();
                    // The personal card folder is fetched with folder id 6, while CurrFolderId
                    // holds "3".
                    GetCommonViewCard(PathHelper.GetPhoneOrEmail(), BusinessCardTypeEnum.Personal, 1, 30, 6);//6表示个人名片夹
                    SetDataGridColumnVisibility(true, true, false, false, true, true, true, false);
                    break;
                case 4://我发送的
                    // Both shared lists use GetSharedViewCard and differ only in the
                    // SharedTypeEnum value and the last column flags.
                    GetSharedViewCard(PathHelper.GetPhoneOrEmail(), SharedTypeEnum.MyShared, 1, 30, "");//0表示分享的名片
                    SetDataGridColumnVisibility(false, false, false, true, false, true, false, true);
                    break;
                case 5://接收名片
                    GetSharedViewCard(PathHelper.GetPhoneOrEmail(), SharedTypeEnum.OtherShared, 1, 30, "");//1表示接收的名片
                    SetDataGridColumnVisibility(false, false, false, true, false, true, true, false);
                    break;
                case 6://回收站
                    // The recycle bin uses its own loader, which takes no folder argument.
                    GetRecycleViewCard(PathHelper.GetPhoneOrEmail(), BusinessCardTypeEnum.Recycle, 1, 30);//2表示回收站的名片
                    SetDataGridColumnVisibility(false, false, false, true, false, true, true, false);
                    break;
            }
        }

        /// <summary>
        /// 查看名片之后响应
        /// </summary>
        public void CardLookUpdate()
        {
            // Only when the recent-viewed list is current (CurrFolderId "1") is it reloaded
            // through the locator's MainVM and the gray tree background reset; other lists are
            // left as they are.
            if (Convert.ToInt32(CurrFolderId) == 1)
            {
                ViewModelLocator.GetInstance().MainVM.DataGridColumnVisibilitySet(1);
                InitLeftTreeBackground = new SolidColorBrush(Color.FromRgb(239, 240, 244));
            }
        }

        /// <summary>
        /// 扫描过名片后响应
        /// </summary>
        public void CardShootUpdate()
        {
            //回收站情况不刷新页面
            if (IsCheckedRecycleBin)
            {
                // While the recycle bin is checked, nothing is refreshed after a scan.
                return;
            }
            // Any value above 5 takes this branch and reloads folder CurrFolderId without changing
            // it. For example, "12" reloads personal folder 12.
            if (Convert.ToInt32(CurrFolderId) > 5)
            {
                PersonalFolderInit();
                //设置DataGrid显示的列
                SetDataGridColumnVisibility(true, true, false, false, true, true, true, false);
                GetCommonViewCard(PathHelper.GetPhoneOrEmail(), BusinessCardTypeEnum.Personal, 1, 30, Convert.ToInt32(CurrFolderId));
                return;
            }
            // Mode 3 is fully reloaded. Modes 2, 4 and 5 are not reloaded, and mode 1 only resets
            // the tree background.
            if (Convert.ToInt32(CurrFolderId) == 3)
                DataGridColumnVisibilitySet(Convert.ToInt32(CurrFolderId));

            if (Convert.ToInt32(CurrFolderId) == 1)
            {
                InitLeftTreeBackground = new SolidColorBrush(Color.FromRgb(239, 240, 244));
            }
        }

        /// <summary>
        /// 编辑或者保存完名片之后响应
        /// </summary>
        public void CardEditUpdate(int EditMode)
        {
            // No feedback and no refresh while the recycle bin is checked.
            if (IsCheckedRecycleBin)
            {
                return;
            }
            // 0 refreshes silently, 1 and 2 show the edit or add message and then refresh, and 3
            // shows the delete message and returns without UpdateListRecord. Any other value
            // refreshes silently, like 0.
            switch (EditMode)
            {
                case 0:
                    break;
                case 1:
                    ToolTipText = ResourceHelper.LoadLanFromKey("MainView_EditSucc");
                    ToolTipVisibility = Visibility.Visible;
                    break;
                case 2:
                    ToolTipText = ResourceHelper.LoadLanFromKey("MainView_AddSucc");
                    ToolTipVisibility = Visibility.Visible;

                    break;
                case 3:
                    ToolTipText = ResourceHelper.LoadLanFromKey("MainView_DelSucc");
                    ToolTipVisibility = Visibility.Visible;
                    return;

            }
            UpdateListRecord();
        }


        /// <summary>
        /// 移动卡片之后响应
        /// </summary>
        public void CardMoveUpdate()
        {
            // A move counts as a silent edit, so the list refreshes with no message unless the
            // recycle bin is checked.
            CardEditUpdate(0);
        }

        /// 分享名片sharingcard
        /// <summary>
        /// 1    卡片分享到个人名片夹之后会刷新页面显示已经生成分享
        /// 0    卡片从个人名片夹中，移除之后减少分享个数
        /// </summary>
        public void CardShareUpdate(bool isShare, int number)
        {

            // The message is built as "<prefix> <number> <unit>", with the prefix chosen by
            // isShare. For example, number 3 puts " 3 " between the two localized texts.
            if (isShare)
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("MainView_HaveShared") + " " + number.ToString() + " " + ResourceHelper.LoadLanFromKey("MainView_Units");
                ToolTipVisibility = Visibility.Visible;
            }
            else
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("MainView_HaveSyn") + " " + number.ToString() + " " + ResourceHelper.LoadLanFromKey("MainView_Units");
                ToolTipVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 扫描页面，删除已经上传处理名片
        /// </summary>
        /// <param name="cardKey">The card to delete.</param>
        public void CardShootDelete(CardProcessModel cardKey)
        {
            // A null card is logged and ignored.
            if (cardKey == null)
            {
                LogHelper.LogError("CardShoot Delete card value error");
                return;
            }
            AddCardInfoResultModel cardListId;

            // CompleteCard is keyed by image path, and its ListId identifies the server entry to
            // delete. Paths that are not in the map are only logged.
            if (CompleteCard.TryGetValue(cardKey.Path, out cardListId))
            {
                // The server delete runs on a worker thread. The entry is removed from
                // CompleteCard right after the task starts, without waiting, and the lambda keeps
                // its own copy of cardListId.
                Task.Factory.StartNew(() =>
                {
                    var res = ServiceHelper.Instance().BusinessCard.DeleteCard<object>(PathHelper.GetPhoneOrEmail(), CardListType.PersonalCardList, cardListId.ListId);
                    // Success means Result equals Resources.True. A null response logs nothing.
                    if (res != null && res.Result == Resources.True)
                    {
                        // The view refresh runs back on the UI thread, and only after a successful
                        // delete.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ScanAfterUpdateView();
                        }));
                    }
                    else
                    {
                        if (res != null)
                        {
                            LogHelper.LogError("DeleteCard:" + res.Msg);
                        }
                    }
                });
                LogHelper.LogInfo("CardShoot Delete card pass");
                CompleteCard.Remove(cardKey.Path);
            }
            else
            {
                LogHelper.LogError("CardShoot Delete card failed: ");
            }
        }

        /// <summary>
        /// 编辑界面删除卡片
        /// </summary>
        /// <param name="cardId">The index of the card.</param>
        public void CardEditDelete(string cardId)
        {
            // The grid is cleared and the buttons disabled before deleting. The first checked flag
            // in this order picks the list type. If none is set, nothing is deleted but the grid
            // stays cleared.
            DgCardSource.Clear();
            ControlBtnIsEnabled = false;
            if (IsCheckedLastViewed)
            {
                DeleteCard(PathHelper.GetPhoneOrEmail(), CardListType.RecentViewCardList, cardId);
            }
            else if (IsCheckedPersonalCardFolder)
            {
                DeleteCard(PathHelper.GetPhoneOrEmail(), CardListType.PersonalCardList, cardId);
            }
            else if (IsCheckedRecycleBin)
            {
                DeleteCard(PathHelper.GetPhoneOrEmail(), CardListType.RecycleCardList, cardId);
            }
            else if (IsCheckedMyShared)
            {
                DeleteCard(PathHelper.GetPhoneOrEmail(), CardListType.MySharedCardList, cardId);
            }
            else if (IsCheckedOtherShared)
            {
                DeleteCard(PathHelper.GetPhoneOrEmail(), CardListType.OtherSharedCardList, cardId);
            }
        }

        /// <summary>
        /// 识别完成后点击取消删除原始的正面/背面名片
        /// </summary>
        /// <param name="cardindex">The index of the card.</param>
        /// <param name="type">1:正面;2:背面</param> 
        public void CardShootDeletePic(int cardindex, string type)
        {
            // The card id is taken from the front picture's path at cardindex if CompleteCard
            // holds it, otherwise from the back picture's path. cardindex must be valid for these
            // lists, and one path must be in the map, or the lookup throws.
            string cardId;

            // count starts as the back-picture count and is replaced by the front count only when
            // type is "1".
            int count = ViewModelLocator.GetInstance().BusinessCardScanVM.BackPictures.Count;
            if (CompleteCard.Keys.Contains(ViewModelLocator.GetInstance().BusinessCardScanVM.FrontPictures[cardindex].Path))
            {
                cardId = CompleteCard[ViewModelLocator.GetInstance().BusinessCardScanVM.FrontPictures[cardindex].Path].CardId;
            }
            else
            {
                cardId = CompleteCard[ViewModelLocator.GetInstance().BusinessCardScanVM.BackPictures[cardindex].Path].CardId;
            }
            if (type == "1")
            {
                count = ViewModelLocator.GetInstance().BusinessCardScanVM.FrontPictures.Count;
            }
            // The server call is made only when cardindex is inside the chosen list. For example,
            // with 2 front and 1 back picture, cardindex 1 and type "2" give count 1, so no call
            // is made.
            if (count > cardindex)
            {
                Task.Factory.StartNew(() =>
                {
                    // Runs on a worker thread; only failures are logged, with the card id.
                    var res = ServiceHelper.Instance().BusinessCard.DeleteCardFile<object>(cardId, type);
                    if (res != null && res.Result == Resources.True)
                    {
                    }
                    else
                    {
                        if (res != null)
                        {
                            LogHelper.LogError("Delete Card Pic:" + cardId + " msg:" + res.Msg);
                        }
                    }
                });
            }




        }

        /// 取消扫描后再次点击“确定”按钮后回调
        /// <summary>
        /// 名片背后再次添加回来
        /// </summary>
        /// <param name="cardPath">The path of the card.</param>
        /// <param name="cardId">The id of the card.</param>
        /// <param name="type">1:正面;2:背面</param>
        public void CardShootAddBack(string cardPath, string cardId, string type)
        {
            // Blocks the calling thread for 100 ms before building the upload.
            Thread.Sleep(100); // 暂停本线程，以防止当有两个名片图片时，错误的覆盖

            HttpService.model.AddCardFileModel newAddCardFile = new HttpService.model.AddCardFileModel();
            newAddCardFile.File = cardPath;
            newAddCardFile.Param = new HttpService.model.Params() { MobileNumber = PathHelper.GetPhoneOrEmail(), Type = type, CardId = cardId };
            // The compressed image's path replaces File, so that path is both uploaded and copied
            // below.
            newAddCardFile.File = ImageHelper.CompressImg(newAddCardFile.File);
            // The upload runs synchronously on the calling thread.
            var res = ServiceHelper.Instance().BusinessCard.AddCardFile<AddCardFileResultModel>(newAddCardFile);
            if (res != null && res.Result == Resources.True)
            {
                // Type "1" copies into the front-picture folder and any other type into the back
                // folder. The file is named with the server's PicName and overwrites an existing
                // one.
                if (newAddCardFile.Param.Type == "1")
                {
                    //向卡片库目录里面复制图片
                    File.Copy(newAddCardFile.File, IxlaRix.Global.PathHelper.GetCardFrontPath() + res.Data.PicName, true);
                }
                else
                {
                    //向卡片库目录里面复制图片
                    File.Copy(newAddCardFile.File, IxlaRix.Global.PathHelper.GetCardBackPath() + res.Data.PicName, true);
                }
                // Logs the card id and the compressed file path after the copy.
                LogHelper.LogInfo("Add Card file pass. id:" + newAddCardFile.Param.CardId + " file:" + newAddCardFile.File);
            }
            else
            {
                if (res != null)
                {
                    LogHelper.LogError("Add Card file :" + res.Msg);
                }
            }
        }

        /// <summary>
        /// 拍照名片入口
        /// </summary>
        private void ShootCardAction(object obj)
        {
            // When CheckNetwork returns true, nothing opens.
            if (CheckNetwork())
                return;
            IsShowNewCardPopup = false;
            IsShowMainViewMasking = true;
            // Attach mode is switched off before the scan dialog opens.
            ViewModelLocator.GetInstance().EditCardVM.IsEditCardAttach = false;
            WindowOprHelper.CreateDialogWindow(Resources.BusinessCardScanView);
        }

        /// <summary>
        /// 扫描名片入口
        /// </summary>
        private void ScanCardAction(object obj)
        {
            if (CheckNetwork())
                return;
            IsShowNewCardPopup = false;
            IsShowMainViewMasking = true;
            // Any running TwainShell process is killed first, so the process waited on below is
            // the one started here.
            foreach (var process in Process.GetProcessesByName("TwainShell"))
            {
                process.Kill();
            }
            // Runs on a worker thread, so waiting for the scanner shell does not block the UI.
            Task.Factory.StartNew(() =>
            {
                //开启Twain程序
                var proc = Process.Start(AppDomain.CurrentDomain.BaseDirectory + "TwainShell.exe");
                proc.WaitForExit();
                // Exit code 1 skips recognition; any other exit code processes the scan folder.
                if (proc.ExitCode != 1)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        //Twain关闭后，开始识别名片
                        var dirPath = PathHelper.GetScanPath();
                        // If the scan folder is missing, nothing is recognized. Masking is still
                        // cleared afterwards, because this return only leaves the dispatcher
                        // lambda.
                        if (!Directory.Exists(dirPath))
                        {
                            return;
                        }
                        var di = new DirectoryInfo(dirPath); ;
                        var files = di.GetFiles();
                        // Earlier CompleteCard entries are dropped once, before the batch is sent
                        // to OCR.
                        ViewModelLocator.GetInstance().MainVM.CompleteCard.Clear();
                        foreach (var file in files)
                        {
                            // The scan, re-identification and import flags are set for each file
                            // before BusinessCardOcr, marking the source as a scan.
                            IsCardScan = true;
                            ViewModelLocator.GetInstance().EditCardVM.IsReIdentification = false;
                            ViewModelLocator.GetInstance().MainVM.IsCardImport = false;
                            ViewModelLocator.GetInstance().MainVM.BusinessCardOcr(file.FullName);
                            LogHelper.LogInfo("Twain Scan Closed Pass");
                        }
                    }));
                }
                // Set from the worker thread after Invoke returns, whatever the exit code and
                // whether or not the folder existed.
                IsShowMainViewMasking = false;
            });
        }

        /// <summary>
        /// 添加新名片
        /// </summary>
        private void NewCardAction(object obj)
        {
            // Goes back to the non-editing state before opening the edit window for a new card.
            if (CheckNetwork())
                return;
            IsCurrCardEditing = false;
            IsShowNewCardPopup = false;
            IsShowMainViewMasking = true;
            // An existing edit window is shown again instead of a second one being created.
            if (WindowOprHelper.IsExist(Resources.EditCardView))
            {
                WindowOprHelper.ShowWindow(Resources.EditCardView);
            }
            else
            {
                WindowOprHelper.CreateDialogWindow(Resources.EditCardView);
            }
        }

        /// <summary>
        /// 单击新名片弹出框，触发时间
        /// </summary>
        private void AddCardAction(object obj)
        {
            // Each click toggles the popup and clears CompleteCard.
            IsShowNewCardPopup = !IsShowNewCardPopup;
            //添加新名片后，将列表的值置空
            CompleteCard.Clear();
        }

        /// 导入名片图片
        /// <summary>
        /// 导入图片作为名片
        /// </summary>
        private void ImportCardAction(object obj)
        {
            if (CheckNetwork())
                return;
            IsShowNewCardPopup = false;
            try
            {
                // The filter pairs a localized label with png, jpg and bmp, and several files can
                // be selected.
                var openFileDialog = new Microsoft.Win32.OpenFileDialog()
                {
                    Filter = ResourceHelper.LoadLanFromKey("MainView_ImageFile") + "(*.png;*.jpg;*.bmp) |*.png;*.jpg;*.bmp",  //文件对话框的文件类型

                    Multiselect = true,  //允许多选
                };
                if (openFileDialog.ShowDialog() == true)
                {
                    //导入的名片清空
                    ListContentProgress.Clear();


                    CardImportNum = 0;


                    ListContentProgress = openFileDialog.FileNames.ToList<String>();

                    IsShowMainViewMasking = true;
                    IsSynchronizing = false;
                    WindowOprHelper.CreateDialogWindow(Resources.CardImportView);
                }
                else
                {
                    return;
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// 菜单栏点了查看、拍摄、编辑之后，将mask设置为不可见
        /// </summary>
        private void MainViewPopUpClosedAction(object obj)
        {
            // Masking stays on while ModifyAccountView is open and is removed otherwise.
            if (WindowOprHelper.IsExist(Resources.ModifyAccountView))
                IsShowMainViewMasking = true;
            else
                IsShowMainViewMasking = false;
        }

        /// 音视频会议
        /// <summary>
        /// 音视频会议
        /// </summary>
        private void VideoAction(object obj)
        {
            try
            {
                // The executable is expected at a fixed path under the Program Files folder; if
                // the file is missing, the install hint is shown instead.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\VIISAN\JalnobexTALK\JalnobexTalk.exe";
                if (File.Exists(path))
                {
                    //打开音视频组件
                    Process.Start(path);
                }
                else
                {
                    //未安装音视频组件
                    ToolTipText = ResourceHelper.LoadLanFromKey("MainView_InstallJalnobexTalk");
                    ToolTipVisibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // An exception whose message equals the localized "operation cancelled" text
                // returns silently. Any other exception is logged and shows the install hint.
                if (ex.Message == ResourceHelper.LoadLanFromKey("Common_OperationCancelled"))
                {
                    return;
                }
                else
                {
                    LogHelper.LogError("start viitalk fail:" + ex.Message);
                    //提示通过路径启动
                    ToolTipText = ResourceHelper.LoadLanFromKey("MainView_InstallJalnobexTalk");
                    ToolTipVisibility = Visibility.Visible;
                }
            }

        }

        /// 聊天
        /// <summary>
        /// 跳转到聊天界面
        /// </summary>
        private void ChatViewAction(object obj)
        {
            if (CheckNetwork())
                return;
            // Opening the message panel also turns masking on.
            MessageIsOpen = true;
            IsShowMainViewMasking = true;
        }

        /// <summary>
        /// 点击网页按钮登陆网页
        /// </summary>
        private void WebpageAction(object obj)
        {
            if (CheckNetwork())
            {
                return;
            }

            // Opens the server address plus "/login" with the system's default handler.
            System.Diagnostics.Process.Start(PathHelper.IxlaRixServerUrl + "/login");
        }

        /// <summary>
        /// 个人设置
        /// </summary>
        private void UserSetAction(object obj)
        {
            // Opens the settings panel and masks the main view.
            UserSettingIsOpen = true;
            IsShowMainViewMasking = true;
        }

        /// 分组，‘将名片加入到个人名片夹’
        /// <summary>
        /// 点击分组按钮
        /// </summary>
        private void GroupingAction(object obj)
        {
            if (CheckNetwork())
                return;
            // GroupingAction and SaveToAction set the same flags and open the same CardMoveView
            // dialog.
            IsCurrCardGrouping = false;
            IsShowMainViewMasking = true;
            WindowOprHelper.CreateDialogWindow(Resources.CardMoveView);
        }
        /// 保存到通讯録/移动到、、、‘将名片移动到个人名片夹’
        /// <summary>
        /// 点击保存到按钮
        /// </summary>
        private void SaveToAction(object obj)
        {
            if (CheckNetwork())
                return;
            IsCurrCardGrouping = false;
            IsShowMainViewMasking = true;
            WindowOprHelper.CreateDialogWindow(Resources.CardMoveView);
        }

        /// 导出名片
        /// <summary>
        /// 选中的名片导出到excel，不导出照片
        /// </summary>
        private void ExportAction(object obj)
        {
            // The export counts as successful only if DoExportCard returns a non-empty path to a
            // file that exists.
            var excelPath = DoExportCard();
            if (!string.IsNullOrEmpty(excelPath) && File.Exists(excelPath))
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("ToolTip_ExportPass");
                ToolTipVisibility = Visibility.Visible;
                LogHelper.LogInfo("Export picture pass");
            }
            else
            {
                LogHelper.LogError("Export picture failed");
            }
        }

        /// <summary>
        /// 打印选中名片的正面图片
        /// </summary>
        private void PrintAction(object obj)
        {
            // Only checked rows with a front picture are printed. If isDownloading returns true,
            // printing stops.
            List<string> ListPrintPics = DgCardSource.Where(t => t.IsCheck && !string.IsNullOrEmpty(t.FrontPic)).Select(t => t.FrontPic).ToList();
            if (isDownloading(ListPrintPics))
                return;

            FileInfo[] list = new FileInfo[ListPrintPics.Count];
            int index = 0;
            foreach (var item in ListPrintPics)
            {
                // The local path is the front-picture folder plus the last segment of FrontPic.
                // For example, ".../abc.jpg" maps to that folder plus "abc.jpg".
                string path = PathHelper.GetCardFrontPath() + Path.GetFileName(item);
                list[index] = new FileInfo(path);
                index++;
            }
            try
            {
                ShellHelpers helper = new ShellHelpers();
                // The files are passed to ShowContextMenu with the verb "print" and a default (0,
                // 0) point. Any exception is logged.
                System.Drawing.Point point = default(System.Drawing.Point);
                helper.ShowContextMenu(list.ToArray(), "print", new System.Drawing.Point(Convert.ToInt32(point.X), Convert.ToInt32(point.Y)));
                LogHelper.LogInfo(PathHelper.GetPhoneOrEmail() + " print " + ListPrintPics.Count.ToString() + " picture pass");
            }
            catch (Exception ex)
            {
                LogHelper.LogError(PathHelper.GetPhoneOrEmail() + " print fail:" + ex.Message);
            }
        }

        /// <summary>
        /// 删除名片
        /// </summary>
        private void DeleteAction(object obj)
        {
            // NoticeMode 1 is used for the recent and shared lists, and 0 for all others.
            if (IsCheckedLastViewed || IsCheckedMyShared || IsCheckedOtherShared)
                ViewModelLocator.GetInstance().MNoticeVM.NoticeMode = 1;
            else
                ViewModelLocator.GetInstance().MNoticeVM.NoticeMode = 0;
            WindowOprHelper.CreateDialogWindow(Resources.MNoticeView);
            // IsDelete is read right after CreateDialogWindow returns, and DoDelete runs only when
            // it is not false.
            if (ViewModelLocator.GetInstance().MNoticeVM.IsDelete == false)
                return;
            DoDelete();
        }
        /// <summary>
        /// 删除最近浏览、
        /// </summary>
        private void DelRecordAction(object obj)
        {
            // Deleting a recent-view record follows the same confirm-then-DoDelete path.
            DeleteAction(obj);
        }
        /// <summary>
        /// 删除名片（列表的数据可能有一定的区别需要区分处理）,接受名片只是需要得到资料不需要进入回收站
        /// </summary>
        private void DelCardAction(object obj)
        {
            // This path always uses NoticeMode 1, whichever list is shown.
            ViewModelLocator.GetInstance().MNoticeVM.NoticeMode = 1;
            WindowOprHelper.CreateDialogWindow(Resources.MNoticeView);
            if (ViewModelLocator.GetInstance().MNoticeVM.IsDelete == false)
                return;
            DoDelete();
        }

        /// 发送名片图片给其他视讯卡友
        /// <summary>
        /// 发送名片
        /// </summary>
        private void SendPicAction(object obj)
        {
            // Each checked card's front and back files must open with FileMode.Open. The first
            // file that is missing or cannot be opened shows the downloading message and cancels
            // the whole send.
            List<CardDataGridModel> checkedCards = DgCardSource.Where(t => t.IsCheck).ToList();

            foreach (var item in checkedCards)
            {
                if (!string.IsNullOrEmpty(item.FrontPic))
                {
                    string frontpath = PathHelper.GetCardFrontPath() + Path.GetFileName(item.FrontPic);
                    try
                    {
                        FileStream user = File.Open(frontpath, FileMode.Open);
                        user.Close();
                    }
                    catch
                    {
                        ToolTipText = ResourceHelper.LoadLanFromKey("Common_PictureDownloading");
                        ToolTipVisibility = Visibility.Visible;
                        return;
                    }


                }
                if (!string.IsNullOrEmpty(item.BackPic))
                {
                    string backpath = PathHelper.GetCardBackPath() + Path.GetFileName(item.BackPic);
                    try
                    {
                        FileStream user = File.Open(backpath, FileMode.Open);
                        user.Close();
                    }
                    catch
                    {
                        ToolTipText = ResourceHelper.LoadLanFromKey("Common_PictureDownloading");
                        ToolTipVisibility = Visibility.Visible;
                        return;
                    }

                }


            }

            // The send dialog is opened in list mode, not single-card view.
            ViewModelLocator.GetInstance().LookCardVM.IsLookCard = false;
            IsShowMainViewMasking = true;
            WindowOprHelper.CreateDialogWindow(Resources.SendCardView);
        }

        /// 分享名片
        private void SharedCardAction(object obj)
        {
            // Opens the share dialog with sharing reset, unless CheckNetwork returns true.
            if (CheckNetwork())
                return;
            IsCurrCardSharing = false;
            IsShowMainViewMasking = true;
            WindowOprHelper.CreateDialogWindow(Resources.ShareCardView);
        }

        /// <summary>
        /// 批量分组操作
        /// </summary>
        private void GroupSynAction(object obj)
        {
            // Opens the batch grouping dialog, unless CheckNetwork returns true.
            if (CheckNetwork())
                return;
            IsShowMainViewMasking = true;
            WindowOprHelper.CreateDialogWindow(Resources.GroupingCardView);
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        private void CancelAction(object obj)
        {

        }
        /// <summary>
        /// 还原操作
        /// </summary>
        private void RestoreAction(object obj)
        {
            if (CheckNetwork())
                return;
            // The checked IDs are joined with commas; for example, IDs 12 and 15 give "12,15".
            // With no checked rows, an empty string is passed.
            List<CardDataGridModel> list = DgCardSource.Where(t => t.IsCheck).ToList();
            string recoveryId = string.Join(",", list.Select(t => t.ID).ToArray());
            // The grid is cleared before the restore; RecoverCard is expected to reload it.
            DgCardSource.Clear();
            // The buttons stay disabled until the list is refilled.
            ControlBtnIsEnabled = false;
            RecoverCard(PathHelper.GetPhoneOrEmail(), recoveryId);
        }

        /// <summary>
        /// 赠送名片
        /// </summary>
        private void SendCardAction(object obj)
        {
            // Gifting a card runs the same file checks and dialog as SendPicAction.
            SendPicAction(obj);

        }

        /// <summary>
        /// 展示缩略图视图
        /// </summary>
        private void ShowCardThumbAction(object obj)
        {
            // Opens the card view with both flags false.
            StartOpenCardView(false, false);
        }

    }
}
