/*
 * Window code-behind that loads its XAML and stops SelectionChanged events here unless they come
 * from an MComboBox.
 */
using MControls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace IxlaRix.View
{
    /// <summary>
    /// ShareCardView.xaml 的交互逻辑
    /// </summary>
    public partial class ShareCardView : Window
    {
        public ShareCardView()
        {
            InitializeComponent();
        }

        private void mcb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling event, so selectors nested inside the combo box would
            // also reach this handler; marking them handled stops them going further.
            if (e.Source.GetType() != typeof(MComboBox))
            {
                e.Handled = true;
            }
        }
    }
}
