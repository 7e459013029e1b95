/*
 * Shows a card's pictures one at a time in the card viewer window: either the front and back of
 * the card, or its attachment pictures. On load it takes the card currently selected in the main
 * view model. It builds the list of picture files that exist on disk, then sets the initial
 * picture and the visibility of the previous/next buttons, and records a recent view on the server
 * in the background. The copy, export, print and send commands act on the card's front/back files
 * rather than on the picture being shown. Closing clears the main view's masking.
 */
using MToolKit.Helper;
using MToolkit.Log;
using MToolKit.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Windows;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using MToolkit.Controls.EmailManager;
using MToolKit.Helper.ShellHelper;
using System.Linq;
using System.Threading.Tasks;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// LookCardViewModel
    /// </summary>
    public class LookCardViewModel : BaseViewModel
    {
        /// <summary>
        /// Full local paths of the pictures that exist, in display order (front before back, or
        /// attachments in array order); refilled on every load.
        /// </summary>
        private List<string> imagePaths = new List<string>();
        /// <summary>
        /// Zero-based position in imagePaths of the picture being shown; CurrImgIndex exposes the
        /// same position one-based.
        /// </summary>
        private int currentImageIndex = 0;

        #region Private Property
        /// <summary>
        /// Card taken from MainVM.DataGridItem on load; when null, no pictures are loaded and the
        /// navigation commands act as go-back.
        /// </summary>
        private CardDataGridModel Item;
        /// <summary>
        /// Local front/back paths, built only in card mode; in attachment mode they stay empty, so
        /// copy, export and print return without doing anything.
        /// </summary>
        private string frontPath;
        private string backPath;
        private string attachPath;
        /// <summary>
        /// Set when the send dialog is opened from this view; together with LookCardFile it is left
        /// for whatever reads them once SendCardView is open.
        /// </summary>
        public bool IsLookCard = false;
        #endregion

        #region Public Property

        /// <summary>
        /// Read by LoadPageStatus during load, so it must be set before the window loads; true
        /// starts on the back picture.
        /// </summary>
        public bool IsBack { get; set; }
        /// <summary>
        /// Read by LoadCardPicList during load; true lists the card's attachment pictures instead
        /// of its front and back.
        /// </summary>
        public bool IsAttach { get; set; }
        /// <summary>
        /// GoBackCommand
        /// </summary>
        public DelegateCommand<object> GoBackCommand { get; set; }

        public DelegateCommand<object> WinLoadedCommand { get; set; }

        public DelegateCommand<object> WindowMoveCommand { get; set; }

        public DelegateCommand<object> GoLeftPicCommand { get; set; }

        public DelegateCommand<object> GoRightPicCommand { get; set; }

        public DelegateCommand<object> CopyPicCommand { get; set; }

        public DelegateCommand<object> ExportPicCommand { get; set; }

        public DelegateCommand<object> SendPicCommand { get; set; }

        public DelegateCommand<object> PrintPicCommand { get; set; }

        public DelegateCommand<object> WindowMaxCommand { get; set; }

        public DelegateCommand<object> WinClosingCommand { get; set; }

        private string imageSource;
        /// <summary>
        /// Files handed to the send dialog; SendPicAction appends the front and back paths to
        /// whatever it already holds.
        /// </summary>
        public List<string> LookCardFile = new List<string>();
        /// <summary>
        /// Path of the picture currently displayed; empty while nothing is shown.
        /// </summary>
        public string ImagePath
        {
            get { return imageSource; }
            set { imageSource = value; RaisePropertyChanged("ImagePath"); }
        }

        private CardDataGridModel cardInfo;
        public CardDataGridModel CardInfo
        {
            get { return cardInfo; }
            set { cardInfo = value; RaisePropertyChanged("CardInfo"); }
        }

        private string tipText;
        public string TipText
        {
            get { return tipText; }
            set { tipText = value; RaisePropertyChanged("TipText"); }
        }

        private int currImgIndex;
        /// <summary>
        /// One-based number of the shown picture, for display next to CurrImgCount.
        /// </summary>
        public int CurrImgIndex
        {
            get { return currImgIndex; }
            set { currImgIndex = value; RaisePropertyChanged("CurrImgIndex"); }
        }

        private int currImgCount;
        /// <summary>
        /// Number of existing picture files found on load; 0 when none exist.
        /// </summary>
        public int CurrImgCount
        {
            get { return currImgCount; }
            set { currImgCount = value; RaisePropertyChanged("CurrImgCount"); }
        }

        private Visibility tipVisibility;
        public Visibility TipVisibility
        {
            get { return tipVisibility; }
            set { tipVisibility = value; RaisePropertyChanged("TipVisibility"); }
        }

        private Visibility prevVisibility;
        public Visibility PrevVisibility
        {
            get { return prevVisibility; }
            set { prevVisibility = value; RaisePropertyChanged("PrevVisibility"); }
        }

        private Visibility nextVisibility;
        public Visibility NextVisibility
        {
            get { return nextVisibility; }
            set { nextVisibility = value; RaisePropertyChanged("NextVisibility"); }
        }
        #endregion

        /// <summary>
        /// LookCardViewModel
        /// </summary>
        public LookCardViewModel() { }

        #region Private Method
        /// <summary>
        /// GoBackAction
        /// </summary>
        /// <param name="obj">obj</param>
        private void GoBackAction(object obj)
        {
            // Closes the viewer only if it is open, then lifts the main view's mask and has the
            // main view refresh after viewing.
            if (WindowOprHelper.IsExist(Resources.LookCardView))
            {
                WindowOprHelper.CloseWindow(Resources.LookCardView);
            }
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            ViewModelLocator.GetInstance().MainVM.CardLookUpdate();
        }

        private void WindowMaxAction(object obj)
        {
            Window win = obj as Window;
            // Maximizes only when the window's width is exactly 440; any other width restores it
            // to normal size, so the command toggles between the two.
            if (win.Width == 440)
            {
                WindowOprHelper.MaxWindow(Resources.LookCardView);
            }
            else
            {
                WindowOprHelper.NormalWindow(Resources.LookCardView);
            }
        }

        private void WinLoadedAction(object obj)
        {
            TipVisibility = System.Windows.Visibility.Collapsed;
            imagePaths.Clear();
            // Reset first because the same view model is reused on every load; otherwise pictures
            // from the previous card would stay in the list.
            frontPath = backPath = string.Empty;
            currentImageIndex = 0;
            ImagePath = "";
            // Leaving here when no card is selected keeps the view empty, and the navigation
            // commands then close the window instead.
            Item = ViewModelLocator.GetInstance().MainVM.DataGridItem;
            if (Item == null) return;            
            // Must run before LoadPageStatus, which picks the starting picture from the imagePaths
            // this fills.
            LoadCardPicList();
            LoadPageStatus();
            // The folder ID depends on which folder is selected in the main view; an empty ID
            // skips the recent-view call.
            RecentViewAdd(PathHelper.GetPhoneOrEmail(), Item.CardID, GetCurrFolderId());            
        }

        private void WindowMoveAction(object obj)
        {
            WindowOprHelper.MoveWindow(Resources.LookCardView);
        }

        private void GoLeftPicAction(object obj)
        {
            if (Item != null)
            {
                // Decrements without a bounds check and relies on the Prev button being hidden at
                // index 0. Example: with two pictures at index 1, going left gives index 0, Prev
                // hidden, Next visible, CurrImgIndex 1.
                currentImageIndex--;
                ImagePath = imagePaths[currentImageIndex];
                if (currentImageIndex == 0)
                {
                    PrevVisibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    PrevVisibility = System.Windows.Visibility.Visible;
                }
                NextVisibility = System.Windows.Visibility.Visible;
                // Converted to one-based for display.
                CurrImgIndex = currentImageIndex + 1;
            }
            else
            {
                // With no card loaded there is nothing to page through, so the command closes the
                // viewer instead.
                GoBackAction(obj);
            }
        }

        private void GoRightPicAction(object obj)
        {
            if (Item != null)
            {
                // Relies on the Next button being hidden on the last picture. Example: with two
                // pictures at index 0, going right gives index 1, Next hidden, Prev visible,
                // CurrImgIndex 2.
                currentImageIndex++;
                ImagePath = imagePaths[currentImageIndex];
                if (currentImageIndex == imagePaths.Count - 1)
                {
                    NextVisibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    NextVisibility = System.Windows.Visibility.Visible;
                }
                PrevVisibility = System.Windows.Visibility.Visible;
                CurrImgIndex = currentImageIndex + 1;
            }
            else
            {
                GoBackAction(obj);
            }
        }

        private void CopyPicAction(object obj)
        {
            // Copies the front picture file, not necessarily the picture on screen; the bitmap is
            // disposed as soon as it is on the clipboard.
            if (string.IsNullOrEmpty(frontPath)) return;
            try
            {
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(frontPath))
                    System.Windows.Forms.Clipboard.SetImage(bitmap);
                TipText = ResourceHelper.LoadLanFromKey("LookCardView_CopyPicSucc");
                TipVisibility = System.Windows.Visibility.Visible;
                LogHelper.LogInfo("Copy Pic To Clipboard:" + Item.CardID);
            }
            catch (Exception ex)
            {
                // Failures are only logged, and no tip is shown.
                LogHelper.LogInfo("Copy Pic To Clipboard fail:" + ex.Message);
            }
        }

        private void ExportPicAction(object obj)
        {
            try
            {
                if (string.IsNullOrEmpty(frontPath)) return;
                // The export itself is done by the main view model, which returns the written
                // file's path; success counts only when that file exists.
                string exportPath = ViewModelLocator.GetInstance().MainVM.DoExportCard();
                if (string.IsNullOrEmpty(exportPath) == false && System.IO.File.Exists(exportPath))
                {
                    TipText = ResourceHelper.LoadLanFromKey("ToolTip_ExportPass");
                    TipVisibility = System.Windows.Visibility.Visible;
                    LogHelper.LogInfo("Export picture pass");
                }
                else
                {
                    LogHelper.LogError("Export picture failed");
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError("Export picture error:" + ex.Message);
            }
        }

        private void SendPicAction(object obj)
        {
            ICollection<string> emailNameCollection = EmailHelper.GetEmailNameCollection();
            // Only non-empty paths are added; sending is skipped if the list is still empty.
            if (!string.IsNullOrEmpty(this.frontPath))
            {
                this.LookCardFile.Add(this.frontPath);
            }
            if (!string.IsNullOrEmpty(this.backPath))
            {
                this.LookCardFile.Add(this.backPath);
            }
            if (this.LookCardFile.Count == 0)
            {
                return;
            }
            // Set before the dialog is created so it is already in place when SendCardView opens.
            this.IsLookCard = true;
            WindowOprHelper.CreateDialogWindow(Resources.SendCardView);
        }

        private void PrintPicAction(object obj)
        {
            if (string.IsNullOrEmpty(frontPath)) return;
            // Opens the shell context-menu "print" verb for the front picture file only.
            System.IO.FileInfo[] printFile = new System.IO.FileInfo[] { new System.IO.FileInfo(frontPath) };
            ShellHelpers shellHelper = new ShellHelpers();
            // A default Point, so the menu is requested at (0,0); the Convert calls keep these
            // values unchanged.
            System.Drawing.Point p = new System.Drawing.Point();
            shellHelper.ShowContextMenu(printFile.ToArray(), "print",
               new System.Drawing.Point(Convert.ToInt32(p.X), Convert.ToInt32(p.Y)));
            LogHelper.LogInfo("Print picture pass:" + Item.CardID);
        }

        private void RecentViewAdd(string phoneNumber, string cardID, string folderId)
        {
            // No folder ID means no recent-view record is sent.
            if (string.IsNullOrEmpty(folderId)) return;

            // Runs the service call off the UI thread; a failed or null result is ignored, and
            // only success is logged, through the dispatcher.
            Task.Factory.StartNew(() =>
            {
                var rst = ServiceHelper.Instance().BusinessCard.AddRecentView<object>(phoneNumber, cardID, folderId);
                if (rst != null && rst.Result == Resources.True)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() => { LogHelper.LogInfo("Add RecentView Pass"); });
                }
            });
        }

        private void LoadCardPicList()
        {
            if (!this.IsAttach)
            {
                if (!string.IsNullOrEmpty(Item.FrontPic))
                {
                    // Only the file name of the stored picture is kept and joined to the local
                    // front folder by string concatenation, so that folder path must end with a
                    // separator.
                    frontPath = PathHelper.GetCardFrontPath() + Path.GetFileName(Item.FrontPic);
                }
                else
                {
                    frontPath = string.Empty;
                }
                if (!string.IsNullOrEmpty(Item.BackPic))
                {
                    backPath = PathHelper.GetCardBackPath() + Path.GetFileName(Item.BackPic);
                }
                else
                {
                    backPath = string.Empty;
                }
                this.Title = ResourceHelper.LoadLanFromKey("LookCardView_Title");
                // Only files present on disk are listed, front first, so imagePaths holds 0, 1 or
                // 2 entries and index 0 is the back when the front file is missing.
                if (File.Exists(frontPath))
                {
                    imagePaths.Add(frontPath);
                }
                if (File.Exists(backPath))
                {
                    imagePaths.Add(backPath);
                }
                this.CurrImgCount = imagePaths.Count;
                return;
            }
            this.Title = ResourceHelper.LoadLanFromKey("LookCardView_LookAttch");
            // Each attachment whose local file exists is added in array order; missing files are
            // skipped, so CurrImgCount can be lower than the array length.
            if (Item.AttachmentsPic != null && Item.AttachmentsPic.Length != 0)
            {
                foreach (string text in Item.AttachmentsPic)
                {
                    attachPath = PathHelper.GetCardAttachPath() + Path.GetFileName(text);
                    if (File.Exists(attachPath))
                    {
                        imagePaths.Add(attachPath);
                    }
                }
                this.CurrImgCount = imagePaths.Count;
                return;
            }
            // No attachments at all gives a count of 0 and an empty list.
            this.CurrImgCount = 0;
        }

        private void LoadPageStatus()
        {
            PrevVisibility = System.Windows.Visibility.Visible;
            NextVisibility = System.Windows.Visibility.Visible;
            if (IsBack)
            {
                // The back is index 1 only when both pictures exist; with one picture the index
                // stays 0, and with none nothing is shown. Prev shows only when a picture is left of it.
                if (imagePaths.Count == 2)
                {
                    ImagePath = imagePaths[1];
                    currentImageIndex = 1;
                }
                else if (imagePaths.Count > 0)
                {
                    ImagePath = imagePaths[currentImageIndex];
                }
                PrevVisibility = currentImageIndex > 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                NextVisibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                // Starting on the first picture: Prev is always hidden and Next shows only when
                // there are at least two. Example: one picture gives Prev and Next hidden and
                // CurrImgIndex 1; none leaves ImagePath empty.
                if (imagePaths.Count > 0)
                    ImagePath = imagePaths[currentImageIndex];
                PrevVisibility = System.Windows.Visibility.Hidden;
                if (imagePaths.Count <= 1)
                {
                    NextVisibility = System.Windows.Visibility.Hidden;
                }
            }
            // Set even when no picture exists, in which case it shows 1 while CurrImgCount is 0.
            CurrImgIndex = currentImageIndex + 1;
        }

        private string GetCurrFolderId()
        {
            // The checks run in this order and the first checked flag decides the ID; personal
            // folders use the main view's current folder, and last-viewed and my-shared use the
            // card's own GroupID.
            if (ViewModelLocator.GetInstance().MainVM.IsCheckedPersonalCardFolder)
            {
                return ViewModelLocator.GetInstance().MainVM.CurrFolderId;
            }
            else if (ViewModelLocator.GetInstance().MainVM.IsCheckedLastViewed)
            {
                return Item.GroupID;
            }
            else if (ViewModelLocator.GetInstance().MainVM.IsCheckedGroupCardFolder)
            {
                return "2";
            }
            else if (ViewModelLocator.GetInstance().MainVM.IsCheckedMyShared)
            {
                return Item.GroupID;
            }
            else if (ViewModelLocator.GetInstance().MainVM.IsCheckedOtherShared)
            {
                return "5";
            }
            // No matching flag gives an empty ID, which makes RecentViewAdd skip the server call.
            return "";
        }

        private void WinClosingAction(object obj)
        {
            // Unlike GoBackAction, this only removes the window's instance record and does not ask
            // the main view to refresh.
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            WindowOprHelper.RemoveWindowInstance(Resources.LookCardView);
        }
        #endregion

        #region Init
        /// <summary>
        /// InitializedAttribute
        /// </summary>
        protected override void InitializedAttribute()
        {

        }

        /// <summary>
        /// InitializedCommand
        /// </summary>
        protected override void InitializedCommand()
        {
            GoBackCommand = new DelegateCommand<object>(GoBackAction);
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            WindowMoveCommand = new DelegateCommand<object>(WindowMoveAction);
            GoLeftPicCommand = new DelegateCommand<object>(GoLeftPicAction);
            GoRightPicCommand = new DelegateCommand<object>(GoRightPicAction);
            CopyPicCommand = new DelegateCommand<object>(CopyPicAction);
            ExportPicCommand = new DelegateCommand<object>(ExportPicAction);
            SendPicCommand = new DelegateCommand<object>(SendPicAction);
            PrintPicCommand = new DelegateCommand<object>(PrintPicAction);
            WindowMaxCommand = new DelegateCommand<object>(WindowMaxAction);
            WinClosingCommand = new DelegateCommand<object>(WinClosingAction);
        }

        protected override void RegisterLanguageHandle()
        {

        }
        #endregion
    }
}
