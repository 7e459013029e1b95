/*
 * Represents a folder node in a tree of share cards. The constructor gives every node its own
 * FolderId and an empty Children collection, so children can be added without a null check. Only
 * IsSelected raises PropertyChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace IxlaRix.Model
{
    public class ShareCardTreeModel: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public ShareCardTreeModel()
        {
            // Each instance gets a new GUID string. A loaded folder keeps its stored id only if
            // FolderId is assigned after construction.
            this.FolderId = System.Guid.NewGuid().ToString();
            this.Children = new ObservableCollection<ShareCardTreeModel>();
            // No handler can be attached yet, so this set notifies no one.
            this.IsSelected = false;
        }
        /// <summary>
        /// 名片夹Id
        /// </summary>
        public string FolderId { get; set; }

        /// <summary>
        /// 名片夹名称
        /// </summary>
        public string FolderName { get; set; }

        /// <summary>
        /// 子集
        /// </summary>
        public ObservableCollection<ShareCardTreeModel> Children { get; set; }

        /// <summary>
        /// This is not set in the constructor, so it starts as the enum's zero value.
        /// </summary>
        public NodeTypes NodeType { get; set; }

        private Boolean isSelected { get; set; } = false;
        public Boolean IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                this.isSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }
    }
}
