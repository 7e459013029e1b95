/*
 * Code-behind for a WPF window that only loads its XAML through InitializeComponent.
 */
using System.Windows;

namespace IxlaRix.View
{
    /// <summary>
    /// RegisterView.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterView : Window
    {
        public RegisterView()
        {
            InitializeComponent();
        }
    }
}
