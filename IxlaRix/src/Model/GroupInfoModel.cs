/*
 * Describes a group folder with its parent id, child groups and default flag; FolderName and
 * IsSelected notify a bound view on each set, while the rest do not.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace IxlaRix.Model
{
    public class GroupInfoModel : INotifyPropertyChanged
    {
        #region Private Filed
        public string FolderId { get; set; }
        /// <summary>
        /// Private auto-properties serve as the backing stores for FolderName and IsSelected.
        /// </summary>
        private string folderName { get; set; }
        public string FolderName
        {
            get
            {
                return folderName;
            }
            set
            {
                folderName = value;
                RaisePropertyChanged("FolderName");
            }
        }
        public string ParentFolderId { get; set; }
        /// <summary>
        /// A plain List with no initializer, so it stays null until assigned, and adding to it
        /// sends no notice to a view.
        /// </summary>
        public List<GroupInfoModel> Children { get; set; }
        public bool IsDefaultFolder { get; set; }
        private bool isSelected { get; set; }
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        #endregion

        #region Public Method
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
