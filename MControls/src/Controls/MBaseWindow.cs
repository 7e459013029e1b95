/*
 * A Window base whose title-bar actions run through five shared routed commands. An element inside
 * the window raises one, routing reaches the window's own CommandBinding, and the matching handler
 * drags, closes, minimizes, maximizes or restores that window. The static constructor points the
 * default style at the theme's MBaseWindow style. The constructor also caps the window size from
 * the primary screen. The remaining dependency properties only store values for a style or
 * template to bind to: the title-bar brush, the title alignment, a menu region, and normal and
 * hover brushes for the Other* and Close* groups.
 */
using MToolkit.Log;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
namespace MControls.Controls
{
    public class MBaseWindow: Window
    {
        /// <summary>
        /// Each command is created once, when the type initializes, with MBaseWindow as owner type.
        /// The name is only a label: the binding matches by instance, so a template must use these
        /// static instances, not new commands with the same name.
        /// </summary>
        private static RoutedCommand dragWindowCommand = new RoutedCommand("DragWindowCommand", typeof(MBaseWindow));
        private static RoutedCommand closeCommand = new RoutedCommand("CloseCommand", typeof(MBaseWindow));
        private static RoutedCommand minimizeCommand = new RoutedCommand("MinimizeCommand", typeof(MBaseWindow));
        private static RoutedCommand normalsizeCommand = new RoutedCommand("NormalsizeCommand", typeof(MBaseWindow));
        private static RoutedCommand maxsizeCommand = new RoutedCommand("MaxsizeCommand", typeof(MBaseWindow));

        /// <summary>
        /// Exposed so templates can bind buttons with {x:Static}. One instance of each serves every
        /// window.
        /// </summary>
        public static RoutedCommand DragWindowCommand
        {
            get { return MBaseWindow.dragWindowCommand; }
        }

        public static RoutedCommand CloseCommand
        {
            get { return MBaseWindow.closeCommand; }
        }

        public static RoutedCommand MinimizeCommand
        {
            get { return MBaseWindow.minimizeCommand; }
        }

        public static RoutedCommand NormalsizeCommand
        {
            get { return MBaseWindow.normalsizeCommand; }
        }

        public static RoutedCommand MaxsizeCommand
        {
            get { return MBaseWindow.maxsizeCommand; }
        }

