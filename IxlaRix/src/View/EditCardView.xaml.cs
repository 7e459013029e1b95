/*
 * Hosts an EditCardUserControl as the title-bar menu region of a base window, and moves the window
 * with DragMove when a drag enters it.
 */
using IxlaRix.ViewModel;
using MControls.Controls;
using System.Windows;
using System.Windows.Controls;
using MToolKit.MVVM;

namespace IxlaRix.View
{
    public partial class EditCardView : MBaseWindow
    {
        public EditCardView()
        {
            InitializeComponent();
            EditCardUserControl view = new EditCardUserControl();
            TitleBarMenuRegion = view;
        }

        private void Win_DragEnter(object sender, DragEventArgs e)
        {
            DragMove();
        }

    }
}
