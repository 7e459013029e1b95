/*
 * Extends the radio button with one brush and four image-source dependency properties, all
 * defaulting to null, named for checked, unchecked, disabled and normal states, so XAML can set or
 * bind them. The class only stores these values; no code here reads them or reacts to their
 * changes, so any use of them lies in styles or templates.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MControls.Controls
{
    public class MRadioButton : RadioButton
    {
        //自定义依赖属性
        public static readonly DependencyProperty CheckedBrushProperty =
         DependencyProperty.Register("CheckedBrush", typeof(Brush), typeof(MRadioButton), new PropertyMetadata(null));

        /// <summary>
        /// A CLR wrapper only; XAML and bindings go straight through the dependency property, so
        /// logic added to this getter or setter would be skipped.
        /// </summary>
        public Brush CheckedBrush
        {
            get { return (Brush)GetValue(CheckedBrushProperty); }
            set { SetValue(CheckedBrushProperty, value); }
        }

        public static readonly DependencyProperty UncheckSourceProperty =
        DependencyProperty.Register("UncheckSource", typeof(ImageSource), typeof(MRadioButton), new PropertyMetadata(null));

        public ImageSource UncheckSource
        {
            get { return (ImageSource)GetValue(UncheckSourceProperty); }
            set { SetValue(UncheckSourceProperty, value); }
        }

        public static readonly DependencyProperty CheckSourceProperty =
DependencyProperty.Register("CheckSource", typeof(ImageSource), typeof(MRadioButton), new PropertyMetadata(null));

        public ImageSource CheckSource
        {
            get { return (ImageSource)GetValue(CheckSourceProperty); }
            set { SetValue(CheckSourceProperty, value); }
        }

        public static readonly DependencyProperty DisabledSourceProperty =
DependencyProperty.Register("DisabledSource", typeof(ImageSource), typeof(MRadioButton), new PropertyMetadata(null));

        public ImageSource DisabledSource
        {
            get { return (ImageSource)GetValue(DisabledSourceProperty); }
            set { SetValue(DisabledSourceProperty, value); }
        }

        /// <summary>
        /// Registered with FrameworkPropertyMetadata and no options, which gives the same null
        /// default as the other four and adds no flags.
        /// </summary>
        public static readonly DependencyProperty NormalSourceProperty =
DependencyProperty.Register("NormalSource", typeof(ImageSource), typeof(MRadioButton), new FrameworkPropertyMetadata(null));

        public ImageSource NormalSource
        {
            get { return (ImageSource)GetValue(NormalSourceProperty); }
            set { SetValue(NormalSourceProperty, value); }
        }
    }
}
