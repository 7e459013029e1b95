/*
 * Bindable state for the card edit view: the collection of editable rows, whether the attachment
 * area is shown, whether its drop-down is open, and the list of attachment names. Each setter
 * stores the value and then raises a change notice carrying the property's name, so bound controls
 * read the new value.
 */
using MToolKit.MVVM.Framework;
using System.Collections.ObjectModel;
using System.Windows;

namespace IxlaRix.Model
{
    public class CardEditModel: BaseViewModel
    {
        #region 属性
        /// <summary>
        /// 名片编辑选项集合
        /// </summary>
        private ObservableCollection<CardEditItemModel> cardItems = new ObservableCollection<CardEditItemModel>();
        public ObservableCollection<CardEditItemModel> CardItems
        {
            get
            {
                return cardItems;
            }
            set
            {
                cardItems = value;
                RaisePropertyChanged("CardItems");
            }
        }

        /// <summary>
        /// Holds a WPF Visibility rather than a bool, so the view can bind it straight to a
        /// control's Visibility. Until set, it has the enum's zero value, Visible.
        /// </summary>
        private Visibility isAttachItems;
        public Visibility IsAttachItems
        {
            get
            {
                return isAttachItems;
            }
            set
            {
                isAttachItems = value;
                RaisePropertyChanged("IsAttachItems");
            }
        }

        private bool isAttachIsOpen;
        public bool IsAttachIsOpen
        {
            get
            {
                return isAttachIsOpen;
            }
            set
            {
                isAttachIsOpen = value;
                RaisePropertyChanged("IsAttachIsOpen");
            }
        }

        /// <summary>
        /// Starts as an empty collection, so bindings see a list rather than null unless a caller
        /// assigns null.
        /// </summary>
        private ObservableCollection<string> accessories = new ObservableCollection<string>();
        public ObservableCollection<string> Accessories
        {
            get
            {
                return accessories;
            }
            set
            {
                accessories = value;
                RaisePropertyChanged("Accessories");
            }
        }
        #endregion

        #region 函数
        //初始化属性
        protected override void InitializedAttribute()
        {

        }
        //初始化所有命令
        protected override void InitializedCommand()
        {
        }

        /// <summary>
        /// 语言切换
        /// </summary>
        protected override void RegisterLanguageHandle()
        {

        } 
        #endregion
    }
}
