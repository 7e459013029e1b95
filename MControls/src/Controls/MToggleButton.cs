/*
 * A ToggleButton carrying values for its style or template: geometries and brushes for the checked
 * and unchecked states, plus check and uncheck images. The geometry and brush values are attached
 * properties that can be set on any element. The two images are ordinary properties of
 * MToggleButton.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace MControls.Controls
{
    public class MToggleButton : ToggleButton
    {
        /// <summary>
        /// RegisterAttached lets XAML set MToggleButton.UnCheckedGeometry on any DependencyObject.
        /// XAML finds the value through the static Get and Set pair, which must keep these exact
        /// names.
        /// </summary>
        public static readonly DependencyProperty UnCheckedGeometryProperty = DependencyProperty.RegisterAttached("UnCheckedGeometry", typeof(Geometry), typeof(MToggleButton), new PropertyMetadata(null));
        public static Geometry GetUnCheckedGeometry(DependencyObject obj)
        {
            return (Geometry)obj.GetValue(UnCheckedGeometryProperty);
        }
        public static void SetUnCheckedGeometry(DependencyObject obj, Geometry value)
        {
            obj.SetValue(UnCheckedGeometryProperty, value);
        }

        /// <summary>
        /// Like the unchecked geometry, this is null by default; nothing in this class swaps
        /// geometries when IsChecked changes.
        /// </summary>
        public static readonly DependencyProperty CheckedGeometryProperty = DependencyProperty.RegisterAttached("CheckedGeometry", typeof(Geometry), typeof(MToggleButton), new PropertyMetadata(null));
        public static Geometry GetCheckedGeometry(DependencyObject obj)
        {
            return (Geometry)obj.GetValue(CheckedGeometryProperty);
        }
        public static void SetCheckedGeometry(DependencyObject obj, Geometry value)
        {
            obj.SetValue(CheckedGeometryProperty, value);
        }

        /// <summary>
        /// The brushes follow the same attached pattern, with the Get and Set pair and a null
        /// default.
        /// </summary>
        public static readonly DependencyProperty UnCheckedBrushProperty = DependencyProperty.RegisterAttached("UnCheckedBrush", typeof(Brush), typeof(MToggleButton), new PropertyMetadata(null));
        public static Brush GetUnCheckedBrush(DependencyObject obj)
        {
            return (Brush)obj.GetValue(UnCheckedBrushProperty);
        }
        public static void SetUnCheckedBrush(DependencyObject obj, Brush value)
        {
            obj.SetValue(UnCheckedBrushProperty, value);
        }

        public static readonly DependencyProperty CheckedBrushProperty = DependencyProperty.RegisterAttached("CheckedBrush", typeof(Brush), typeof(MToggleButton), new PropertyMetadata(null));
        public static Brush GetCheckedBrush(DependencyObject obj)
        {
            return (Brush)obj.GetValue(CheckedBrushProperty);
        }
        public static void SetCheckedBrush(DependencyObject obj, Brush value)
        {
            obj.SetValue(CheckedBrushProperty, value);
        }

        /// <summary>
        /// Unlike the attached values above, CheckImage and UnCheckImage exist only on
        /// MToggleButton and are set as plain properties.
        /// </summary>
        public static readonly DependencyProperty CheckImageProperty = DependencyProperty.Register("CheckImage", typeof(ImageSource), typeof(MToggleButton), new FrameworkPropertyMetadata(null));
        public ImageSource CheckImage
        {
            set { this.SetValue(CheckImageProperty, value); }
            get { return (ImageSource)GetValue(CheckImageProperty); }
        }

        public static readonly DependencyProperty UnCheckImageProperty = DependencyProperty.Register("UnCheckImage", typeof(ImageSource), typeof(MToggleButton), new FrameworkPropertyMetadata(null));
        public ImageSource UnCheckImage
        {
            set { this.SetValue(UnCheckImageProperty, value); }
            get { return (ImageSource)GetValue(UnCheckImageProperty); }
        }
    }
}
