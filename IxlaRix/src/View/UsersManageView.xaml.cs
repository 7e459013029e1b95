/*
 * Partial view whose constructor only loads its XAML; its base type comes from the XAML root.
 */
namespace IxlaRix.View
{
    /// <summary>
    /// UsersManageView.xaml 的交互逻辑
    /// </summary>
    public partial class UsersManageView
    {
        public UsersManageView()
        {
            InitializeComponent();
        }
    }
}
