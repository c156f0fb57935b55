/*
 * Runs a callback once for each DiscPreview menu folder. Run walks the folder list in index order
 * and raises WatchDiscWorking for every folder. Each event carries that folder along with one
 * shared order collection, so subscribers can build the preview one folder at a time.
 */
using System;
using System.Collections.ObjectModel;
using Bravenia.Logic.DiscPreview;


namespace Bravenia.UI.Base
{
    // ＨＤＭＶエディター用ＤｉｓｃＰｒｅｖｉｅｗ作成処理引数
    public class HDMVWatchWorkingEventArgs : EventArgs
    {
        private ObservableCollection<DiscPreviewMenuFolder> m_OrderCollection;   // ＤｉｓｃＰｒｅｖｉｅｗメニューＦＯＬＤＥＲリスト
        private DiscPreviewMenuFolder m_MenuFolderItem;   // ＤｉｓｃＰｒｅｖｉｅｗメニューＦＯＬＤＥＲ

        /// <summary>
        /// Both references are stored as given, with no copy or null check, so handlers see the
        /// caller's own order collection.
        /// </summary>
        public HDMVWatchWorkingEventArgs(DiscPreviewMenuFolder menuFolderItem, ObservableCollection<DiscPreviewMenuFolder> orderCollection)
        {
            m_MenuFolderItem = menuFolderItem;
            m_OrderCollection = orderCollection;
        }

        public ObservableCollection<DiscPreviewMenuFolder> OrderCollection
        {
            get { return m_OrderCollection; }
        }

        public DiscPreviewMenuFolder MenuFolderItem
        {
            get { return m_MenuFolderItem; }
        }
    }

    //----------------------
    // ＨＤＭＶエディターＤｉｓｃＰｒｅｖｉｅｗ作成処理クラス
    //----------------------
    public class HDMVWatchDiscPreviewBindData
    {
        private ObservableCollection<DiscPreviewMenuFolder> m_DiscPreviewMenuFolderCollection;
        private ObservableCollection<DiscPreviewMenuFolder> m_OrderCollection;   // ＤｉｓｃＰｒｅｖｉｅｗメニュー項目リスト
        public event HDMVWatchDiscWorkingEventHandler WatchDiscWorking;
        /// <summary>
        /// Run iterates temp, while orderCollection is passed unchanged to every event.
        /// </summary>
        public HDMVWatchDiscPreviewBindData(ObservableCollection<DiscPreviewMenuFolder> temp, ObservableCollection<DiscPreviewMenuFolder> orderCollection)
        {
            m_DiscPreviewMenuFolderCollection = temp;
            m_OrderCollection = orderCollection;
        }

        //　ＤＩＳＣプレビュー準備処理
        public void Run()
        {
            // Count is read on every pass, so folders added by a handler are also visited. An
            // empty list raises no events.
            for (int lp1 = 0; lp1 < m_DiscPreviewMenuFolderCollection.Count; lp1++)
            {
                OnWatchDiscWorking(new HDMVWatchWorkingEventArgs(m_DiscPreviewMenuFolderCollection[lp1], m_OrderCollection));
            }
        }

        protected virtual void OnWatchDiscWorking(HDMVWatchWorkingEventArgs e)
        {
            // With no subscribers, nothing happens.
            if (WatchDiscWorking != null)
            {
                WatchDiscWorking(this, e);
            }
        }
    }

}
