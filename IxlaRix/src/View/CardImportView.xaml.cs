/*
 * Code-behind for a window whose constructor only builds its XAML-defined UI, with no other logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxlaRix.View
{
    /// <summary>
    /// CardImportView.xaml 的交互逻辑
    /// </summary>
    public partial class CardImportView : Window
    {
        public CardImportView()
        {
            InitializeComponent();
        }
    }
}
