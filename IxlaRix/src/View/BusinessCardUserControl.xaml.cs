/*
 * Code-behind for a user control whose mouse handlers act on the window found by the
 * BusinessCardScanView resource name: a double-click calls MaxWindow or NormalWindow, and a
 * left-button press calls MoveWindow.
 */
using MToolKit.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IxlaRix.Properties;

namespace IxlaRix.View
{
    /// <summary>
    /// BusinessCardUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class BusinessCardUserControl : UserControl
    {
        public BusinessCardUserControl()
        {
            InitializeComponent();
        }

        #region 最大最小化
        private void CardShoot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The window counts as maximized only when its width exactly equals the work-area
            // width; any other width leads to MaxWindow.
            if (WindowOprHelper.GetWindow(Properties.Resources.BusinessCardScanView).Width != SystemParameters.WorkArea.Width)
            {
                WindowOprHelper.MaxWindow(Properties.Resources.BusinessCardScanView);
            }
            else
                WindowOprHelper.NormalWindow(Properties.Resources.BusinessCardScanView);
        }
        #endregion

        #region 拖动当前窗体
        private void CardShoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WindowOprHelper.MoveWindow(Properties.Resources.BusinessCardScanView);
        }
        #endregion
    }
}
