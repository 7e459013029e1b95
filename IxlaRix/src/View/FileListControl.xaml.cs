/*
 * Code-behind for a control that shows captured card images either as one list (Pictures) or as
 * two lists of fronts and backs, each bound through a dependency property. Delete buttons remove
 * the clicked item, pass it to MainVM.CardShootDelete (always in the paired lists, only in scan
 * mode for the single list), then refresh the counts and the 1-based Index strings on
 * BusinessCardScanVM through UpdateCollectionIndex. In the paired lists, deleting one side also
 * removes the item at the same position on the other side when one exists. Rotate buttons turn an
 * item's image by 90 degrees, and the front and back lists scroll together.
 */
using MControls.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxlaRix.Model;
using IxlaRix.ViewModel;

namespace IxlaRix.View
{
    /// <summary>
    /// FileListControl.xaml 的交互逻辑
    /// </summary>
    public partial class FileListControl:UserControl
    {
        #region 依赖属性

        /// <summary>
        /// Registered with a null default, so the collection has to come from a binding or a setter
        /// before delete_Click can use it.
        /// </summary>
        public static readonly DependencyProperty PicturesProperty =
        DependencyProperty.Register("Pictures", typeof(ObservableCollection<CardProcessModel>), typeof(FileListControl), new PropertyMetadata(null));

        public ObservableCollection<CardProcessModel> Pictures
        {
            get { return (ObservableCollection<CardProcessModel>)GetValue(PicturesProperty); }
            set { SetValue(PicturesProperty, value); }
        }
        /// <summary>
        /// FrontPictures and BackPictures hold the front and back images paired by position: item i of one belongs with
        /// item i of the other.
        /// </summary>
        public static readonly DependencyProperty FrontPicturesProperty =
        DependencyProperty.Register("FrontPictures", typeof(ObservableCollection<CardProcessModel>), typeof(FileListControl), new PropertyMetadata(null));

        public ObservableCollection<CardProcessModel> FrontPictures
        {
            get { return (ObservableCollection<CardProcessModel>)GetValue(FrontPicturesProperty); }
            set { SetValue(FrontPicturesProperty, value); }
        }
        /// <summary>
        /// BackPictures may be null or empty; both delete handlers treat either case as having no
        /// backs.
        /// </summary>
        public static readonly DependencyProperty BackPicturesProperty =
        DependencyProperty.Register("BackPictures", typeof(ObservableCollection<CardProcessModel>), typeof(FileListControl), new PropertyMetadata(null));

        public ObservableCollection<CardProcessModel> BackPictures
        {
            get { return (ObservableCollection<CardProcessModel>)GetValue(BackPicturesProperty); }
            set { SetValue(BackPicturesProperty, value); }
        }
        #endregion

        public FileListControl()
        {
            InitializeComponent();
        }

