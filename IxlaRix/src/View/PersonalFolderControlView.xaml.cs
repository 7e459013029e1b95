/*
 * Code-behind for a WPF window whose constructor only loads the window's XAML through
 * InitializeComponent.
 */
using System.Windows;

namespace IxlaRix.View
{
    /// <summary>
    /// PersonalFolderControlView.xaml 的交互逻辑
    /// </summary>
    public partial class PersonalFolderControlView : Window
    {
        public PersonalFolderControlView()
        {
            InitializeComponent();
        }
    }
}
