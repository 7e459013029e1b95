/*
 * Extends Button with dependency properties that hold an image and a background brush for the
 * normal, hover and pressed states, a hover foreground, a corner radius and the sizes of an image
 * and a text region. The class reads none of these values itself and adds no behaviour, so they
 * change the look only where a style or template binds to them. Values set in XAML, by styles or
 * by bindings go through the registered properties, and each wrapper only forwards to GetValue and
 * SetValue.
 */
namespace UpdateShell.Resources
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class MButton: Button
    {
        //普通状态的图标
        public static readonly DependencyProperty NormalSourceProperty =
            DependencyProperty.Register( "NormalSource",
                typeof( ImageSource ),
                typeof( MButton ),
                new FrameworkPropertyMetadata() );
        /// <summary>
        /// WPF sets values from XAML and bindings through GetValue and SetValue on the registered
        /// property without calling this wrapper, so any check or side effect added to a setter
        /// here would be skipped for them.
        /// </summary>
        public ImageSource NormalSource
        {
            get { return ( ImageSource )GetValue( NormalSourceProperty ); }
            set { SetValue( NormalSourceProperty, value ); }
        }


        //鼠标悬浮状态的图标
        public static readonly DependencyProperty HoverSourceProperty =
            DependencyProperty.Register( "HoverSource",
                typeof( ImageSource ),
                typeof( MButton ),
                new FrameworkPropertyMetadata()
                );
        public ImageSource HoverSource
        {
            get { return ( ImageSource )GetValue( HoverSourceProperty ); }
            set { SetValue( HoverSourceProperty, value ); }
        }


        //鼠标按下状态的图标
        public static readonly DependencyProperty PressSourceProperty =
            DependencyProperty.Register( "PressSource",
                typeof( ImageSource ),
                typeof( MButton ),
                new FrameworkPropertyMetadata()
                );
        public ImageSource PressSource
        {
            get { return ( ImageSource )GetValue( PressSourceProperty ); }
            set { SetValue( PressSourceProperty, value ); }
        }



        //普通状态的背景色
        public static readonly DependencyProperty NormalBrushProperty =
            DependencyProperty.Register( "NormalBrush",
                typeof( Brush ),
                typeof( MButton ),
                new FrameworkPropertyMetadata()
                );
        /// <summary>
        /// The empty FrameworkPropertyMetadata gives a null default and sets no layout or render
        /// flags, so a change redraws the button only through whatever binds the value.
        /// </summary>
        public Brush NormalBrush
        {
            get { return ( Brush )GetValue( NormalBrushProperty ); }
            set { SetValue( NormalBrushProperty, value ); }
        }


        //鼠标悬浮状态的背景色
        public static readonly DependencyProperty HoverBrushProperty =
            DependencyProperty.Register( "HoverBrush",
                typeof( Brush ),
                typeof( MButton ),
                new FrameworkPropertyMetadata()
                );
        public Brush HoverBrush
        {
            get { return ( Brush )GetValue( HoverBrushProperty ); }
            set { SetValue( HoverBrushProperty, value ); }
        }


        //鼠标按下状态的背景色
        public static readonly DependencyProperty PressBrushProperty =
            DependencyProperty.Register( "PressBrush",
                typeof( Brush ),
                typeof( MButton ),
                new FrameworkPropertyMetadata()
                );
        public Brush PressBrush
        {
            get { return ( Brush )GetValue( PressBrushProperty ); }
            set { SetValue( PressBrushProperty, value ); }
        }


        //鼠标悬浮状态的前景色
        public static readonly DependencyProperty HoverForegroundBrushProperty =
            DependencyProperty.Register( "HoverForegroundBrush",
                typeof( Brush ),
                typeof( MButton ),
                new PropertyMetadata()
                );
        /// <summary>
        /// Registered with plain PropertyMetadata and no default, so it is null until set, like the
        /// image and brush properties above.
        /// </summary>
        public Brush HoverForegroundBrush
        {
            get { return ( Brush )GetValue( HoverForegroundBrushProperty ); }
            set { SetValue( HoverForegroundBrushProperty, value ); }
        }


        //圆角半径
        public static readonly DependencyProperty ButtonCornerRadiusProperty =
            DependencyProperty.Register( "ButtonCornerRadius",
                typeof( CornerRadius ),
                typeof( MButton ),
                new PropertyMetadata( new CornerRadius( 0 ) )
                );
        /// <summary>
        /// Defaults to a radius of 0 on all four corners, giving square corners when no radius is
        /// set.
        /// </summary>
        public CornerRadius ButtonCornerRadius
        {
            get { return ( CornerRadius )GetValue( ButtonCornerRadiusProperty ); }
            set { SetValue( ButtonCornerRadiusProperty, value ); }
        }


        //图标区域的宽度
        public static readonly DependencyProperty ImageRegionWidthProperty =
            DependencyProperty.Register( "ImageRegionWidth",
                typeof( double ),
                typeof( MButton ),
                new PropertyMetadata( 0.0 )
                );
        /// <summary>
        /// The default is written 0.0 because a registered default must already be of the property
        /// type; an int 0 would make registration throw when the class is first used.
        /// </summary>
        public double ImageRegionWidth
        {
            get { return ( double )GetValue( ImageRegionWidthProperty ); }
            set { SetValue( ImageRegionWidthProperty, value ); }
        }


        //图标区域的高度
        public static readonly DependencyProperty ImageRegionHeightProperty =
            DependencyProperty.Register( "ImageRegionHeight",
                typeof( double ),
                typeof( MButton ),
                new PropertyMetadata( 0.0 )
                );
        /// <summary>
        /// Defaults to 0 like ImageRegionWidth, so both image region sizes start at zero until a
        /// style or caller sets them.
        /// </summary>
        public double ImageRegionHeight
        {
            get { return ( double )GetValue( ImageRegionHeightProperty ); }
            set { SetValue( ImageRegionHeightProperty, value ); }
        }

        //文本区域的高度
        public static readonly DependencyProperty TextRegionHeightProperty =
            DependencyProperty.Register( "TextRegionHeight",
                typeof( double ),
                typeof( MButton ),
                new PropertyMetadata( 0.0 )
                );
        /// <summary>
        /// The three size properties accept any double, including negative values and NaN, since
        /// none is registered with a validation callback.
        /// </summary>
        public double TextRegionHeight
        {
            get { return ( double )GetValue( TextRegionHeightProperty ); }
            set { SetValue( TextRegionHeightProperty, value ); }
        }
    }
}
