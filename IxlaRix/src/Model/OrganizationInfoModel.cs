/*
 * Represents one node of an organization tree: a group's ids, name, flags and Book entries, plus
 * child nodes of the same type, so groups nest to any depth. Only IsSelected raises
 * PropertyChanged, so a bound view sees selection changes but not later edits to names, flags,
 * Books or a replaced Children collection. Children still reports its own adds and removes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace IxlaRix.Model
{
    public class OrganizationInfoModel : INotifyPropertyChanged
    {
        public String GroupId { get; set; }
        public String GroupName { get; set; }
        public String CompanyCode { get; set; }
        public String IconSkin { get; set; }
        public Boolean CompanyFlag { get; set; }
        public Boolean AdminFlag { get; set; }
        public Book[] Books { get; set; }
        public ObservableCollection<OrganizationInfoModel> Children { get; set; }
        /// <summary>
        /// Plain data holder with no change notification.
        /// </summary>
        public class Book
        {
            public String BookId { get; set; }
            public String MzNumber { get; set; }
            public String NickName { get; set; }
            public String MobileNumber { get; set; }
            public String CompanyName { get; set; }
            public String CardNum { get; set; }
            public String AvatarID { get; set; }
        }

        public Boolean IsBook { get; set; } = false;
        private Boolean isSelected { get; set; } = false;
        public Boolean IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                // Raises the event on every set, even if the value is unchanged.
                this.isSelected = value;
                this.RaisePropertyChanged("IsSelected");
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
