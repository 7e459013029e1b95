/*
 * A CheckBox that carries values for its style or template and adds no behavior. It holds a
 * checked brush, images for the unchecked, checked and disabled states, and brushes and a corner
 * radius for a switch-style look. Each value is a dependency property, so it can be set in XAML,
 * by a style or through a binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MControls.Controls
{
    public class MCheckBox : CheckBox
    {
        /// <summary>
        /// Null by default, like every brush and image here, so either the template copes with an
        /// unset value or a style supplies one.
        /// </summary>
        public static readonly DependencyProperty CheckedBrushProperty = DependencyProperty.Register("CheckedBrush", typeof(Brush), typeof(MCheckBox), new PropertyMetadata(null));
        public Brush CheckedBrush
        {
            set { this.SetValue(CheckedBrushProperty, value); }
            get { return (Brush)GetValue(CheckedBrushProperty); }
        }

        /// <summary>
        /// UncheckSource, CheckSource and DisabledSource are separate images; nothing in this class
        /// chooses among them by IsChecked or IsEnabled.
        /// </summary>
        public static readonly DependencyProperty UncheckSourceProperty = DependencyProperty.Register("UncheckSource", typeof(ImageSource), typeof(MCheckBox), new PropertyMetadata(null));
        public ImageSource UncheckSource
        {
            set { this.SetValue(UncheckSourceProperty, value); }
            get { return (ImageSource)GetValue(UncheckSourceProperty); }
        }

        public static readonly DependencyProperty CheckSourceProperty = DependencyProperty.Register("CheckSource", typeof(ImageSource), typeof(MCheckBox), new PropertyMetadata(null));
        public ImageSource CheckSource
        {
            set { this.SetValue(CheckSourceProperty, value); }
            get { return (ImageSource)GetValue(CheckSourceProperty); }
        }

        public static readonly DependencyProperty DisabledSourceProperty = DependencyProperty.Register("DisabledSource", typeof(ImageSource), typeof(MCheckBox), new PropertyMetadata(null));
        public ImageSource DisabledSource
        {
            set { this.SetValue(DisabledSourceProperty, value); }
            get { return (ImageSource)GetValue(DisabledSourceProperty); }
        }




        /// <summary>
        /// The switch group holds one background for each checked state plus a brush for the ball,
        /// all null until set.
        /// </summary>
        public static readonly DependencyProperty SwitchUncheckedBackgroundProperty = DependencyProperty.Register("SwitchUncheckedBackground", typeof(Brush), typeof(MCheckBox), new PropertyMetadata(null));
        public Brush SwitchUncheckedBackground
        {
            set { this.SetValue(SwitchUncheckedBackgroundProperty, value); }
            get { return (Brush)GetValue(SwitchUncheckedBackgroundProperty); }
        }


        public static readonly DependencyProperty SwitchCheckedBackgroundProperty = DependencyProperty.Register("SwitchCheckedBackground", typeof(Brush), typeof(MCheckBox), new PropertyMetadata(null));
        public Brush SwitchCheckedBackground
        {
            set { this.SetValue(SwitchCheckedBackgroundProperty, value); }
            get { return (Brush)GetValue(SwitchCheckedBackgroundProperty); }
        }

        public static readonly DependencyProperty SwitchBallBrushProperty = DependencyProperty.Register("SwitchBallBrush", typeof(Brush), typeof(MCheckBox), new PropertyMetadata(null));
        public Brush SwitchBallBrush
        {
            set { this.SetValue(SwitchBallBrushProperty, value); }
            get { return (Brush)GetValue(SwitchBallBrushProperty); }
        }

        /// <summary>
        /// new CornerRadius() is zero on all four corners, so the switch has square corners until a
        /// radius is given. For example, a radius of 10 on a switch 20 high gives fully rounded
        /// ends.
        /// </summary>
        public static readonly DependencyProperty SwitchCornerRadiusProperty = DependencyProperty.Register("SwitchCornerRadius", typeof(CornerRadius), typeof(MCheckBox), new PropertyMetadata(new CornerRadius()));
        public CornerRadius SwitchCornerRadius
        {
            set { this.SetValue(SwitchCornerRadiusProperty, value); }
            get { return (CornerRadius)GetValue(SwitchCornerRadiusProperty); }
        }
    }
}
