/*
 * Bindable row for the card edit form, holding the drop-down choices, the chosen entry and the
 * text value. SelectItem and TypeValue raise a change notice by name when set. TypeCollection does
 * not, so assigning a whole new list is not signalled to bindings, while adding to or removing
 * from the existing list is seen through the collection's own events.
 */
using MToolKit.MVVM.Framework;
using System.Collections.ObjectModel;

namespace IxlaRix.Model
{
    public class CardEditItemModel: BaseViewModel
    {
        #region 属性
        /// <summary>
        /// 下拉框集合
        /// </summary>
        private ObservableCollection<string> typeCollection = new ObservableCollection<string>();
        public ObservableCollection<string> TypeCollection
        {
            get
            {
                return typeCollection;
            }
            set
            {
                typeCollection = value;
            }
        }
        /// <summary>
        /// 单选中的选项
        /// </summary>
        private string selectItem;
        public string SelectItem
        {
            get
            {
                return selectItem;
            }
            set
            {
                selectItem = value;
                // The string must match the property name exactly, or bindings to SelectItem will
                // not refresh.
                RaisePropertyChanged("SelectItem");
            }
        }

        private string typeValue;
        /// <summary>
        /// 文本内容
        /// </summary>
        public string TypeValue
        {
            get { return typeValue; }
            set { typeValue = value; RaisePropertyChanged("TypeValue"); }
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
