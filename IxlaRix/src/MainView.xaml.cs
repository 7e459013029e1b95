/*
 * Main window: after loading its XAML, it places a new MainUserControl into the base window's
 * title-bar menu region.
 */
using MControls.Controls;
using IxlaRix.View;

namespace IxlaRix
{
    public partial class MainView : MBaseWindow
    {
        public MainView()
        {
            InitializeComponent();
            MainUserControl mainUserControl = new MainUserControl();
            base.TitleBarMenuRegion = mainUserControl;
        }
    }
}
