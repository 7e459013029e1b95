/*
 * Code-behind for a WPF window that only loads its XAML through InitializeComponent.
 */
using System.Windows;

namespace IxlaRix.View
{
    /// <summary>
    /// GroupingCardView.xaml 的交互逻辑
    /// </summary>
    public partial class GroupingCardView : Window
    {
        public GroupingCardView()
        {
            InitializeComponent();
        }
    }
}
