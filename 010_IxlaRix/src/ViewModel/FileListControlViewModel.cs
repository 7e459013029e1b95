using System.Windows;
using MToolKit.MVVM.Framework;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// Holds the command slots for the file-list panel; every action body is empty, so binding any
    /// of these commands runs nothing.
    /// </summary>
    public class FileListControlViewModel : BaseViewModel
    {
        public DelegateCommand<object> DelPicturesCommand { get; set; }
        public DelegateCommand<object> TurnLeftCommand { get; set; }
        public DelegateCommand<object> TurnRightCommand { get; set; }
        public DelegateCommand<object> DelProsPicturesCommand { get; set; }
        public DelegateCommand<object> DelConsPicturesCommand { get; set; }

        private void DelPicturesAction(object obj)
        {
        }

        private void TurnLeftAction(object obj)
        {
        }

        private void TurnRightAction(object obj)
        {
        }

        private void DelProsPicturesAction(object obj)
        {
        }

        private void DelConsPicturesAction(object obj)
        {
        }

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // Commands are typed as object on the properties but created with dynamic type
            // arguments; both are object at runtime, so the assignments compile and bind the same
            // way.
            DelPicturesCommand = new DelegateCommand<dynamic>(DelPicturesAction);
            TurnLeftCommand = new DelegateCommand<dynamic>(TurnLeftAction);
            TurnRightCommand = new DelegateCommand<dynamic>(TurnRightAction);
            DelProsPicturesCommand = new DelegateCommand<dynamic>(DelProsPicturesAction);
            DelConsPicturesCommand = new DelegateCommand<dynamic>(DelConsPicturesAction);
        }

        protected override void RegisterLanguageHandle()
        {
        }
    }
}
