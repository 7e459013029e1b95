/*
 * Code-behind for a WPF window; its constructor does nothing beyond loading the XAML markup.
 */
using System.Windows;

namespace IxlaRix.View
{
    /// <summary>
    /// ModifyAccountView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyAccountView : Window
    {
        public ModifyAccountView()
        {
            InitializeComponent();
        }
    }
}
