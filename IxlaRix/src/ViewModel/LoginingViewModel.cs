/*
 * View model for the logging-in window. It lets the user drag the window, and it ends the whole
 * application when the window is closed.
 */
using System;
using System.Windows;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;

namespace IxlaRix.ViewModel
{
    public class LoginingViewModel : BaseViewModel
    {
        public DelegateCommand<object> WinMoveCommand { get; set; }

        public DelegateCommand<object> WinCloseCommand { get; set; }

        private void WinMove(object obj)
        {
            WindowOprHelper.MoveWindow(Properties.Resources.LoginingView);
        }

        private void WinClose(object obj)
        {
             // Ends the whole process with exit code 0 instead of closing only this window, so no
             // other window or login step goes on.
             Environment.Exit(0);
        }

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            WinMoveCommand = new DelegateCommand<object>(WinMove);

            WinCloseCommand = new DelegateCommand<object>(WinClose);
        }

        protected override void RegisterLanguageHandle()
        {
        }
    }
}
