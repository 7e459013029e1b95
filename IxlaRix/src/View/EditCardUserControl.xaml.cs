/*
 * Code-behind for a user control whose mouse handlers act on the window found by the EditCardView
 * resource name: a double-click calls MaxWindow or NormalWindow, and a left-button press calls
 * MoveWindow.
 */
using MToolKit.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IxlaRix.Properties;

namespace IxlaRix.View
{
    /// <summary>
    /// EditCardUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class EditCardUserControl : UserControl
    {
        public EditCardUserControl()
        {
            InitializeComponent();
        }

        #region 最大最小化
        private void CardEdit_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A width that exactly equals the work-area width is read as maximized and leads to
            // NormalWindow; any other width leads to MaxWindow.
            if (WindowOprHelper.GetWindow(Properties.Resources.EditCardView).Width != SystemParameters.WorkArea.Width)
            {
                WindowOprHelper.MaxWindow(Properties.Resources.EditCardView);
            }
            else
                WindowOprHelper.NormalWindow(Properties.Resources.EditCardView);
        }
        #endregion

        #region 拖动当前窗体
        private void CardEdit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WindowOprHelper.MoveWindow(Properties.Resources.EditCardView);
        }
        #endregion
    }
}
