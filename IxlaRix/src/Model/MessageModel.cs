using System;
using System.ComponentModel;

namespace IxlaRix.Model
{
    /// <summary>
    /// Only IsRead raises a change notification; the view does not see changes to Content or
    /// MsgId after binding.
    /// </summary>
    public class MessageModel : INotifyPropertyChanged
    {
        public String Content { get; set; }

        public String MsgId { get; set; }

        private Boolean isRead { get; set; }

        public Boolean IsRead
        {
            get
            {
                return this.isRead;
            }

            set
            {
                // Raises even when the value is unchanged.
                this.isRead = value;
                this.RaisePropertyChanged("IsRead");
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
