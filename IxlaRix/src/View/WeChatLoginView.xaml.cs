/*
 * Window code-behind that only loads its XAML and adds no logic of its own.
 */
using System.Windows;
namespace IxlaRix.View
{
    /// <summary>
    /// WeChatLoginView.xaml 的交互逻辑
    /// </summary>
    public partial class WeChatLoginView: Window
    {
        public WeChatLoginView()
        {
            InitializeComponent();
        }
    }
}
