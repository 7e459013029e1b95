/*
 * Code-behind for a window whose constructor only builds its XAML-defined UI.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxlaRix.View
{
    /// <summary>
    /// ConfirmPwd.xaml 的交互逻辑
    /// </summary>
    public partial class ConfirmPwdView : Window
    {
        public ConfirmPwdView()
        {
            InitializeComponent();
        }
    }
}
