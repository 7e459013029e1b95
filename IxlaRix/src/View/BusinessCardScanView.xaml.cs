using MControls.Controls;

namespace IxlaRix.View
{
    /// <summary>
    /// BusinessCardScanView.xaml 的交互逻辑：拍摄名片
    /// </summary>
    public partial class BusinessCardScanView : MBaseWindow
    {
        public BusinessCardScanView()
        {
            InitializeComponent();
            // The title region carries the window's own drag, maximise and close.
            TitleBarMenuRegion = new BusinessCardUserControl();
        }
    }
}
