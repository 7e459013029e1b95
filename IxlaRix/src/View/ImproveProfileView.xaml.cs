/*
 * Code-behind for a WPF window; its constructor does nothing beyond loading the XAML markup.
 */
using System.Windows;

namespace IxlaRix.View
{
    /// <summary>
    /// ImproveProfileView.xaml 的交互逻辑
    /// </summary>
    public partial class ImproveProfileView : Window
    {
        public ImproveProfileView()
        {
            InitializeComponent();
        }
    }
}
