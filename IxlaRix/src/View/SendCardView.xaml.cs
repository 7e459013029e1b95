/*
 * Code-behind for a WPF window that only loads its XAML through InitializeComponent.
 */
using System.Windows;

namespace IxlaRix.View
{
    /// <summary>
    /// SendCardView.xaml 的交互逻辑：发送名片图片
    /// </summary>
    public partial class SendCardView : Window
    {
        public SendCardView()
        {
            InitializeComponent();
        }
    }
}
