/*
 * Describes a group with its id, name and Book entries but no children, so it cannot nest. Only
 * IsSelected notifies a bound view.
 */
using System;
using System.ComponentModel;
using static IxlaRix.Model.OrganizationInfoModel;

namespace IxlaRix.Model
{
    public class OrganizationListModel : INotifyPropertyChanged
    {

        public String GroupId { get; set; }
        public String GroupName { get; set; }
        /// <summary>
        /// Book here is OrganizationInfoModel.Book, brought in by the using static directive.
        /// </summary>
        public Book[] Books { get; set; }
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
