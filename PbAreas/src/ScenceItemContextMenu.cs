/*
 * Builds a three-item scene menu in code and re-raises each item's Click as the menu's own event,
 * with the menu as sender, so callers subscribe to the menu rather than to the items. The comment
 * item is shown or hidden by SetStoryBoardUIType and enabled or disabled through the
 * CanInputComment dependency property. The adjust item is enabled or disabled by
 * SetADJButtonEnable.
 */
using System.Windows;
using System.Windows.Controls;

namespace PbAreas
{
    /// <summary>
    /// The context menu of a scene on a story board: play the scene, adjust the scene, and
    /// (on the text story board) input a comment.
    /// </summary>
    public class ScenceItemContextMenu : ContextMenu
    {
        /// <summary>
        /// The default is true, matching the new comment item, which starts enabled; the callback
        /// runs only on changes, so the default itself never touches the item.
        /// </summary>
        public static readonly DependencyProperty CanInputCommentProperty =
            DependencyProperty.Register("CanInputComment", typeof(bool), typeof(ScenceItemContextMenu),
                new PropertyMetadata(true, OnCanInputCommentChanged));

        private readonly MenuItem m_PlayItem;
        private readonly MenuItem m_AdjustItem;
        private readonly MenuItem m_CommentItem;

        public event RoutedEventHandler PlayMenuClick;
        public event RoutedEventHandler ScenceAdjustMenuClick;
        public event RoutedEventHandler ScenceCommentInputMenuClick;

        public ScenceItemContextMenu()
        {
            m_PlayItem = AddItem("Play", OnPlayClick);
            m_AdjustItem = AddItem("Adjust Scene", OnAdjustClick);
            m_CommentItem = AddItem("Input Comment", OnCommentClick);
        }

        public bool CanInputComment
        {
            get { return (bool)GetValue(CanInputCommentProperty); }
            set { SetValue(CanInputCommentProperty, value); }
        }

        private static void OnCanInputCommentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ScenceItemContextMenu menu = (ScenceItemContextMenu)d;
            menu.m_CommentItem.IsEnabled = (bool)e.NewValue;
        }

        /// <summary>The timeline story board has no comments, so its menu shows no comment item.</summary>
        public void SetStoryBoardUIType(StoryBoardUIEnum type)
        {
            // Collapsed rather than hidden, so the item takes no room; every other type makes it
            // visible again.
            m_CommentItem.Visibility = type == StoryBoardUIEnum.TimeLineDefaultView ? Visibility.Collapsed : Visibility.Visible;
        }

        public void SetADJButtonEnable(bool isEnable)
        {
            m_AdjustItem.IsEnabled = isEnable;
        }

        private MenuItem AddItem(string header, RoutedEventHandler handler)
        {
            MenuItem item = new MenuItem();
            item.Header = header;
            item.Click += handler;
            Items.Add(item);
            return item;
        }

        private void OnPlayClick(object sender, RoutedEventArgs e)
        {
            // With no subscriber the event is null and the click does nothing; the item's
            // RoutedEventArgs is passed on unchanged.
            if (PlayMenuClick != null) PlayMenuClick(this, e);
        }

        private void OnAdjustClick(object sender, RoutedEventArgs e)
        {
            if (ScenceAdjustMenuClick != null) ScenceAdjustMenuClick(this, e);
        }

        private void OnCommentClick(object sender, RoutedEventArgs e)
        {
            if (ScenceCommentInputMenuClick != null) ScenceCommentInputMenuClick(this, e);
        }
    }
}
