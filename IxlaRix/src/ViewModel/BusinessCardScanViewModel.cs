/*
 * Drives the card shooting window. On load it resets the batch, lists cameras through the capture
 * service and opens the first one, and each render event of that camera becomes Preview. Each shot
 * is saved as a time-named jpg in the image folder and added to Pictures, or in front-and-back
 * mode alternately to FrontPictures and BackPictures, then handed to the main view model's
 * BusinessCardOcr. After each shot ShootIsEnabled is cleared, and within this class only
 * WinLoadedAction sets it back. On closing it unhooks auto capture, stops and closes the camera,
 * and asks the main view model to attach backs and refresh.
 */
using CmCaptureService.Enum;
using CmCaptureService.Model;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using MToolkit.Log;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// 拍摄名片：选择摄像头、单张/多张/正反面模式、自动拍摄，拍到的图片交给主界面识别并新建名片
    /// </summary>
    public class BusinessCardScanViewModel : BaseViewModel
    {
        #region 属性
        private ObservableCollection<CardProcessModel> pictures = new ObservableCollection<CardProcessModel>();
        private ObservableCollection<CardProcessModel> frontPictures = new ObservableCollection<CardProcessModel>();
        private ObservableCollection<CardProcessModel> backPictures = new ObservableCollection<CardProcessModel>();
        /// <summary>
        /// Positions in this list are the indices passed to every capture call; Devices exposes
        /// only their names.
        /// </summary>
        private List<CameraDeviceModel> devices = new List<CameraDeviceModel>();
        /// <summary>
        /// A value of -1 means no camera is chosen; the commands that need a camera return early on
        /// a negative value.
        /// </summary>
        private int deviceIndex = -1;
        private BitmapSource preview;
        /// <summary>
        /// Single mode is the starting choice, and shooting is enabled until the first shot.
        /// </summary>
        private bool isHavePicture, isAllowAttachScan, isCheckSingleScan = true, isCheckMultiScan, isCheckFrontBackScan, isAutoScan, shootIsEnabled = true;
        /// <summary>
        /// The counters are strings for direct display; after each add, the matching one is
        /// rewritten from that collection's Count.
        /// </summary>
        private string imgCurrCount = "0", imgFrontCurrCount = "0", imgBackCurrCount = "0", shootBtnContent, businessCardNote1, businessCardNote2, toolTipText;
        private Visibility toolTipVisibility = Visibility.Collapsed;

        /// <summary>单张、多张模式拍到的图片</summary>
        public ObservableCollection<CardProcessModel> Pictures { get { return pictures; } set { pictures = value; RaisePropertyChanged("Pictures"); } }
        /// <summary>正反面模式的正面，与反面按位置成对</summary>
        public ObservableCollection<CardProcessModel> FrontPictures { get { return frontPictures; } set { frontPictures = value; RaisePropertyChanged("FrontPictures"); } }
        /// <summary>正反面模式的反面</summary>
        public ObservableCollection<CardProcessModel> BackPictures { get { return backPictures; } set { backPictures = value; RaisePropertyChanged("BackPictures"); } }
        /// <summary>已有正面的反面图片：识别后修改那张名片，不新建</summary>
        public List<string> WithoutNewCardList { get; } = new List<string>();
        /// <summary>本次拍摄的名片图片</summary>
        public ObservableCollection<CardProcessModel> Cards => Pictures;
        /// <summary>图片来自拍摄（而不是编辑界面）</summary>
        public bool IsCardScan { get; set; } = true;
        /// <summary>正在识别的最后一张图片</summary>
        public string PassPath { get; set; } = string.Empty;

        /// <summary>
        /// Built afresh on each read and has no setter, so WinLoadedAction raises its change by
        /// name after replacing devices.
        /// </summary>
        public List<string> Devices => devices.Select(d => d.DeviceName).ToList();
        /// <summary>
        /// Every assignment, even of the same value, calls OpenCamera, which ignores an index
        /// outside the device list.
        /// </summary>
        public int DeviceIndex { get { return deviceIndex; } set { deviceIndex = value; RaisePropertyChanged("DeviceIndex"); OpenCamera(); } }
        public BitmapSource Preview { get { return preview; } set { preview = value; RaisePropertyChanged("Preview"); } }
        public bool IsHavePicture { get { return isHavePicture; } set { isHavePicture = value; RaisePropertyChanged("IsHavePicture"); } }
        public bool IsAllowAttachScan { get { return isAllowAttachScan; } set { isAllowAttachScan = value; RaisePropertyChanged("IsAllowAttachScan"); } }
        public bool IsCheckSingleScan { get { return isCheckSingleScan; } set { isCheckSingleScan = value; RaisePropertyChanged("IsCheckSingleScan"); } }
        public bool IsCheckMultiScan { get { return isCheckMultiScan; } set { isCheckMultiScan = value; RaisePropertyChanged("IsCheckMultiScan"); } }
        public bool IsCheckFrontBackScan { get { return isCheckFrontBackScan; } set { isCheckFrontBackScan = value; RaisePropertyChanged("IsCheckFrontBackScan"); } }
        public bool IsAutoScan { get { return isAutoScan; } set { isAutoScan = value; RaisePropertyChanged("IsAutoScan"); } }
        public bool ShootIsEnabled { get { return shootIsEnabled; } set { shootIsEnabled = value; RaisePropertyChanged("ShootIsEnabled"); } }
        public string ImgCurrCount { get { return imgCurrCount; } set { imgCurrCount = value; RaisePropertyChanged("ImgCurrCount"); } }
        public string ImgFrontCurrCount { get { return imgFrontCurrCount; } set { imgFrontCurrCount = value; RaisePropertyChanged("ImgFrontCurrCount"); } }
        public string ImgBackCurrCount { get { return imgBackCurrCount; } set { imgBackCurrCount = value; RaisePropertyChanged("ImgBackCurrCount"); } }
        /// <summary>
        /// Shows the scan text on load and the recognising text after a manual shot; auto mode
        /// leaves it unchanged.
        /// </summary>
        public string ShootBtnContent { get { return shootBtnContent; } set { shootBtnContent = value; RaisePropertyChanged("ShootBtnContent"); } }
        /// <summary>名片备注，新建名片时写入</summary>
        public string BusinessCardNote1 { get { return businessCardNote1; } set { businessCardNote1 = value; RaisePropertyChanged("BusinessCardNote1"); } }
        public string BusinessCardNote2 { get { return businessCardNote2; } set { businessCardNote2 = value; RaisePropertyChanged("BusinessCardNote2"); } }
        public string ToolTipText { get { return toolTipText; } set { toolTipText = value; RaisePropertyChanged("ToolTipText"); } }
        public Visibility ToolTipVisibility { get { return toolTipVisibility; } set { toolTipVisibility = value; RaisePropertyChanged("ToolTipVisibility"); } }

        /// <summary>
        /// Each command is created in InitializedCommand and wraps the handler of the same name.
        /// </summary>
        public DelegateCommand<object> WinLoadedCommand { get; set; }
        public DelegateCommand<object> WinClosingCommand { get; set; }
        public DelegateCommand<object> GoBackCommand { get; set; }
        public DelegateCommand<object> ShootCommand { get; set; }
        public DelegateCommand<object> AutoScanCommand { get; set; }
        public DelegateCommand<object> ScanModeCommand { get; set; }
        #endregion

        #region 事件处理
        /// <summary>
        /// 列出摄像头并打开第一台
        /// </summary>
        private void WinLoadedAction(object obj)
        {
            // Every load starts an empty batch: the collections, counters and flags from an
            // earlier session are cleared first.
            IsCardScan = true;
            Pictures.Clear();
            FrontPictures.Clear();
            BackPictures.Clear();
            WithoutNewCardList.Clear();
            ImgCurrCount = ImgFrontCurrCount = ImgBackCurrCount = "0";
            IsHavePicture = false;
            IsAllowAttachScan = false;
            ShootIsEnabled = true;
            ShootBtnContent = ResourceHelper.LoadLanFromKey("BusinessCardScanView_Scan");
            ToolTipVisibility = Visibility.Collapsed;
            // The main view model's CompleteCard list is also emptied at the start of each
            // session.
            ViewModelLocator.GetInstance().MainVM.CompleteCard.Clear();
            // A null device list is treated as no cameras at all.
            devices = ServiceHelper.Instance().Capture.GetDeviceList() ?? new List<CameraDeviceModel>();
            RaisePropertyChanged("Devices");
            // Paired with the removal in WinClosingAction, so handlers do not pile up when the
            // window is opened again.
            ServiceHelper.Instance().Capture.OnAutoCapture += Capture_OnAutoCapture;
            if (devices.Count > 0)
            {
                // Set through the property and not the field, so the first camera is opened at
                // once; with two cameras, index 0 is opened.
                DeviceIndex = 0;
            }
            else
            {
                ShowTip(ResourceHelper.LoadLanFromKey("BusinessCardScanView_NoCamera"));
            }
        }

        /// <summary>
        /// 关闭摄像头，刷新主界面列表
        /// </summary>
        private void WinClosingAction(object obj)
        {
            var capture = ServiceHelper.Instance().Capture;
            // Unhooked first, so no auto trigger can start a shot while the camera is being shut
            // down.
            capture.OnAutoCapture -= Capture_OnAutoCapture;
            if (DeviceIndex >= 0)
            {
                // Auto capture is stopped before the camera it runs on is closed.
                if (IsAutoScan) capture.StopAutoCapture(DeviceIndex);
                capture.CloseCamera(DeviceIndex, true);
            }
            // WinLoadedAction does not reset this flag, so clearing it here keeps auto mode from
            // carrying into the next session.
            IsAutoScan = false;
            var main = ViewModelLocator.GetInstance().MainVM;
            main.IsCardScan = false;
            main.IsShowMainViewMasking = false;
            // The batch ends here: in front-and-back mode the backs go to the cards made for their fronts.
            main.CardAddBackFile();
            // Runs after CardAddBackFile, so the refresh sees the backs already attached.
            main.CardShootUpdate();
            WindowOprHelper.RemoveWindowInstance(Resources.BusinessCardScanView);
        }

        private void GoBackAction(object obj)
        {
            // Camera shutdown and the main view refresh are in WinClosingAction, not here.
            WindowOprHelper.CloseWindow(Resources.BusinessCardScanView);
        }

        private void OpenCamera()
        {
            // Checks both ends of the range, so the -1 default or an index past the list does
            // nothing.
            if (deviceIndex < 0 || deviceIndex >= devices.Count) return;
            var device = devices[deviceIndex];
            // Removing before adding leaves exactly one handler on the device when the same camera
            // is opened again.
            device.OnRenderEvent -= Device_OnRenderEvent;
            device.OnRenderEvent += Device_OnRenderEvent;
            // The service takes height before width; if opening fails, a tip is shown and no crop
            // mode is applied.
            if (!ServiceHelper.Instance().Capture.OpenCamera(deviceIndex, device.DeviceHeight, device.DeviceWidth))
            {
                ShowTip(ResourceHelper.LoadLanFromKey("BusinessCardScanView_OpenFail"));
                return;
            }
            // Applies the current mode's cropping to the camera that was just opened.
            ScanModeAction(null);
        }

        private void Device_OnRenderEvent(object sender, EventArgs e)
        {
            // Args of any other type set Preview to null.
            Preview = (e as OnRenderEventArgs)?.Image;
        }

        /// <summary>
        /// 切换单张、多张、正反面模式：多张时摄像头按多张分割
        /// </summary>
        private void ScanModeAction(object obj)
        {
            if (DeviceIndex < 0) return;
            // Only multi mode uses Multiple cropping; single and front-and-back modes both use
            // Single.
            ServiceHelper.Instance().Capture.SwitchCrop(DeviceIndex, IsCheckMultiScan ? CropFormatEnum.Multiple : CropFormatEnum.Single);
        }

        /// <summary>
        /// 自动拍摄开关：摄像头检测到名片放稳时触发 OnAutoCapture
        /// </summary>
        private void AutoScanAction(object obj)
        {
            if (DeviceIndex < 0) return;
            // Reads IsAutoScan as the new state, so the toggle must already have updated it when
            // the command runs.
            if (IsAutoScan) ServiceHelper.Instance().Capture.AutoCapture(DeviceIndex);
            else ServiceHelper.Instance().Capture.StopAutoCapture(DeviceIndex);
        }

        private void Capture_OnAutoCapture(object sender, EventArgs e)
        {
            // Invoke runs the shot on the UI dispatcher, where collections bound to the view may
            // be changed, and it blocks the calling thread until the shot ends.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Ignored while ShootIsEnabled is false, so an auto trigger during recognition
                // starts no second shot.
                if (ShootIsEnabled) ShootAction(null);
            });
        }

        /// <summary>
        /// 拍一张：存到拍摄目录，放入列表，交给主界面识别（识别后新建名片或补上反面）
        /// </summary>
        private void ShootAction(object obj)
        {
            if (DeviceIndex < 0)
            {
                ShowTip(ResourceHelper.LoadLanFromKey("BusinessCardScanView_NoCamera"));
                return;
            }
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(PathHelper.GetImgPath());
            // The file name is the local time down to milliseconds plus .jpg.
            string path = Path.Combine(PathHelper.GetImgPath(), DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg");
            // Both the service result and the file on disk must confirm the shot; otherwise
            // nothing is listed or sent to OCR.
            if (!ServiceHelper.Instance().Capture.Shoot(DeviceIndex, path) || !File.Exists(path))
            {
                ShowTip(ResourceHelper.LoadLanFromKey("BusinessCardScanView_ShootFail"));
                return;
            }
            ServiceHelper.Instance().Audio.AudioDisplay();
            if (IsCheckFrontBackScan)
            {
                // Fronts and backs alternate: a back pairs with the front at the same position.
                if (FrontPictures.Count > BackPictures.Count)
                {
                    // Example: with one front and no back, this shot becomes back 1, paired with
                    // front 1.
                    BackPictures.Add(new CardProcessModel { Path = path, Index = (BackPictures.Count + 1).ToString(), IsProcessing = 1 });
                    WithoutNewCardList.Add(path);
                    ImgBackCurrCount = BackPictures.Count.ToString();
                }
                else
                {
                    // Equal counts, such as 0 and 0 or 2 and 2, start a new card with a front.
                    FrontPictures.Add(new CardProcessModel { Path = path, Index = (FrontPictures.Count + 1).ToString(), IsProcessing = 1 });
                    ImgFrontCurrCount = FrontPictures.Count.ToString();
                }
            }
            else
            {
                // Index is 1-based, so the first shot gets "1".
                Pictures.Add(new CardProcessModel { Path = path, Index = (Pictures.Count + 1).ToString(), IsProcessing = 1 });
                ImgCurrCount = Pictures.Count.ToString();
            }
            IsHavePicture = true;
            IsAllowAttachScan = true;
            // Overwritten by each shot, so it always holds the latest path.
            PassPath = path;
            // Blocks manual and auto shots alike until the flag is set again.
            ShootIsEnabled = false;
            if (!IsAutoScan) ShootBtnContent = ResourceHelper.LoadLanFromKey("BusinessCardScanView_Recognising");
            var main = ViewModelLocator.GetInstance().MainVM;
            // These flags are set before the OCR call, so the main view model treats the request
            // as a shot and not as an import or a re-identification from the edit window.
            main.IsCardScan = true;
            main.IsCardImport = false;
            ViewModelLocator.GetInstance().EditCardVM.IsReIdentification = false;
            main.BusinessCardOcr(path);
            LogHelper.LogInfo("shoot card pass: " + path);
        }

        /// <summary>
        /// The tip stays visible until the next load collapses it.
        /// </summary>
        private void ShowTip(string text)
        {
            ToolTipText = text;
            ToolTipVisibility = Visibility.Visible;
        }
        #endregion

        #region 方法
        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            WinClosingCommand = new DelegateCommand<object>(WinClosingAction);
            GoBackCommand = new DelegateCommand<object>(GoBackAction);
            ShootCommand = new DelegateCommand<object>(ShootAction);
            AutoScanCommand = new DelegateCommand<object>(AutoScanAction);
            ScanModeCommand = new DelegateCommand<object>(ScanModeAction);
        }

        /// <summary>
        /// No language handling, so texts already loaded are not refreshed when the language
        /// changes.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
        }
        #endregion
    }
}