        /// <summary>
        /// Every window derived from this one takes the theme's MBaseWindow style (Themes/Generic.xaml).
        /// </summary>
        static MBaseWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MBaseWindow), new FrameworkPropertyMetadata(typeof(MBaseWindow)));
        }

        /// <summary>
        /// The shared commands are bound on each window to its own handlers, so a command raised
        /// inside a window acts on that window, and the bindings go with it.
        /// </summary>
        public MBaseWindow()
        {

            // Each binding has only an Executed handler, so it reports its command as executable
            // whenever routing reaches this window, and buttons bound to these commands stay
            // enabled.
            this.CommandBindings.Add(new CommandBinding(MBaseWindow.dragWindowCommand, new ExecutedRoutedEventHandler(this.OnDragWindow)));
            this.CommandBindings.Add(new CommandBinding(MBaseWindow.closeCommand, new ExecutedRoutedEventHandler(this.OnClose)));
            this.CommandBindings.Add(new CommandBinding(MBaseWindow.minimizeCommand, new ExecutedRoutedEventHandler(this.OnMinimize)));
            this.CommandBindings.Add(new CommandBinding(MBaseWindow.normalsizeCommand, new ExecutedRoutedEventHandler(this.OnNormalsize)));
            this.CommandBindings.Add(new CommandBinding(MBaseWindow.maxsizeCommand, new ExecutedRoutedEventHandler(this.OnMaxsize)));
            // These limits are read once, at construction, so a later change of screen or work
            // area does not update them. Example: a MaximizedPrimaryScreenWidth of 1936 gives a
            // MaxWidth of 1929, and a MaximizedPrimaryScreenHeight of 1056 gives a MaxHeight of
            // 1049.
            this.MaxWidth = SystemParameters.MaximizedPrimaryScreenWidth - 7;
            this.MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight - 7;


        }

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// DragMove throws InvalidOperationException unless the left mouse button is down, so
        /// DragWindowCommand has to be raised from a left-button press, for example by a mouse
        /// binding on the title bar.
        /// </summary>
        private void OnDragWindow(object sender, ExecutedRoutedEventArgs args)
        {
            this.DragMove();
        }

        /// <summary>
        /// Close raises Closing first, so a handler there can cancel it and leave the window open.
        /// </summary>
        private void OnClose(object sender, ExecutedRoutedEventArgs args)
        {
            this.Close();
        }

        /// <summary>
        /// Minimizing only changes WindowState; the window and its command bindings stay in place.
        /// </summary>
        private void OnMinimize(object sender, ExecutedRoutedEventArgs args)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Setting WindowState to the state it already has changes nothing, so a repeated maximize
        /// or normal-size command has no further effect.
        /// </summary>
        private void OnMaxsize(object sender, ExecutedRoutedEventArgs args)
        {
            this.WindowState = WindowState.Maximized;

        }

        private void OnNormalsize(object sender, ExecutedRoutedEventArgs args)
        {
            this.WindowState = WindowState.Normal;
        }

        /// <summary>
        /// The default white brush is used whenever no value is set locally or by a style.
        /// </summary>
        public static readonly DependencyProperty TitleBarBrushProperty = DependencyProperty.Register(
  "TitleBarBrush", typeof(Brush), typeof(MBaseWindow),
  new PropertyMetadata(new SolidColorBrush { Color = Colors.White }));

        public static readonly DependencyProperty TitleHorizontalAlignmentProperty = DependencyProperty.Register(
  "TitleHorizontalAlignment", typeof(HorizontalAlignment), typeof(MBaseWindow),
  new PropertyMetadata(HorizontalAlignment.Left));

        /// <summary>
        /// Typed object, so it can hold any content, an element or plain data, and it stays null
        /// until set.
        /// </summary>
        public static readonly DependencyProperty TitleBarMenuRegionProperty = DependencyProperty.Register(
  "TitleBarMenuRegion", typeof(object), typeof(MBaseWindow), new PropertyMetadata(null));

        /// <summary>
        /// This property and the following Other* and Close* properties each give a normal or hover
        /// brush for background or foreground. All default to null, so nothing is painted through
        /// them until a style or the window sets a brush.
        /// </summary>
        public static readonly DependencyProperty OtherBackgroundProperty = DependencyProperty.Register(
  "OtherBackground", typeof(Brush), typeof(MBaseWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty OtherForegroundProperty =
            DependencyProperty.Register("OtherForeground", typeof(Brush), typeof(MBaseWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty OtherHoverBackgroundProperty =
            DependencyProperty.Register("OtherHoverBackground", typeof(Brush), typeof(MBaseWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty OtherHoverForegroundProperty =
            DependencyProperty.Register("OtherHoverForeground", typeof(Brush), typeof(MBaseWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty CloseBackgroundProperty =
            DependencyProperty.Register("CloseBackground", typeof(Brush), typeof(MBaseWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty CloseForegroundProperty =
            DependencyProperty.Register("CloseForeground", typeof(Brush), typeof(MBaseWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty CloseHoverBackgroundProperty =
            DependencyProperty.Register("CloseHoverBackground", typeof(Brush), typeof(MBaseWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty CloseHoverForegroundProperty =
            DependencyProperty.Register("CloseHoverForeground", typeof(Brush), typeof(MBaseWindow), new PropertyMetadata(null));

        /// <summary>
        /// The CLR wrappers below only call GetValue and SetValue. Bindings and styles go straight
        /// to the registered properties and bypass them, so logic added here would not run for
        /// those.
        /// </summary>
        public Brush TitleBarBrush
        {
            get { return (Brush)GetValue(TitleBarBrushProperty); }
            set { SetValue(TitleBarBrushProperty, value); }
        }

        public HorizontalAlignment TitleHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(TitleHorizontalAlignmentProperty); }
            set { SetValue(TitleHorizontalAlignmentProperty, value); }
        }

        public object TitleBarMenuRegion
        {
            get { return GetValue(TitleBarMenuRegionProperty); }
            set { SetValue(TitleBarMenuRegionProperty, value); }
        }

        public Brush OtherBackground
        {
            get { return (Brush)GetValue(OtherBackgroundProperty); }
            set { SetValue(OtherBackgroundProperty, value); }
        }

        public Brush OtherForeground
        {
            get { return (Brush)GetValue(OtherForegroundProperty); }
            set { SetValue(OtherForegroundProperty, value); }
        }

        public Brush OtherHoverBackground
        {
            get { return (Brush)GetValue(OtherHoverBackgroundProperty); }
            set { SetValue(OtherHoverBackgroundProperty, value); }
        }

        public Brush OtherHoverForeground
        {
            get { return (Brush)GetValue(OtherHoverForegroundProperty); }
            set { SetValue(OtherHoverForegroundProperty, value); }
        }

        public Brush CloseBackground
        {
            get { return (Brush)GetValue(CloseBackgroundProperty); }
            set { SetValue(CloseBackgroundProperty, value); }
        }

        public Brush CloseForeground
        {
            get { return (Brush)GetValue(CloseForegroundProperty); }
            set { SetValue(CloseForegroundProperty, value); }
        }

        public Brush CloseHoverBackground
        {
            get { return (Brush)GetValue(CloseHoverBackgroundProperty); }
            set { SetValue(CloseHoverBackgroundProperty, value); }
        }

        public Brush CloseHoverForeground
        {
            get { return (Brush)GetValue(CloseHoverForegroundProperty); }
            set { SetValue(CloseHoverForegroundProperty, value); }
        }




    }
}
