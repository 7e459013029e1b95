/*
 * View model behind a file list control that exposes five picture commands: delete, turn left,
 * turn right, delete front and delete back. Each command is built in InitializedCommand around a
 * private handler that gets the command parameter as obj.
 */
using System.Windows;
using MToolKit.MVVM.Framework;

namespace IxlaRix.ViewModel
{
    public class FileListControlViewModel : BaseViewModel
    {
        /// <summary>
        /// These command properties stay null until InitializedCommand assigns them.
        /// </summary>
        public DelegateCommand<object> DelPicturesCommand { get; set; }
        public DelegateCommand<object> TurnLeftCommand { get; set; }
        public DelegateCommand<object> TurnRightCommand { get; set; }
        public DelegateCommand<object> DelFrontPicturesCommand { get; set; }
        public DelegateCommand<object> DelBackPicturesCommand { get; set; }

        private void DelPicturesAction(object obj)
        {
        }

        private void TurnLeftAction(object obj)
        {
        }

        private void TurnRightAction(object obj)
        {
        }

        private void DelFrontPicturesAction(object obj)
        {
        }

        private void DelBackPicturesAction(object obj)
        {
        }

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // The commands are built as DelegateCommand<dynamic>, and these properties are typed
            // DelegateCommand<object>. The assignment works because dynamic and object are the
            // same runtime type.
            DelPicturesCommand = new DelegateCommand<dynamic>(DelPicturesAction);
            TurnLeftCommand = new DelegateCommand<dynamic>(TurnLeftAction);
            TurnRightCommand = new DelegateCommand<dynamic>(TurnRightAction);
            DelFrontPicturesCommand = new DelegateCommand<dynamic>(DelFrontPicturesAction);
            DelBackPicturesCommand = new DelegateCommand<dynamic>(DelBackPicturesAction);
        }

        protected override void RegisterLanguageHandle()
        {
        }
    }
}
