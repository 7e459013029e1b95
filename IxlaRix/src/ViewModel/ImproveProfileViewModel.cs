/*
 * Collects a nickname, a password typed twice and an optional avatar image, checks them, and
 * registers the account on a worker thread. LoadedAction clears the text fields and restores the
 * placeholder icon each time the window loads. SetIconAction stores the chosen file path in
 * avatarPath and shows a decoded preview through Icon. RegistAction runs the input checks and,
 * once they all pass, reads the phone number and token from RegisterVM and hands them to Register.
 * On success Register swaps windows on the UI thread; on failure it logs and shows a notice, and
 * this window stays open.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using MToolkit.Log;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Service;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// Last registration step: collects the avatar, nickname and password, then registers with the
    /// phone number and token held by RegisterVM.
    /// </summary>
    public class ImproveProfileViewModel : BaseViewModel
    {
        /// <summary>
        /// Stays null until an image is picked, and is passed to MobileRegist as it stands, so
        /// registration can go ahead without an avatar.
        /// </summary>
        private string avatarPath = null;

        /// <summary>
        /// Starts as the placeholder image resource; the as cast leaves it null if that resource is
        /// not a BitmapImage.
        /// </summary>
        private ImageSource icon =
            Application.Current.FindResource("SetIconPic") as BitmapImage;

        private string nickName;
        private string pwdText;
        private string pwdAgainText;
        public DelegateCommand<object> LoadedCommand { get; set; }
        public DelegateCommand<object> GoBackCommand { get; set; }
        public DelegateCommand<object> SetIconCommand { get; set; }
        public DelegateCommand<object> RegistCommand { get; set; }
        public DelegateCommand<object> WindowMoveCommand { get; set; }

        public string NickName
        {
            set
            {
                nickName = value;
                RaisePropertyChanged("NickName");
            }
            get { return nickName; }
        }

        public string PwdText
        {
            set
            {
                pwdText = value;
                RaisePropertyChanged("PwdText");
            }
            get { return pwdText; }
        }

        public string PwdAgainText
        {
            set
            {
                pwdAgainText = value;
                RaisePropertyChanged("PwdAgainText");
            }
            get { return pwdAgainText; }
        }

        public ImageSource Icon
        {
            set
            {
                icon = value;
                RaisePropertyChanged("Icon");
            }
            get { return icon; }
        }

        /// <summary>
        /// Runs on every load, so a window shown again starts with empty fields and the placeholder
        /// icon.
        /// </summary>
        private void LoadedAction(object obj)
        {
            Icon = Application.Current.FindResource("SetIconPic") as BitmapSource;
            NickName = "";
            PwdText = "";
            PwdAgainText = "";
        }

        /// <summary>
        /// Goes back to the phone-number step; RegisterVM still holds the phone number and token
        /// that Register later reads.
        /// </summary>
        private void GoBackAction(object obj)
        {
            WindowOprHelper.CloseWindow("ImproveProfileView");
            WindowOprHelper.ShowWindow("RegisterView");
        }

        private void SetIconAction(object obj)
        {
            Microsoft.Win32.OpenFileDialog dlg = new OpenFileDialog();
            // The two extensions are separate filter entries, so the dialog lists one type at a
            // time.
            dlg.Filter = @"(*.png)|*.png|(*.jpg)|*.jpg";
            // ShowDialog returns a nullable bool; .Value takes true only when the user confirms.
            if (dlg.ShowDialog().Value)
            {
                string path = dlg.FileName;
                // The path, not the decoded bitmap, is what gets uploaded; the bitmap is only the
                // on-screen preview.
                avatarPath = path;
                BitmapImage bitmap = new BitmapImage();
                // The file is read into memory, and OnLoad decodes it before the stream is
                // disposed, so the image file is not held open. Freeze lets the image be used on
                // another thread.
                byte[] data = File.ReadAllBytes(path);
                using (MemoryStream ms = new MemoryStream(data))
                {
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = ms;
                    bitmap.EndInit();
                    bitmap.Freeze();
                }

                Icon = bitmap;
            }
        }

        private void RegistAction(object obj)
        {
            // Checks run in order, and only the first failure shows its notice. The nickname is
            // checked through the field, which holds the same value as NickName.
            if (string.IsNullOrEmpty(nickName))
            {
                MControls.Themes.Styles.NoticeView noticeView =
                    new MControls.Themes.Styles.NoticeView(
                        ResourceHelper.LoadLanFromKey("ImproveProfileView_NameNullTip"));
                noticeView.ShowDialog();
            }
            else if (String.IsNullOrEmpty(PwdText) || String.IsNullOrEmpty(PwdAgainText))
            {
                MControls.Themes.Styles.NoticeView noticeView =
                    new MControls.Themes.Styles.NoticeView(ResourceHelper.LoadLanFromKey("ImproveProfileView_PasswordTip"));
                noticeView.ShowDialog();
            }
            else if (!(PwdText.Length >= 6 && PwdText.Length <= 20 &&
                       PwdAgainText.Length >= 6) || PwdAgainText.Length > 20)
            {
                MControls.Themes.Styles.NoticeView noticeView =
                    new MControls.Themes.Styles.NoticeView(
                        ResourceHelper.LoadLanFromKey("ImproveProfileView_PwdLengthErr"));
                noticeView.ShowDialog();
            }
            else if (!string.Equals(PwdText, PwdAgainText))
            {
                MControls.Themes.Styles.NoticeView noticeView =
                    new MControls.Themes.Styles.NoticeView(ResourceHelper.LoadLanFromKey("ImproveProfileView_TwoPwdERR"));
                noticeView.ShowDialog();
            }
            else
            {
                // Read on the UI thread before the worker task starts, then passed in as
                // arguments.
                string phoneNumber = ViewModelLocator.GetInstance().RegisterVM.PhoneNumber;
                string token = ViewModelLocator.GetInstance().RegisterVM.Token;
                // PwdAgainText is sent; it equals PwdText once the match check has passed.
                Register(phoneNumber, PwdAgainText, token);
            }
        }

        private void Register(string phoneNumber, string pwd, string token)
        {
            // NickName is read inside the task, so the value sent is whatever the property holds
            // when the task runs.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                MToolKit.Helper.HttpHelper.ResponseContent<RegistSucModel> rst =
                    ServiceHelper.Instance()
                        .Login.MobileRegist<RegistSucModel>(phoneNumber, NickName, pwd, avatarPath, token);
                // Success means the response Result equals the True resource string; a null
                // response is handled as a failure.
                if (rst != null && rst.Result == Properties.Resources.True)
                {
                    GetUserInfo(rst.Data);
                    // Windows are changed only on success, and on the UI thread: both registration
                    // windows close and the account login window opens.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        WindowOprHelper.CloseWindow("ImproveProfileView");
                        WindowOprHelper.CloseWindow("RegisterView");
                        WindowOprHelper.ShowWindow(Properties.Resources.AccountLoginView);
                    });
                }
                else
                {
                    // A null response logs nothing, and the notice then shows the network-unstable
                    // text in place of a server message.
                    if (rst != null)
                        Application.Current.Dispatcher.Invoke(() => { LogHelper.LogError("Register:" + rst.Msg); });
                    // The user is told why the account was not made.
                    Application.Current.Dispatcher.Invoke(() => new MControls.Themes.Styles.NoticeView(
                        rst != null ? rst.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable")).ShowDialog());
                }
            });
        }

        private void GetUserInfo(RegistSucModel data)
        {
        }


        private void WindowMoveAction(object obj)
        {
            // The window name must match the string used in the CloseWindow calls, or the helper
            // acts on a different window.
            WindowOprHelper.MoveWindow("ImproveProfileView");
        }

        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// The command properties are assigned here, so they stay null until the framework calls
        /// this method.
        /// </summary>
        protected override void InitializedCommand()
        {
            LoadedCommand = new DelegateCommand<object>(LoadedAction);
            GoBackCommand = new DelegateCommand<object>(GoBackAction);
            SetIconCommand = new DelegateCommand<object>(SetIconAction);
            RegistCommand = new DelegateCommand<object>(RegistAction);
            WindowMoveCommand = new DelegateCommand<object>(WindowMoveAction);
        }

        protected override void RegisterLanguageHandle()
        {
        }
    }
}
