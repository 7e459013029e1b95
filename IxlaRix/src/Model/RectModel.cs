/*
 * Holds a named rectangle's position, size and integer identify type. Each setter stores the value
 * and passes its property name to RaisePropertyChanged, with no change check or range check. A
 * negative Width is stored as given.
 */
using MToolKit.MVVM.Framework;

namespace IxlaRix.Model
{
    public class RectModel : ObservableObject
    {
        /// <summary>
        /// New instances start with this name and zero geometry.
        /// </summary>
        private string name = "默认框";
        private double x = 0;
        private double y = 0;
        private double width = 0;
        private double height = 0;
        private int identifyType = 0;


        public string Name { get => name; set { name = value; RaisePropertyChanged("Name"); } }
        public double X { get => x; set { x = value; RaisePropertyChanged("X"); } }
        public double Y { get => y; set { y = value; RaisePropertyChanged("Y"); } }
        public double Width { get => width; set { width = value; RaisePropertyChanged("Width"); } }
        public double Height { get => height; set { height = value; RaisePropertyChanged("Height"); } }
        public int IdentifyType { get => identifyType; set { identifyType = value; RaisePropertyChanged("IdentifyType"); } }
    }
}
