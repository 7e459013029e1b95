/*
 * Code-behind for a WPF window that only loads its XAML through InitializeComponent.
 */
using System.Windows;

namespace IxlaRix.View
{
    /// <summary>
    /// LookCardView.xaml 的交互逻辑
    /// </summary>
    public partial class LookCardView : Window
    {
        public LookCardView()
        {
            InitializeComponent();
        }
    }
}
