/*
 * A Button that stores extra values for its style or template: an image and a brush for each of
 * the normal, hover and pressed states, a hover foreground, a corner radius, and sizes for an
 * image region and a text region. Its one behavior is handing mouse-wheel input on to ancestors,
 * so scrolling over the button still scrolls the container around it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MControls.Controls
{
    public class MButton : Button
    {
        /// <summary>
        /// All three image sources default to null, and the button itself never picks one, so
        /// switching between them by state is up to the template.
        /// </summary>
        public static readonly DependencyProperty NormalSourceProperty = DependencyProperty.Register("NormalSource", typeof(ImageSource), typeof(MButton), new FrameworkPropertyMetadata(null));
        public ImageSource NormalSource
        {
            set { this.SetValue(NormalSourceProperty, value); }
            get { return (ImageSource)GetValue(NormalSourceProperty); }
        }

        public static readonly DependencyProperty HoverSourceProperty = DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(MButton), new FrameworkPropertyMetadata(null));
        public ImageSource HoverSource
        {
            set { this.SetValue(HoverSourceProperty, value); }
            get { return (ImageSource)GetValue(HoverSourceProperty); }
        }

        public static readonly DependencyProperty PressSourceProperty = DependencyProperty.Register("PressSource", typeof(ImageSource), typeof(MButton), new FrameworkPropertyMetadata(null));
        public ImageSource PressSource
        {
            set { this.SetValue(PressSourceProperty, value); }
            get { return (ImageSource)GetValue(PressSourceProperty); }
        }

        /// <summary>
        /// The state brushes, like the images, default to null, and this class reads none of them.
        /// </summary>
        public static readonly DependencyProperty NormalBrushProperty = DependencyProperty.Register("NormalBrush", typeof(Brush), typeof(MButton), new FrameworkPropertyMetadata(null));
        public Brush NormalBrush
        {
            set { this.SetValue(NormalBrushProperty, value); }
            get { return (Brush)GetValue(NormalBrushProperty); }
        }

        public static readonly DependencyProperty HoverBrushProperty = DependencyProperty.Register("HoverBrush", typeof(Brush), typeof(MButton), new FrameworkPropertyMetadata(null));
        public Brush HoverBrush
        {
            set { this.SetValue(HoverBrushProperty, value); }
            get { return (Brush)GetValue(HoverBrushProperty); }
        }

        public static readonly DependencyProperty PressBrushProperty = DependencyProperty.Register("PressBrush", typeof(Brush), typeof(MButton), new FrameworkPropertyMetadata(null));
        public Brush PressBrush
        {
            set { this.SetValue(PressBrushProperty, value); }
            get { return (Brush)GetValue(PressBrushProperty); }
        }

        public static readonly DependencyProperty HoverForegroundBrushProperty = DependencyProperty.Register("HoverForegroundBrush", typeof(Brush), typeof(MButton), new PropertyMetadata(null));
        public Brush HoverForegroundBrush
        {
            set { this.SetValue(HoverForegroundBrushProperty, value); }
            get { return (Brush)GetValue(HoverForegroundBrushProperty); }
        }

        /// <summary>
        /// The default of 0 gives square corners.
        /// </summary>
        public static readonly DependencyProperty ButtonCornerRadiusProperty = DependencyProperty.Register("ButtonCornerRadius", typeof(CornerRadius), typeof(MButton), new PropertyMetadata(new CornerRadius(0)));
        public CornerRadius ButtonCornerRadius
        {
            set { this.SetValue(ButtonCornerRadiusProperty, value); }
            get { return (CornerRadius)GetValue(ButtonCornerRadiusProperty); }
        }

        /// <summary>
        /// The default is written 0.0 because the property is registered as double; an int 0 would
        /// fail the type check at registration. All three region sizes start at 0.
        /// </summary>
        public static readonly DependencyProperty ImageRegionWidthProperty = DependencyProperty.Register("ImageRegionWidth", typeof(double), typeof(MButton), new PropertyMetadata(0.0));
        public double ImageRegionWidth
        {
            set { this.SetValue(ImageRegionWidthProperty, value); }
            get { return (double)GetValue(ImageRegionWidthProperty); }
        }

        public static readonly DependencyProperty ImageRegionHeightProperty = DependencyProperty.Register("ImageRegionHeight", typeof(double), typeof(MButton), new PropertyMetadata(0.0));
        public double ImageRegionHeight
        {
            set { this.SetValue(ImageRegionHeightProperty, value); }
            get { return (double)GetValue(ImageRegionHeightProperty); }
        }

        public static readonly DependencyProperty TextRegionHeightProperty = DependencyProperty.Register("TextRegionHeight", typeof(double), typeof(MButton), new PropertyMetadata(0.0));
        public double TextRegionHeight
        {
            set { this.SetValue(TextRegionHeightProperty, value); }
            get { return (double)GetValue(TextRegionHeightProperty); }
        }



        /// <summary>
        /// Re-raises the wheel as a bubbling MouseWheel event with this button as source. Ancestors
        /// such as a ScrollViewer still receive scroll input that would otherwise stop here; the
        /// original is marked handled, so they receive it once.
        /// </summary>
        protected override void OnPreviewMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
        {
            // The new args copy the device, timestamp and delta. So one notch with a delta of 120
            // reaches ancestors as 120, and a negative delta keeps its direction.
            System.Windows.Input.MouseWheelEventArgs arg = new System.Windows.Input.MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            // Raising MouseWheelEvent rather than PreviewMouseWheelEvent means the new event only
            // bubbles, so it never comes back into this method.
            arg.RoutedEvent = UIElement.MouseWheelEvent;
            arg.Source = this;
            // The preview and bubbling wheel events share one args object. Marking it handled here
            // stops the preview from tunneling into the button's content, and stops the original
            // MouseWheel from bubbling.
            e.Handled = true;
            // RaiseEvent runs the ancestors' handlers synchronously, before this method returns.
            this.RaiseEvent(arg);
        }

    }
}
