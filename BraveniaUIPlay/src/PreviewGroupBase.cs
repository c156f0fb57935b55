/*
 * Base for a group of preview tracks. Initialize forwards to the overridable InitializeCore, where
 * a subclass creates its tracks. Clear disposes every non-null track before emptying the list.
 */
using System.Collections;
using System.Collections.Generic;

namespace Bravenia.UI.Play
{
  /// <summary>
  /// 管理用のグループ
  /// </summary>
  public abstract class PreviewGroupBase : IPreviewGroup
  {
    /// <summary>
    /// リストオブジェクト
    /// </summary>
    private List<IPreviewTrack> m_innerList;

    /// <summary>
    /// 初期化
    /// </summary>
    public PreviewGroupBase()
    {
      m_innerList = new List<IPreviewTrack>();
    }

    public void Initialize(IPreviewTimeline timeline)
    {
      InitializeCore(timeline);
    }

    protected virtual void InitializeCore(IPreviewTimeline timeline)
    {
    }

    #region IPreviewGroup メンバ

    /// <summary>
    /// アイテム登録
    /// </summary>
    /// <param name="item">追加するオブジェクト</param>
    public void Add(IPreviewTrack item)
    {
      // Null and duplicate tracks are accepted; Clear skips nulls when disposing.
      m_innerList.Add(item);
    }

    /// <summary>
    /// アイテム削除
    /// </summary>
    /// <param name="item">削除するオブジェクト</param>
    public void Remove(IPreviewTrack item)
    {
      // Remove takes the track out without disposing it, unlike Clear, so the caller keeps
      // ownership of a removed track.
      m_innerList.Remove(item);
    }

    /// <summary>
    /// アイテムを全部削除
    /// </summary>
    public void Clear()
    {
      foreach (IPreviewTrack track in m_innerList)
      {
        if (null != track)
        {
          track.Dispose();
        }
      }
      m_innerList.Clear();
    }

    #endregion

    #region IEnumerable<IPreviewTrack> メンバ

    /// <summary>
    /// イテレーターの取得
    /// </summary>
    /// <returns></returns>
    public IEnumerator<IPreviewTrack> GetEnumerator()
    {
      // As with any List enumerator, calling Add, Remove or Clear during enumeration makes the
      // next step throw InvalidOperationException.
      return m_innerList.GetEnumerator();
    }

    #endregion

    #region IEnumerable メンバ

    IEnumerator IEnumerable.GetEnumerator()
    {
      return m_innerList.GetEnumerator();
    }

    #endregion
  }
}
