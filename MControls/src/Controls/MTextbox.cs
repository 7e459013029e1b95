/*
 * Extends the text box with a watermark, a corner radius, a digits-only mode, a byte-based length
 * limit and a shared routed command that empties the text. In digits-only mode, typed text, pasted
 * data and the Space key are filtered in preview handlers before the box applies them, and the
 * input method is turned off on first focus. The length limit is checked in the same text-input
 * handler, after the digit check. Mouse-wheel previews are re-raised as a new MouseWheel event
 * from the box.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MControls.Controls
{
    public class MTextbox : TextBox
    {
        #region Constructor
        // The command and its class binding are made once for all text boxes; clear acts on the sender.
        static MTextbox()
        {
            clearCommand = new RoutedCommand("ClearCommand", typeof(MTextbox));
            CommandBinding commandBinding = new CommandBinding(clearCommand, new ExecutedRoutedEventHandler(clear));
            // Binding at class level means every instance handles ClearCommand without its own
            // CommandBindings entry, and the handler receives the box as its sender.
            CommandManager.RegisterClassCommandBinding(typeof(MTextbox), commandBinding);
        }
        #endregion

        /// <summary>
        /// WaterMark and CornerRadius are only stored here; IsDigitalTextBox is read in the focus,
        /// key and text-input handlers, and a MaxInputLength of 0 or below turns the byte limit
        /// off.
        /// </summary>
        public static readonly DependencyProperty WaterMarkProperty = DependencyProperty.Register("WaterMark", typeof(string), typeof(MTextbox), new PropertyMetadata(null));
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(MTextbox), new PropertyMetadata(new CornerRadius()));
        public static readonly DependencyProperty IsDigitalTextBoxProperty = DependencyProperty.Register("IsDigitalTextBox", typeof(bool), typeof(MTextbox), new PropertyMetadata(false));
        public static readonly DependencyProperty MaxInputLengthProperty = DependencyProperty.Register("MaxInputLength", typeof(int), typeof(MTextbox), new PropertyMetadata(0));
        public string WaterMark
        {
            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }
        }
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        public bool IsDigitalTextBox
        {
            get { return (bool)GetValue(IsDigitalTextBoxProperty); }
            set { SetValue(IsDigitalTextBoxProperty, value); }
        }

        public int MaxInputLength
        {
            get { return (int)GetValue(MaxInputLengthProperty); }
            set { SetValue(MaxInputLengthProperty, value); }
        }

        #region cleartextbox
        private static RoutedCommand clearCommand;
        public static RoutedCommand ClearCommand
        {
            get
            {
                return clearCommand;
            }
        }

        private static void clear(object sender, ExecutedRoutedEventArgs args)
        {
            MTextbox textbox = sender as MTextbox;
            textbox.Text = "";
        }
        #endregion

        // The pasting check is added on the first focus only.
        private bool hasPastingHandler;

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (IsDigitalTextBox && !hasPastingHandler)
            {
                hasPastingHandler = true;
                //① 控制复制性粘贴  
                DataObject.AddPastingHandler(this, (sender, args) =>
                {
                    if (args.DataObject.GetDataPresent(typeof(string)))
                    {
                        string stringCopy = (string)args.DataObject.GetData(typeof(string));
                        if (!isNumeric(stringCopy))
                        {
                            args.CancelCommand();
                        }
                    }
                    else
                    {
                        args.CancelCommand();
                    }
                });

                // The input method stays off for this box even if IsDigitalTextBox is later set to
                // false, since nothing here turns it back on.
                InputMethod.SetIsInputMethodEnabled(this, false);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (IsDigitalTextBox)
            {
                if (e.Key == Key.Space)
                {
                    e.Handled = true;
                }

            }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            if (IsDigitalTextBox)
            {
                // Marking the event handled stops the character, but the length check below still
                // runs and may rewrite Text.
                if (!isNumeric(e.Text))
                {
                    e.Handled = true;
                }
            }

            // Length is counted in bytes of the system default code page, so one character can
            // count as more than one. Example: with MaxInputLength 4, "1234" is 4 bytes, so the
            // next input is refused and Text is cut to its first 4 bytes. Selected text that the
            // input replaces does not count.
            if (MaxInputLength > 0)
            {
                byte[] buffer = Encoding.Default.GetBytes(this.Text);
                int textLength = buffer.Length;
                if (textLength - Encoding.Default.GetByteCount(this.SelectedText) >= MaxInputLength)
                {
                    this.Text = Encoding.Default.GetString(buffer, 0, MaxInputLength);
                    this.Select(this.Text.Length, 0);
                    e.Handled = true;
                }
            }
        }

        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            // Base is not called; a new MouseWheel event with the same device, timestamp and delta
            // is raised from this box, so handlers of the bubbling event see the box as source.
            // The incoming preview is left unhandled.
            MouseWheelEventArgs args = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            args.RoutedEvent = MouseWheelEvent;
            args.Source = this;
            this.RaiseEvent(args);
        }


        /// <summary>
        /// char.IsDigit accepts any Unicode decimal digit, not just 0 to 9, so full-width digits
        /// pass; null or empty returns false, so empty text input is refused in digits-only mode.
        /// </summary>
        private bool isNumeric(string str)
        {
            if (string.IsNullOrEmpty(str))
                return false;
            foreach (char c in str)
            {
                if (!char.IsDigit(c))
                    return false;
            }
            return true;
        }
    }
}
