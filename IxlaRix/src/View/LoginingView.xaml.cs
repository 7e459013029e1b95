/*
 * Code-behind for a WPF window that only builds itself from its XAML markup.
 */
using System.Windows;

namespace IxlaRix.View
{
    /// <summary>
    /// LoginingView.xaml 的交互逻辑：登录中
    /// </summary>
    public partial class LoginingView : Window
    {
        public LoginingView()
        {
            InitializeComponent();
        }
    }
}
