/*
 * Describes one node of a card folder tree, linked to its parent by ParentId. Child nodes sit in
 * an observable collection that tells a bound tree when children are added or removed. Its scalar
 * properties send no change notice.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace IxlaRix.Model
{
    public class CardFolderTreeModel : INotifyPropertyChanged
    {
        #region Constructor
        public CardFolderTreeModel()
        {
            // Starts each node with an empty, non-null child list.
            Children = new ObservableCollection<CardFolderTreeModel>();
            IsFolderChecked = false;
        }
        #endregion

        #region Public Field
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string FolderName { get; set; }
        public ObservableCollection<CardFolderTreeModel> Children { get; set; }
        public bool IsFolderChecked { get; set; }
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
