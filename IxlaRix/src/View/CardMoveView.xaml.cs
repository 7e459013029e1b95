/*
 * Code-behind for a window whose constructor only builds its XAML-defined UI.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxlaRix.View
{
    /// <summary>
    /// CardMoveView.xaml 的交互逻辑
    /// </summary>
    public partial class CardMoveView : Window
    {
        public CardMoveView()
        {
            InitializeComponent();
        }
    }
}
