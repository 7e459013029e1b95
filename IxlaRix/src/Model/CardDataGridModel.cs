/*
 * Holds one card's data as a row for a data grid. The data covers identity, contact fields, image
 * paths and a text message, stored as plain strings. The three notifying properties each store to
 * a private field and then call RaisePropertyChanged, which raises PropertyChanged only when a
 * handler is attached.
 */
using System.ComponentModel;

namespace IxlaRix.Model
{
    /// <summary>
    /// Only IsCheck, CardThumbPath and IsShowCardMorePopup raise PropertyChanged. The other
    /// properties send no notice, so a bound view does not see later changes to them.
    /// </summary>
    public class CardDataGridModel : INotifyPropertyChanged
    {
        #region Private Field
        /// <summary>
        /// Backing fields for the three notifying properties; they are read and written only
        /// through those properties here.
        /// </summary>
        private bool isCheck;
        private string cardThumbPath;
        private bool isShowCardMorePopup;
        public bool IsCheck
        {
            get
            {
                return isCheck;
            }
            set
            {
                isCheck = value;
                // Raised on every assignment, even when the new value equals the old one, so a
                // binding also refreshes on repeated sets.
                RaisePropertyChanged("IsCheck");
            }
        }
        public string ID { get; set; }
        public string CardID { get; set; }
        public string GroupID { get; set; }
        public string CardVersion { get; set; }
        public string CardThumbPath
        {
            get => cardThumbPath;
            set
            {
                cardThumbPath = value;
                RaisePropertyChanged("CardThumbPath");
            }
        }
        public string CardUserName { get; set; }
        public string CardCompanyName { get; set; }
        public string CardGroupName { get; set; }
        public string CardNote { get; set; }
        public string CardCreateDate { get; set; }
        public string Message { get; set; }
        public string CardForm { get; set; }
        public string CardTo { get; set; }
        public string CardJob { get; set; }
        public string CardPhoneNum { get; set; }
        public string CardCallNum { get; set; }
        public string CardEMail { get; set; }
        public string CardAddress { get; set; }
        public string CardWebsite { get; set; }
        public string CardOther { get; set; }
        /// <summary>
        /// IsAttachment is typed as string, so it carries text rather than a true or false value.
        /// </summary>
        public string IsAttachment { get; set; }
        public string FrontPic { get; set; }
        public string BackPic { get; set; }
        public string[] AttachmentsPic { get; set; }
        #endregion

        #region Public Method
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            // The null-conditional call reads the event once, so with no subscribers nothing
            // happens and no exception is thrown.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Public Field
        public bool IsShowCardMorePopup
        {
            get => isShowCardMorePopup;
            set
            {
                isShowCardMorePopup = value;
                RaisePropertyChanged("IsShowCardMorePopup");
            }
        }
        #endregion
    }
}
