/*
 * Code-behind for a user control whose constructor only builds its XAML-defined content.
 */
using System.Windows.Controls;

namespace IxlaRix.View
{
    /// <summary>
    /// CardDetailInfoControl.xaml 的交互逻辑
    /// </summary>
    public partial class CardDetailInfoControl : UserControl
    {
        public CardDetailInfoControl()
        {
            InitializeComponent();
        }
    }
}
