/*
 * Code-behind for a WPF window that only builds itself from its XAML markup.
 */
using System.Windows;

namespace IxlaRix.View
{
    /// <summary>
    /// ResetPwdView.xaml 的交互逻辑
    /// </summary>
    public partial class ResetPwdView : Window
    {
        public ResetPwdView()
        {
            InitializeComponent();
        }
    }
}
