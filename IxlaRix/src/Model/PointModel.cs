/*
 * Extends RectModel with two doubles, ActualWidth and ActualHeight.
 */
namespace IxlaRix.Model
{
    public class PointModel : RectModel
    {
        public double ActualWidth { get; set; }
        public double ActualHeight { get; set; }
    }
}
