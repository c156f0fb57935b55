/*
 * Walks a list of disc-preview menu folders and raises WatchDiscWorking once for each folder, so
 * screen code can fill in its own data from each folder in turn. The constructor stores the folder
 * list and an order collection. Run then loops over the list, and for each folder it builds a
 * WatchWorkingEventArgs that holds that folder plus the same order collection reference.
 * Subscribers must be attached before Run is called, because the events are raised synchronously
 * inside the loop and nothing is queued for a handler attached later.
 */
using System.Collections.ObjectModel;
using Bravenia.Logic.DiscPreview;


namespace Bravenia.UI.Base
{

    /// <summary> 
    /// 画面から呼ばれて、データセットするクラス
    /// </summary> 
    public class BDJWatchDiscPreviewBindData
    {
        /// <summary> 
        /// データをセットするコンストラクタで初期化します 
        /// </summary> 
        /// <param name="temp">オリジナルのデータ</param> 
        /// <param name="orderCollection">OrderCollection</param> 
        public BDJWatchDiscPreviewBindData(ObservableCollection<DiscPreviewMenuFolder> temp, ObservableCollection<DiscPreviewMenuFolder> orderCollection)
        {
            // Both collections are kept by reference, so changes made by the caller or by an event
            // handler show up in later events of the same Run.
            this.m_DiscPreviewMenuFolderCollection = temp;
            this.m_OrderCollection = orderCollection;
        }

        /// <summary>
        /// メニューフォルダ一覧の格納
        /// </summary>
        private ObservableCollection<DiscPreviewMenuFolder> m_DiscPreviewMenuFolderCollection;

        /// <summary>
        /// OrderCollectionの格納
        /// </summary>
        private ObservableCollection<DiscPreviewMenuFolder> m_OrderCollection;

        /// <summary> 
        /// 開始のイベント 
        /// </summary> 
        public event WatchDiscWorkingEventHandler WatchDiscWorking;

        /// <summary> 
        /// 開始処理 
        /// </summary> 
        public void Run()
        {
            // Count is read on each pass. An empty list raises no events, and a null list throws
            // here.
            for (int i = 0; i < this.m_DiscPreviewMenuFolderCollection.Count; i++)
            {
                this.OnWatchDiscWorking(
                    new WatchWorkingEventArgs(m_DiscPreviewMenuFolderCollection[i], m_OrderCollection));
            }
        }

        protected virtual void OnWatchDiscWorking(WatchWorkingEventArgs e)
        {
            // With no subscribers the call does nothing. A subclass can override this method to
            // intercept each folder before the event is raised.
            if (WatchDiscWorking != null)
                this.WatchDiscWorking(this, e);
        }
    }

    /// <summary>
    /// データを渡すためのクラスです
    /// </summary>
    public class WatchWorkingEventArgs : System.EventArgs
    {
        /// <summary>
        /// データをセット
        /// </summary>
        /// <param name="menuFolderItem">メニューフォルダ</param>
        /// <param name="orderCollection">OrderCollection</param>
        public WatchWorkingEventArgs(DiscPreviewMenuFolder menuFolderItem, ObservableCollection<DiscPreviewMenuFolder> orderCollection)
        {
            // Only getters are exposed, so the folder and the collection cannot be swapped after
            // construction.
            this.m_MenuFolderItem = menuFolderItem;
            this.m_OrderCollection = orderCollection;
        }

        /// <summary>
        /// OrderCollectionの参照先を作成
        /// </summary>
        public ObservableCollection<DiscPreviewMenuFolder> OrderCollection
        {
            get
            {
                return this.m_OrderCollection;
            }
        }

        /// <summary>
        /// OrderCollectionの格納
        /// </summary>
        private ObservableCollection<DiscPreviewMenuFolder> m_OrderCollection;

        /// <summary>
        /// MenuFolderItemの参照先を作成
        /// </summary>
        public DiscPreviewMenuFolder MenuFolderItem
        {
            get
            {
                return this.m_MenuFolderItem;
            }
        }

        /// <summary>
        /// MenuFolderItemの格納
        /// </summary>
        private DiscPreviewMenuFolder m_MenuFolderItem;

    }

}
