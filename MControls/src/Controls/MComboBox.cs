/*
 * A ComboBox that adds values for its style or template: a corner radius, watermark text, a fill
 * brush for the drop-down, and a pair of check and uncheck images.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MControls.Controls
{
    public class MComboBox : ComboBox
    {
        /// <summary>
        /// ComboBox itself has no CornerRadius, so this property is new. It is registered on
        /// MComboBox and is zero on every corner by default.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(MComboBox), new PropertyMetadata(new CornerRadius()));
        public CornerRadius CornerRadius
        {
            set { this.SetValue(CornerRadiusProperty, value); }
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
        }

        /// <summary>
        /// A string, null by default. Nothing here hides it once an item is selected, so showing it
        /// only while the box is empty is left to the template.
        /// </summary>
        public static readonly DependencyProperty WaterMarkProperty = DependencyProperty.Register("WaterMark", typeof(string), typeof(MComboBox), new PropertyMetadata(null));
        public string WaterMark
        {
            set { this.SetValue(WaterMarkProperty, value); }
            get { return (string)GetValue(WaterMarkProperty); }
        }


        /// <summary>
        /// Null by default, so the drop-down gets no fill through this property until one is set.
        /// </summary>
        public static readonly DependencyProperty DropDownFillBrushProperty = DependencyProperty.Register("DropDownFillBrush", typeof(Brush), typeof(MComboBox), new PropertyMetadata(null));
        public Brush DropDownFillBrush
        {
            set { this.SetValue(DropDownFillBrushProperty, value); }
            get { return (Brush)GetValue(DropDownFillBrushProperty); }
        }

        /// <summary>
        /// CheckImage and UnCheckImage are plain image values; this class does not tie them to any
        /// item's selection.
        /// </summary>
        public static readonly DependencyProperty CheckImageProperty = DependencyProperty.Register("CheckImage", typeof(ImageSource), typeof(MComboBox), new FrameworkPropertyMetadata(null));
        public ImageSource CheckImage
        {
            set { this.SetValue(CheckImageProperty, value); }
            get { return (ImageSource)GetValue(CheckImageProperty); }
        }

        public static readonly DependencyProperty UnCheckImageProperty = DependencyProperty.Register("UnCheckImage", typeof(ImageSource), typeof(MComboBox), new FrameworkPropertyMetadata(null));
        public ImageSource UnCheckImage
        {
            set { this.SetValue(UnCheckImageProperty, value); }
            get { return (ImageSource)GetValue(UnCheckImageProperty); }
        }

        private void MComboBox_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.IsDropDownOpen)
            {
                this.IsDropDownOpen = false;
            }
            else
            {
                this.IsDropDownOpen = true;
            }
        }
    }
}
