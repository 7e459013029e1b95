using System;
using System.ComponentModel;

namespace IxlaRix.Model
{
    /// <summary>
    /// Only IsReaded raises a change notification; the view does not see changes to Content or
    /// MsgId after binding.
    /// </summary>
    public class MessageModel : INotifyPropertyChanged
    {
        public String Content { get; set; }

        public String MsgId { get; set; }

        private Boolean isReaded { get; set; }

        public Boolean IsReaded
        {
            get
            {
                return this.isReaded;
            }

            set
            {
                // Raises even when the value is unchanged.
                this.isReaded = value;
                this.RaisePropertyChanged("IsReaded");
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
