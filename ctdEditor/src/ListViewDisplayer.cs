using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Timers;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using System.Threading;


using Bravenia.UI.ResourceLoad;
using Bravenia.Logic;

using Temujin.Model;
using Bravenia.Utility;
using Bravenia.Model;






namespace Bravenia.UI.Base
{
    /// <summary>
    /// ListViewのスクロール表示を行います
    /// </summary>
    public class ListViewDisplayer : DispatcherObject
    {
        /// <summary>
        /// Style resource keys for the thumbnail and detail display modes and their hidden
        /// variants.
        /// </summary>
        private const string ThumbnailStyle = "DiskThumbnailMode";
        private const string DetailStyle = "DiskDetailMode";
        private const string HideThumbnailStyle = "HideDiskThumbnailMode";
        private const string HideDetailStyle = "HideDiskDetailMode";

        /// <summary>
        /// ListViewのインスタンス
        /// </summary>
        private ListView m_listView = null;

        /// <summary>
        /// ListView内アイテムの最大数
        /// </summary>
        private int m_rowCount = 0;

        /// <summary>
        /// ListView内アイテムの表示数
        /// </summary>
        private int m_displayCount = 0;

        /// <summary>
        /// ListView内アイテムの表示リソース
        /// </summary>
        private PlaylistData m_CurrentPlayList = null;

        /// <summary>
        /// ListView内アイテムのウィンドウ
        /// </summary>
        private ScrollViewer m_ScrollViewer = null;

        /// <summary>
        /// 更新禁止（ドラッグ対応用)
        /// </summary>
        private bool m_CantResponseScroll = false;

        /// <summary>
        /// 更新禁止（ドラッグ対応用)
        /// </summary>
        public bool CantResponseScroll
        {
            // Write-only; while true, scroll changes are meant to be ignored so that dragging does
            // not trigger a display update.
            set { m_CantResponseScroll = value; }
        }

        /// <summary>
        /// Only written through DisplayModeChanged; nothing in the members shown here reads it.
        /// </summary>
        private bool m_DisplayModeChanged = false;

        /// <summary>
        /// 現在のプレイリストの情報
        /// </summary>
        public PlaylistData CurrentPlayList
        {
            get { return m_CurrentPlayList; }
            set
            {
                //プレイリストが切り替わるときはサムネイルキャッシュをクリヤ
                ClearThumbNail();
                // Setting the playlist always runs ClearThumbNail first, even when the same
                // playlist is assigned again.
                m_CurrentPlayList = value;
            }
        }

        /// <summary>
        /// 表示モードの切替フラグ
        /// </summary>
        public bool DisplayModeChanged
        {
            set { m_DisplayModeChanged = value; }
        }

        /// <summary>
        /// ListView内アイテムの最大
        /// </summary>
        public int RowCount
        {
            get { return m_rowCount; }
        }

        /// <summary>
        /// ListView内アイテムのListViewが作り出すコントロール
        /// </summary>
        public ListView DisplayedListBox
        {
            get { return m_listView; }
        }

        /// <summary>
        /// ListView内アイテムの表示の数
        /// </summary>
        public int DisplayCount
        {
            get { return m_displayCount; }
        }

        /// <summary>
        /// ListView内アイテムの表示の先頭を示すPlaylistDataのリストの配列位置
        /// </summary>
        public int ViewportFirstItem
        {
            get { return m_viewportFirstItem; }
        }


        /// <summary>
        /// プレイリストの情報が切り替わったらサムネイルキャッシュをクリヤ
        /// </summary>
        private void ClearThumbNail()
        {
        }

        /// <summary>
        /// Index into the current playlist's items of the first row in the viewport, exposed
        /// read-only through ViewportFirstItem.
        /// </summary>
        private int m_viewportFirstItem = 0;
        /// <summary>
        /// スクロールサインの変更を行う先が
        /// ユーザーの変更か否かを判定し
        /// OnDisplayChangedを呼び出すか否かを決める
        /// </summary>
        private ScrollChangedEventHandler m_ScrollChangedEventHandler = null;

        /// <summary>
        /// 画面サイズ変更のハンドラ
        /// </summary>
        private SizeChangedEventHandler m_SizeChangedEventHandler = null;

        /// <summary>
        /// 画面Load完了のハンドラ
        /// </summary>
        private RoutedEventHandler m_RoutedEventHandler = null;

        /// <summary>
        /// スクロール表示更新用タイマー
        /// </summary>
        private System.Timers.Timer m_displayTimer = null;

        /// <summary>
        /// スクロール変更イベントの引数
        /// </summary>
        private ScrollChangedEventArgs m_args = null;

        private void OnDisplayCountChanged(int viewportFirstItem, int displayCount)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="window">プロジェクトのウィンドウ</param>
        public ListViewDisplayer(Window window)
        {
        }

        /// <summary>
        /// ListViewのスクロール表示制御を始めます
        /// </summary>
        /// <param name="listview">操作対象のListView</param>
        public void setListView(ListView listview)
        {
        }

        /// <summary>
        /// ListViewの代わりに使うContentEditorを設定する場合はこちら
        /// </summary>
        /// <param name="editor"></param>
        public void setContentEditor(IContentsEditor editor)
        {
        }

        /// <summary>
        /// スクロール位置の変更ハンドラ
        /// </summary>
        /// <param name="sender">イベント発信元</param>
        /// <param name="e">イベント引数</param>
        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        /// <summary>
        /// 更新が必要な時呼び出す
        /// </summary>
        public void ResponseDataChanged()
        {
        }

        /// <summary>
        /// タイマー経過時のハンドラ
        /// </summary>
        /// <param name="sender">イベント発信元</param>
        /// <param name="e">イベント引数</param>
        private void m_displayTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
        }

        /// <summary>
        /// 画面サイズ変中により更新
        /// </summary>
        /// <param name="sender">イベント発信元</param>
        /// <param name="e">イベント引数</param>
        private void listview_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// 画面Load完了
        /// </summary>
        /// <param name="sender">イベント発信元</param>
        /// <param name="e">イベント引数</param>
        private void listview_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// スクロールの一定間隔を開始させます
        /// </summary>
        public void startTimer()
        {
        }
    }
}