        #region 按钮点击事件
        /// <summary>
        /// Deletes from the single list. In scan mode the item goes to CardShootDelete before
        /// leaving Pictures; in both modes the count and 1-based numbering are then refreshed.
        /// </summary>
        private void delete_Click(object sender, RoutedEventArgs e)
        {
            var vm = ViewModelLocator.GetInstance().BusinessCardScanVM;
            // The button's DataContext is the list item its template was built for.
            var data = (sender as Button).DataContext as CardProcessModel;
            // Scan mode reports the deletion to MainVM before removing the item; edit mode only
            // removes it from Pictures.
            if (vm.IsCardScan)
            {
                ViewModelLocator.GetInstance().MainVM.CardShootDelete(Pictures.FirstOrDefault(x => x == data));
                Pictures.Remove(Pictures.FirstOrDefault(x => x == data));
            }
            else
            {
                //编辑状态删除
                string picId = ViewModelLocator.GetInstance().MainVM.CompleteCard[vm.Cards[vm.Cards.Count - 1].Path].CardId;
                Pictures.Remove(Pictures.FirstOrDefault(x => x == data));
            }
            vm.ImgCurrCount = Pictures.Count.ToString();
            UpdateCollectionIndex(Pictures);

            // The empty check reads vm.Cards, not Pictures. When vm.Cards is empty the picture
            // flag is cleared, and in scan mode attach scanning is also turned off.
            if (vm.Cards.Count == 0)
            {
                vm.IsHavePicture = false;
                if (vm.IsCardScan)
                    vm.IsAllowAttachScan = false;
            }
        }
        private void turnLeft_Click(object sender, RoutedEventArgs e)
        {
            // Walks the item template: the button's StackPanel, then its Grid, then the Grid's
            // first child Border, then that Border's Grid, whose first child is the Image. Any
            // change to that layout breaks this lookup.
            var stackPanel = (sender as Button).Parent as StackPanel;
            var grid = stackPanel.Parent as Grid;
            var border = grid.Children[0] as Border;
            var borderGrid = border.Child as Grid;
            Image image = borderGrid.Children[0] as Image;
            PictureModel model = (sender as Button).DataContext as PictureModel;
            // The angle accumulates without wrapping: four clicks from 0 give -360. Positive angles
            // turn clockwise in WPF, so turning left lowers the angle.
            model.CurrentAngle -= 90;
            // A new transform replaces the old one and uses the accumulated angle, so the rotation
            // shown is absolute rather than added to the previous one.
            RotateTransform rt = new RotateTransform(model.CurrentAngle);
            image.RenderTransform = rt;
        }
        private void turnRight_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same template walk as turnLeft_Click.
            var stackPanel = (sender as Button).Parent as StackPanel;
            var grid = stackPanel.Parent as Grid;
            var border = grid.Children[0] as Border;
            var borderGrid = border.Child as Grid;
            Image image = borderGrid.Children[0] as Image;
            PictureModel model = (sender as Button).DataContext as PictureModel;
            // The angle increases here, e.g. 0, 90, 180: clockwise.
            model.CurrentAngle += 90;
            RotateTransform rt = new RotateTransform(model.CurrentAngle);
            image.RenderTransform = rt;
        }
        private void DelFrontPictures_Click(object sender, RoutedEventArgs e)
        {
            var vm = ViewModelLocator.GetInstance().BusinessCardScanVM;
            var data = (sender as Button).DataContext as CardProcessModel;
            // With no backs there is nothing to pair, so only the front is deleted.
            if (BackPictures == null || BackPictures.Count == 0)
            {
                ViewModelLocator.GetInstance().MainVM.CardShootDelete(FrontPictures.FirstOrDefault(x => x == data));
                FrontPictures.Remove(FrontPictures.FirstOrDefault(x => x == data));
                vm.ImgFrontCurrCount = FrontPictures.Count.ToString();
                UpdateCollectionIndex(FrontPictures);
            }
            else
            {
                // When the front's index is at or past the back count, it has no partner. For
                // example, with 3 backs, a front at index 3 is removed alone.
                if (BackPictures.Count <= FrontPictures.IndexOf(FrontPictures.FirstOrDefault(x => x == data)))
                {
                    ViewModelLocator.GetInstance().MainVM.CardShootDelete(FrontPictures.FirstOrDefault(x => x == data));
                    FrontPictures.Remove(FrontPictures.FirstOrDefault(x => x == data));

                    vm.ImgFrontCurrCount = FrontPictures.Count.ToString();
                    UpdateCollectionIndex(FrontPictures);
                }
                else
                {
                    // In the paired case only the front item goes to CardShootDelete, but its
                    // partner is also removed. For example, deleting front index 1 with 3 backs
                    // also removes back index 1, so the remaining items stay paired by position.
                    ViewModelLocator.GetInstance().MainVM.CardShootDelete(FrontPictures.FirstOrDefault(x => x == data));
                    // The back goes first because its index is read from FrontPictures, which the
                    // next line shrinks.
                    BackPictures.Remove(BackPictures[FrontPictures.IndexOf(FrontPictures.FirstOrDefault(x => x == data))]);
                    FrontPictures.Remove(FrontPictures.FirstOrDefault(x => x == data));

                    vm.ImgFrontCurrCount = FrontPictures.Count.ToString();
                    UpdateCollectionIndex(FrontPictures);

                    vm.ImgBackCurrCount = BackPictures.Count.ToString();
                    UpdateCollectionIndex(BackPictures);
                }
            }
            // The flag is cleared only when both sides are empty.
            if ((BackPictures == null || BackPictures.Count == 0) && FrontPictures.Count == 0)
                vm.IsHavePicture = false;

        }
        /// <summary>
        /// Mirror of DelFrontPictures_Click with front and back swapped.
        /// </summary>
        private void DelBackPictures_Click(object sender, RoutedEventArgs e)
        {
            // Same steps as the front handler, except that in the paired case the front partner is
            // removed first, because its index is read from BackPictures.
            var vm = ViewModelLocator.GetInstance().BusinessCardScanVM;
            var data = (sender as Button).DataContext as CardProcessModel;
            if (FrontPictures == null || FrontPictures.Count == 0)
            {
                ViewModelLocator.GetInstance().MainVM.CardShootDelete(BackPictures.FirstOrDefault(x => x == data));
                BackPictures.Remove(BackPictures.FirstOrDefault(x => x == data));
                vm.ImgBackCurrCount = BackPictures.Count.ToString();
                UpdateCollectionIndex(BackPictures);

            }
            else if (FrontPictures.Count <= BackPictures.IndexOf(BackPictures.FirstOrDefault(x => x == data)))
            {
                ViewModelLocator.GetInstance().MainVM.CardShootDelete(BackPictures.FirstOrDefault(x => x == data));
                BackPictures.Remove(BackPictures.FirstOrDefault(x => x == data));

                vm.ImgBackCurrCount = BackPictures.Count.ToString();
                UpdateCollectionIndex(BackPictures);
            }
            else
            {
                ViewModelLocator.GetInstance().MainVM.CardShootDelete(BackPictures.FirstOrDefault(x => x == data));
                FrontPictures.Remove(FrontPictures[BackPictures.IndexOf(BackPictures.FirstOrDefault(x => x == data))]);
                BackPictures.Remove(BackPictures.FirstOrDefault(x => x == data));

                vm.ImgBackCurrCount = BackPictures.Count.ToString();
                UpdateCollectionIndex(BackPictures);

                vm.ImgFrontCurrCount = FrontPictures.Count.ToString();
                UpdateCollectionIndex(FrontPictures);
            }
            if ((FrontPictures == null || FrontPictures.Count == 0) && BackPictures.Count == 0)
                vm.IsHavePicture = false;
        }
        #region 图片序号
        /// <summary>
        /// Rewrites Index in the current order as "1", "2", and so on. For example, after the
        /// second of three items is removed, the remaining two become "1" and "2". It runs after
        /// every removal because removal leaves the old numbers with gaps.
        /// </summary>
        private void UpdateCollectionIndex(ObservableCollection<CardProcessModel> list)
        {
            int index = 1;
            foreach (var ls in list)
            {
                ls.Index = index.ToString();
                index++;
            }
        }
        #endregion
        #endregion

