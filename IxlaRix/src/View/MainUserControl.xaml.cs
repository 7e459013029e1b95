/*
 * Code-behind for a WPF user control; the constructor only loads the control's XAML markup.
 */
using System.Windows.Controls;

namespace IxlaRix.View
{
    /// <summary>
    /// MainUserControl.xaml 的交互逻辑：主窗口标题栏区域
    /// </summary>
    public partial class MainUserControl : UserControl
    {
        public MainUserControl()
        {
            InitializeComponent();
        }
    }
}
