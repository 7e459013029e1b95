/*
 * Login window: after loading its XAML, it passes itself to WindowOprHelper.AddLogin under its
 * resource-string name.
 */
using System.Windows;
using MToolKit.Helper;

namespace IxlaRix.View
{
    public partial class AccountLoginView : Window
    {
        public AccountLoginView()
        {
            InitializeComponent();
            WindowOprHelper.AddLogin(Properties.Resources.AccountLoginView, this);
        }
    }
}
