/*
 * Lets the user move a window by pressing the left mouse button on the element the behavior is
 * attached to. On attach it finds the host window once and, if there is one, calls its DragMove on
 * each left-button press; detaching removes the handler.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace MControls.Behaviors
{
    public class DragBehavior : Behavior<FrameworkElement>
    {
        private Window _parentWindow;
        protected override void OnAttached()
        {
            base.OnAttached();
            _parentWindow = GetParentWindow(AssociatedObject);
            // With no window found at attach time, no handler is added, so the element never
            // drags.
            if (_parentWindow == null) return;
            AssociatedObject.PreviewMouseLeftButtonDown += _associatedObject_MouseLeftButtonDown;
        }

        private void _associatedObject_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _parentWindow.DragMove();
        }

        private static Window GetParentWindow(DependencyObject attachedElement)
        {
            return Window.GetWindow(attachedElement);
        }

        protected override void OnDetaching()
        {
            base.AssociatedObject.PreviewMouseLeftButtonDown -= _associatedObject_MouseLeftButtonDown;
            _parentWindow = null;
        }

    }
}
