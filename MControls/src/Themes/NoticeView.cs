using System.Windows;
using System.Windows.Controls;

// The theme lives in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace MControls.Themes.Styles
{
    /// <summary>
    /// The message window: the message and an OK button; ShowDialog returns when it is closed.
    /// </summary>
    public class NoticeView : Window
    {
        public NoticeView(string message)
        {
            Width = 320;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Topmost = true;
            var ok = new Button { Content = "OK", Width = 80, Margin = new Thickness(0, 16, 0, 0), IsDefault = true, IsCancel = true, HorizontalAlignment = HorizontalAlignment.Center };
            ok.Click += (s, e) => Close();
            var panel = new StackPanel { Margin = new Thickness(20) };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
