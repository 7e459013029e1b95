/*
 * Supplies attached properties for password boxes: a watermark and corner radius that are only
 * stored, a bindable Password mirror, and a ShowClearBtn switch that gives a button a shared clear
 * command. Setting IsEnableBinding to true hooks PasswordChanged so that user typing is copied
 * into the Password attached property, while a change to that property from a binding is written
 * back into the box. IsUpdating is raised during the copy so the write-back is skipped for the
 * box's own change. The clear command empties the PasswordBox passed as its command parameter.
 */
using MControls.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MControls.Controls
{
    public class PasswordBoxAttach
    {
        #region WaterMark
        /// <summary>
        /// 定义附加属性
        /// "WaterMark" 表示名称
        /// typeof(string) 类型 
        /// typeof(PasswordBoxAttach) 附加属性定义的位置
        /// new PropertyMetadata(null)) 初始值
        /// </summary>
        public static readonly DependencyProperty WaterMarkProperty = DependencyProperty.RegisterAttached("WaterMark", typeof(string), typeof(PasswordBoxAttach), new PropertyMetadata(null));

        public static string GetWaterMark(DependencyObject obj)
        {
            return (string)obj.GetValue(WaterMarkProperty);
        }

        public static void SetWaterMark(DependencyObject obj, string value)
        {
            obj.SetValue(WaterMarkProperty, value);
        }
        #endregion

        #region CornerRadius
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(PasswordBoxAttach), new PropertyMetadata(new CornerRadius()));
        public static CornerRadius GetCornerRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(CornerRadiusProperty, value);
        }
        #endregion

        #region PasswordBoxAttach

        /// <summary>
        /// IsUpdating is per element and is true only between the two SetIsUpdating calls in
        /// Password_PasswordChanged.
        /// </summary>
        public static readonly DependencyProperty IsUpdatingProperty = DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordBoxAttach), new PropertyMetadata(false));
        public static readonly DependencyProperty IsEnableBindingProperty = DependencyProperty.RegisterAttached("IsEnableBinding", typeof(bool), typeof(PasswordBoxAttach), new PropertyMetadata(false, OnIsEnableBindingChanged));

        public static bool GetIsEnableBinding(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnableBindingProperty);
        }

        public static void SetIsEnableBinding(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnableBindingProperty, value);
        }

        public static bool GetIsUpdating(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsUpdatingProperty);
        }

        public static void SetIsUpdating(DependencyObject obj, bool value)
        {
            obj.SetValue(IsUpdatingProperty, value);
        }


        #endregion

        #region ShowClear
        public static readonly DependencyProperty ShowClearBtnProperty = DependencyProperty.RegisterAttached("ShowClearBtn", typeof(bool), typeof(PasswordBoxAttach), new PropertyMetadata(false, OnShowClearBtnChanged));


        public static bool GetShowClearBtn(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowClearBtnProperty);
        }

        public static void SetShowClearBtn(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowClearBtnProperty, value);
        }

        /// <summary>
        /// Runs on every change of the value, whether true or false, and only for an MButton; the
        /// button then handles ClearCommand through the shared binding, which needs the target
        /// PasswordBox as its command parameter.
        /// </summary>
        private static void OnShowClearBtnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MButton m = d as MButton;
            if (m != null)
                m.CommandBindings.Add(ClearCommandBinding);
        }

        #endregion


        #region PasswordProperty
        /// <summary>
        /// 具有依赖,辅助，附加属性的效果
        /// 问题没有具体的值类型
        /// </summary>
        private static void OnIsEnableBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox p = d as PasswordBox;
            if (p != null)
            {
                // Removing first means repeated true values never attach the handler twice, and a
                // false value just leaves it detached.
                p.PasswordChanged -= Password_PasswordChanged;
                if ((bool)e.NewValue)
                {
                    p.PasswordChanged += Password_PasswordChanged;
                }

            }
        }
        /// <summary>
        /// 当用户修改passwordbox的时候需要更新数据源 
        /// </summary>
        private static void Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox p = sender as PasswordBox;
            if (p != null)
            {
                // Comparing first skips the write when the attached value already matches, for
                // example right after OnPasswordChanged has set the box from a binding.
                if (!string.Equals(GetPassword(p), p.Password))
                {
                    // Order matters: the flag must be true while SetPassword runs so
                    // OnPasswordChanged does not assign the same text back to the box, and it is
                    // cleared afterwards so later binding changes reach the box again.
                    SetIsUpdating(p, true);
                    SetPassword(p, p.Password);
                    SetIsUpdating(p, false);
                }
            }
        }
        public static string GetPassword(DependencyObject obj)
        {
            return (string)obj.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject obj, string value)
        {
            obj.SetValue(PasswordProperty, value);
        }

        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
            "Password",
            typeof(string),
            typeof(PasswordBoxAttach),
            new UIPropertyMetadata(null, OnPasswordChanged));

        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var passwordBox = d as PasswordBox;

            if (passwordBox != null)
            {
                if (!GetIsUpdating(passwordBox))
                {
                    // A null value from the binding becomes an empty password; any other value
                    // goes through ToString.
                    passwordBox.Password = e.NewValue == null ? "" : e.NewValue.ToString();
                }
            }
        }
        
        #endregion

        #region  ClearButton


        #region ClearCommandBinding
        public static RoutedUICommand ClearCommand = new RoutedUICommand();
        /// <summary>
        /// Static fields initialize in textual order, so ClearCommand exists before this binding is
        /// built; the static constructor then adds the Executed handler once for the whole type.
        /// </summary>
        private static readonly CommandBinding ClearCommandBinding = new CommandBinding(ClearCommand);
        static PasswordBoxAttach()
        {
            ClearCommandBinding.Executed += clear;
        }

        private static void clear(object sender, ExecutedRoutedEventArgs e)
        {
            // The sender is the button holding the binding, so the box comes from the parameter;
            // any other parameter leaves everything unchanged.
            var passwordBox = e.Parameter as PasswordBox;
            if (passwordBox != null)
                passwordBox.Password = "";
        }
        #endregion

        #endregion

    }

}
