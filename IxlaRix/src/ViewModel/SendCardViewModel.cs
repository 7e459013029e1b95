/*
 * Backs the window that mails card pictures. When the window loads, it gathers local picture files
 * and the installed mail programs. Send hands the files to the chosen program's Simple MAPI
 * MAPISendMail, which opens that program's compose dialog with the files attached. The files come
 * from LookCardVM when a card is being looked at, and otherwise from MainVM's checked rows.
 * Closing the window resets LookCardVM's look state and the main view mask, so the next open
 * starts from the main list again.
 */
using Microsoft.Win32;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using MToolkit.Controls.EmailManager;
using MToolkit.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// 发送名片图片：选一个已安装的邮件程序，把图片作为附件交给它写邮件
    /// </summary>
    public class SendCardViewModel : BaseViewModel
    {
        private List<string> files = new List<string>();
        private string mailClient, toolTipText;
        private Visibility toolTipVisibility = Visibility.Collapsed;

        public ICollection<string> MailClients { get; private set; } = new List<string>();
        public string MailClient { get { return mailClient; } set { mailClient = value; RaisePropertyChanged("MailClient"); } }
        public List<string> Files { get { return files; } private set { files = value; RaisePropertyChanged("Files"); } }
        public string ToolTipText { get { return toolTipText; } set { toolTipText = value; RaisePropertyChanged("ToolTipText"); } }
        public Visibility ToolTipVisibility { get { return toolTipVisibility; } set { toolTipVisibility = value; RaisePropertyChanged("ToolTipVisibility"); } }

        public DelegateCommand<object> WinLoadedCommand { get; set; }
        public DelegateCommand<object> WinClosingCommand { get; set; }
        public DelegateCommand<object> SendCommand { get; set; }
        public DelegateCommand<object> CancelCommand { get; set; }

        /// <summary>
        /// 查看窗口的图片（IsLookCard），否则主界面勾选名片的正反面
        /// </summary>
        private void WinLoadedAction(object obj)
        {
            var look = ViewModelLocator.GetInstance().LookCardVM;
            var main = ViewModelLocator.GetInstance().MainVM;
            // Looked-at files are used as they are, minus duplicates. For checked rows, each
            // picture URL becomes a local path by keeping its file name under the front or back
            // picture folder, and files not on disk are dropped, so a card with no downloaded
            // pictures adds nothing.
            Files = look.IsLookCard
                ? look.LookCardFile.Distinct().ToList()
                : main.DgCardSource.Where(t => t.IsCheck).SelectMany(t => new[]
                {
                    string.IsNullOrEmpty(t.FrontPic) ? null : PathHelper.GetCardFrontPath() + Path.GetFileName(t.FrontPic),
                    string.IsNullOrEmpty(t.BackPic) ? null : PathHelper.GetCardBackPath() + Path.GetFileName(t.BackPic)
                }).Where(f => f != null && File.Exists(f)).ToList();
            // MailClients has a private setter without notification, so the change is raised here
            // by hand. The first program is preselected, or null when none is installed.
            MailClients = EmailHelper.GetEmailNameCollection();
            RaisePropertyChanged("MailClients");
            MailClient = MailClients.FirstOrDefault();
            ToolTipVisibility = Visibility.Collapsed;
        }

        private void SendAction(object obj)
        {
            // Nothing is sent without a file or a chosen program, and both cases show the same
            // message.
            if (Files.Count == 0 || string.IsNullOrEmpty(MailClient))
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("SendCardView_NoMail");
                ToolTipVisibility = Visibility.Visible;
                return;
            }
            int result = SendMail(MailClient, Files);
            if (result == 0 || result == 1)
            {
                // 0 is sent, 1 is cancelled by the user in the mail program.
                WindowOprHelper.CloseWindow(Resources.SendCardView);
            }
            else
            {
                // Any other code keeps the window open and shows the code; this includes -1,
                // returned when the library or its MAPISendMail cannot be loaded.
                LogHelper.LogError("MAPISendMail:" + result);
                ToolTipText = ResourceHelper.LoadLanFromKey("Common_Error") + " " + result;
                ToolTipVisibility = Visibility.Visible;
            }
        }

        private void CancelAction(object obj)
        {
            WindowOprHelper.CloseWindow(Resources.SendCardView);
        }

        private void WinClosingAction(object obj)
        {
            var look = ViewModelLocator.GetInstance().LookCardVM;
            look.IsLookCard = false;
            look.LookCardFile.Clear();
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            WindowOprHelper.RemoveWindowInstance(Resources.SendCardView);
        }

        #region Simple MAPI
        /// <summary>
        /// MapiMessage is a class, so passing it by value to the native call marshals a pointer to
        /// the structure, as MAPISendMail expects; string fields left unset marshal as null
        /// pointers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int Reserved;
            public string Subject;
            public string NoteText;
            public string MessageType;
            public string DateReceived;
            public string ConversationID;
            public int Flags;
            public IntPtr Originator;
            public int RecipCount;
            public IntPtr Recips;
            public int FileCount;
            public IntPtr Files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int Reserved;
            public int Flags;
            public int Position;
            public string PathName;
            public string FileName;
            public IntPtr FileType;
        }

        /// <summary>
        /// A delegate type is needed because the function pointer is found at run time in whichever
        /// library the mail program registers.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate int MAPISendMail(IntPtr session, IntPtr uiParam, MapiMessage message, int flags, int reserved);

        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string path);

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddress(IntPtr module, string name);

        /// <summary>
        /// MAPI_LOGON_UI lets the program ask for a logon if needed, and MAPI_DIALOG shows the
        /// compose window instead of sending directly.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x1, MAPI_DIALOG = 0x8;

        /// <summary>
        /// Opens a new mail with the files attached in the chosen mail program, through the Simple MAPI library it
        /// registers (HKLM\SOFTWARE\Clients\Mail\name, DLLPathEx or DLLPath; else the system's mapi32.dll).
        /// </summary>
        private static int SendMail(string client, List<string> attachments)
        {
            // mapi32.dll is kept when the program has no registry key or neither value is set;
            // DLLPathEx is preferred over DLLPath.
            string dll = "mapi32.dll";
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail\" + client))
            {
                var registered = key?.GetValue("DLLPathEx") as string ?? key?.GetValue("DLLPath") as string;
                if (!string.IsNullOrEmpty(registered)) dll = registered;
            }
            IntPtr module = LoadLibrary(dll);
            // A failed LoadLibrary or a missing MAPISendMail export both end in -1.
            IntPtr function = module == IntPtr.Zero ? IntPtr.Zero : GetProcAddress(module, "MAPISendMail");
            if (function == IntPtr.Zero) return -1;
            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            // A single unmanaged block holds all descriptors back to back, each of size bytes;
            // descriptor i starts at descs + i * size.
            IntPtr descs = Marshal.AllocHGlobal(size * attachments.Count);
            try
            {
                for (int i = 0; i < attachments.Count; i++)
                    Marshal.StructureToPtr(new MapiFileDesc { Position = -1, PathName = attachments[i], FileName = Path.GetFileName(attachments[i]) }, descs + i * size, false);
                var message = new MapiMessage { Subject = ResourceHelper.LoadLanFromKey("SendCardView_Subject"), FileCount = attachments.Count, Files = descs };
                var send = (MAPISendMail)Marshal.GetDelegateForFunctionPointer(function, typeof(MAPISendMail));
                // The call blocks until the compose dialog closes, and the session and parent
                // window handles are zero.
                return send(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                // Each descriptor's strings are freed before the block itself, since freeing the
                // block alone would not release them.
                for (int i = 0; i < attachments.Count; i++) Marshal.DestroyStructure(descs + i * size, typeof(MapiFileDesc));
                Marshal.FreeHGlobal(descs);
            }
        }
        #endregion

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            WinClosingCommand = new DelegateCommand<object>(WinClosingAction);
            SendCommand = new DelegateCommand<object>(SendAction);
            CancelCommand = new DelegateCommand<object>(CancelAction);
        }

        protected override void RegisterLanguageHandle()
        {
        }
    }
}
