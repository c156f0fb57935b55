/*
 * Feeds a large ObservableCollection to a MaterialListView in stages. One shared instance,
 * obtained through GetListViewControler, binds the first 200 items at once and parks the rest in a
 * private list. A WinForms timer then moves the parked items back into the bound list in chunks of
 * insertUnit every 500 ms. When every item is back, or at once if the list was small enough to
 * bind directly, the callback target is told that binding finished. If the call came through
 * ChangeDisplayMode, it is told instead that the display mode change finished. The callback, the
 * unit, the mode flag and both lists stay on the instance between calls.
 */
using Bravenia.Model;
using Bravenia.UI.ResourceLoad;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace Bravenia.UI.Base
{
    public class ListViewControler
    {
        /// <summary>
        /// Created lazily on first request with no locking.
        /// </summary>
        private static ListViewControler m_ListViewControler;

        /// <summary>
        /// Items taken out of the bound list and waiting to be added back; they leave from the
        /// front, so the original order is restored.
        /// </summary>
        private ObservableCollection<MediaFileProperty> m_midDataList = new ObservableCollection<MediaFileProperty>();
        private IListViewControl m_CallBackTarget;
        /// <summary>
        /// Number of parked items moved back per timer tick.
        /// </summary>
        private int m_InsertUnit;
        /// <summary>
        /// Created once and reused by later binds; a WinForms timer raises Tick on the UI message
        /// loop, so OnInsertData runs on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer m_InsertDataTimer;
        private ObservableCollection<MediaFileProperty> m_DataSourceList;
        /// <summary>
        /// Set only by ChangeDisplayMode. It picks the completion callback and, on the direct path,
        /// whether thumbnails are cleared. It is reset when that callback fires.
        /// </summary>
        private bool m_isChangeDisplayMode = false;

        private ListViewControler()
        {
        }

        /// <summary>
        /// Returns the shared instance, creating it on the first call; null is returned only if
        /// creation throws.
        /// </summary>
        public static ListViewControler GetListViewControler()
        {
            try
            {
                if (ListViewControler.m_ListViewControler == null)
                {
                    ListViewControler.m_ListViewControler = new ListViewControler();
                }
                return ListViewControler.m_ListViewControler;
            }

            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 巨大なListViewにバインドする
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="callBackTartget"></param>
        public void BindlargeData(MaterialListView targetListView, ObservableCollection<MediaFileProperty> dataList, IListViewControl callBackTartget, DisplayModel currentModel, int insertUnit)
        {
            // Items still parked from an earlier bind go back to their own list before the new
            // list is taken, so its timer neither drops them nor adds them to the new list.
            if (m_InsertDataTimer != null)
            {
                m_InsertDataTimer.Stop();
            }
            if (m_DataSourceList != null)
            {
                foreach (MediaFileProperty prop in m_midDataList)
                {
                    m_DataSourceList.Add(prop);
                }
            }
            m_midDataList.Clear();
            this.m_CallBackTarget = callBackTartget;
            m_DataSourceList = dataList;
            m_InsertUnit = insertUnit;
            // Batching only starts when the list is larger than insertUnit and larger than the
            // first batch, which is always a fixed 200 items, so the index 200 always exists
            // while items are parked.
            if (m_DataSourceList.Count > m_InsertUnit && m_DataSourceList.Count > 200)
            {
                m_midDataList.Clear();

                // Example: with 1000 items, resetCount is 800; removing at the fixed index 200
                // each time moves items 200 to 999 into the parked list in order and leaves 200
                // bound.
                int resetCount = m_DataSourceList.Count - 200;
                for (int i = 0; i < 200; i++)
                {
                    // On this path every item gets the current mode and a cleared thumbnail,
                    // whether or not the display mode is changing.
                    m_DataSourceList[i].PlayModel = currentModel;
                    m_DataSourceList[i].ThumbNail = null;
                }
                for (int i = 0; i < resetCount; i++)
                {
                    m_DataSourceList[200].PlayModel = currentModel;
                    m_DataSourceList[200].ThumbNail = null;
                    m_midDataList.Add(m_DataSourceList[200]);
                    m_DataSourceList.RemoveAt(200);
                }

                // Bound through a Binding to the collection object itself, so later Add calls on
                // it from the timer show up in the view.
                Binding bindding = new Binding();
                bindding.Source = m_DataSourceList;
                BindingOperations.SetBinding(targetListView, MaterialListView.ItemsSourceProperty, bindding);

                // The handler is attached only when the timer is first created, so repeated binds
                // do not attach it twice.
                if (m_InsertDataTimer == null)
                {
                    this.m_InsertDataTimer = new System.Windows.Forms.Timer();
                    this.m_InsertDataTimer.Tick += new System.EventHandler(this.OnInsertData);
                    this.m_InsertDataTimer.Interval = 500;
                }
                // Layout is forced for the first 200 items before the timer starts adding more.
                targetListView.UpdateLayout();
                this.m_InsertDataTimer.Start();
            }
            else
            {
                // Small lists are bound directly; thumbnails are cleared only when the display
                // mode is changing.
                foreach (MediaFileProperty prop in m_DataSourceList)
                {
                    prop.PlayModel = currentModel;
                    if (m_isChangeDisplayMode)
                    {
                        prop.ThumbNail = null;
                    }
                }
                // On this path the completion callback runs synchronously before BindlargeData
                // returns.
                targetListView.ItemsSource = m_DataSourceList;
                if (m_isChangeDisplayMode)
                {
                    m_isChangeDisplayMode = false;
                    m_CallBackTarget.ChangeDisplayModelCompleted();
                    return;
                }
                else
                {
                    m_CallBackTarget.BindDataCompleted();
                }
            }
        }

        /// <summary>
        /// Each tick moves min(parked count, m_InsertUnit) items; with 800 parked and a unit of 300
        /// that is 300, 300 and then 200 over three ticks, followed by the callback.
        /// </summary>
        private void OnInsertData(object sender, System.EventArgs e)
        {
            // Stopping the timer first keeps the next tick from starting until this batch is added
            // and the timer is restarted.
            m_InsertDataTimer.Stop();
            int insertCount = 0;
            if (m_midDataList.Count > m_InsertUnit)
            {
                insertCount = m_InsertUnit;
            }
            else
            {
                insertCount = m_midDataList.Count;
            }
            for (int i = 0; i < insertCount; i++)
            {
                m_DataSourceList.Add(m_midDataList[0]);
                m_midDataList.RemoveAt(0);
            }
            // The timer is restarted only while items remain; the last tick fires the completion
            // callback instead.
            if (m_midDataList.Count > 0)
            {
                m_InsertDataTimer.Start();
            }
            else
            {
                if (m_isChangeDisplayMode)
                {
                    m_isChangeDisplayMode = false;
                    m_CallBackTarget.ChangeDisplayModelCompleted();
                    return;
                }
                else
                {
                    m_CallBackTarget.BindDataCompleted();
                }
            }
        }

        /// <summary>
        /// 指定データにてListView更新
        /// </summary>
        /// <param name="targetListView"></param>
        /// <param name="dataList"></param>
        /// <param name="callBackTartget"></param>
        /// <param name="currentModel"></param>
        /// <param name="insertUnit"></param>
        public void ChangeDisplayMode(MaterialListView targetListView, ObservableCollection<MediaFileProperty> dataList, IListViewControl callBackTartget, DisplayModel currentModel, int insertUnit)
        {
            // Set before binding so that either path, direct or timed, reports
            // ChangeDisplayModelCompleted rather than BindDataCompleted.
            m_isChangeDisplayMode = true;
            BindlargeData(targetListView, dataList, callBackTartget, currentModel, insertUnit);
        }
    }
}
