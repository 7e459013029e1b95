/*
 * A ListView that re-raises each wheel event as a bubbling MouseWheel with itself as source, so
 * its ancestors also get the scroll input.
 */
using System.Windows;
using System.Windows.Controls;

namespace MControls.Controls
{
    public class MListView : ListView
    {
        protected override void OnPreviewMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
        {
            System.Windows.Input.MouseWheelEventArgs arg = new System.Windows.Input.MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            arg.RoutedEvent = UIElement.MouseWheelEvent;
            arg.Source = this;
            this.RaiseEvent(arg);
        }
    }
}
