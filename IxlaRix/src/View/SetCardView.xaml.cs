/*
 * Code-behind that only loads the view's XAML; all behavior lives in the markup and its bindings.
 */
using MControls.Controls;
using System.Windows.Controls;

namespace IxlaRix.View
{
    /// <summary>
    /// SetCardView.xaml 的交互逻辑
    /// </summary>
    public partial class SetCardView : UserControl
    {
        public SetCardView()
        {
            InitializeComponent();
        }
    }
}