        #region 图片项选中，列表滚动定位显示
        /// <summary>
        /// Keeps the newly selected item visible in its list.
        /// </summary>
        private void lsFront_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            lsFront.ScrollIntoView(lsFront.SelectedItem);
        }
        private void lsBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            lsBack.ScrollIntoView(lsBack.SelectedItem);
        }
        private void ls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ls.ScrollIntoView(ls.SelectedItem);
        }
        #endregion

        #region 图片列表滚动时同步滚动
        private void lsBack_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The first ScrollViewer found under each list is the one that scrolls it. This
            // handler copies the back list's offset to the front list, and lsFront_ScrollChanged
            // does the reverse, so the two lists stay level row for row.
            ScrollViewer backScroll = UIHelper.FindChildren<ScrollViewer>(lsBack).FirstOrDefault();
            ScrollViewer frontScroll = UIHelper.FindChildren<ScrollViewer>(lsFront).FirstOrDefault();
            frontScroll.ScrollToVerticalOffset(backScroll.VerticalOffset);
        }
        private void lsFront_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer backScroll = UIHelper.FindChildren<ScrollViewer>(lsBack).FirstOrDefault();
            ScrollViewer frontScroll = UIHelper.FindChildren<ScrollViewer>(lsFront).FirstOrDefault();
            backScroll.ScrollToVerticalOffset(frontScroll.VerticalOffset);
        }
        #endregion
    }
}
