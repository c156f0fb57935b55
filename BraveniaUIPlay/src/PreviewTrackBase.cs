/*
 * Base for a preview track that holds an ordered list of preview sources. Initialize and Dispose
 * forward to the overridable InitializeCore and DisposeCore, and the list members wrap a List
 * directly.
 */
using System.Collections;
using System.Collections.Generic;

namespace Bravenia.UI.Play
{
  public abstract class PreviewTrackBase : IPreviewTrack
  {
    /// <summary>
    /// リストオブジェクト
    /// </summary>
    private List<IPreviewSource> m_innerlist;

    /// <summary>
    /// Initialize
    /// </summary>
    public PreviewTrackBase()
    {
      m_innerlist = new List<IPreviewSource>();
    }

    public void Initialize(IPreviewTimeline timeline)
    {
      InitializeCore(timeline);
    }

    public void Dispose()
    {
      // Dispose only runs DisposeCore; it neither clears the source list nor disposes any source.
      DisposeCore();
    }

    protected virtual void InitializeCore(IPreviewTimeline timeline)
    {
    }

    protected virtual void DisposeCore()
    {
    }

    #region IPreviewSourceList メンバ

    /// <summary>
    /// ソースオブジェクト
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public IPreviewSource this[int index]
    {
      // Unlike the image pool's indexer, an out-of-range index here throws
      // ArgumentOutOfRangeException.
      get { return m_innerlist[index]; }
    }

    /// <summary>
    /// ソース数
    /// </summary>
    public int Count
    {
      get { return m_innerlist.Count; }
    }

    /// <summary>
    /// ソースオブジェクトをリストに登録
    /// </summary>
    /// <param name="source">ソースオブジェクト</param>
    public void Add(IPreviewSource source)
    {
      m_innerlist.Add( source);
    }

    /// <summary>
    /// ソースオブジェクトをリストにまとめて登録
    /// </summary>
    /// <param name="sourceList">ソースオブジェクトのリスト</param>
    public void Add(IList<IPreviewSource> sourceList)
    {
      // A null list throws ArgumentNullException; null entries inside the list are added as they
      // are.
      m_innerlist.AddRange(sourceList);
    }

    /// <summary>
    /// ソースオブジェクトをリストから削除
    /// </summary>
    /// <param name="source">ソースオブジェクト</param>
    public void Remove(IPreviewSource source)
    {
      m_innerlist.Remove(source);
    }

    /// <summary>
    /// リストを全部削除
    /// </summary>
    public void Clear()
    {
      // Clear only empties the list and does not dispose the sources, unlike the group's Clear,
      // which disposes its tracks.
      m_innerlist.Clear();
    }

    #endregion

    #region IEnumerable<IPreviewSource> メンバ

    public IEnumerator<IPreviewSource> GetEnumerator()
    {
      return m_innerlist.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return m_innerlist.GetEnumerator();
    }

    #endregion
  }
}
