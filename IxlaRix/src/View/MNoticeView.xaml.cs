/*
 * Code-behind for a WPF window that only builds itself from its XAML markup.
 */
using System.Windows;

namespace IxlaRix.View
{
    /// <summary>
    /// MNoticeView.xaml 的交互逻辑
    /// </summary>
    public partial class MNoticeView : Window
    {
        public MNoticeView()
        {
            InitializeComponent();
        }
    }
}
