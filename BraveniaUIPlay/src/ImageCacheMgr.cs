/*
 * Keeps a static cache of preview images. InitializeImageCache builds one item per preview source
 * URL and a pool of 20 slots. GetImage then loads a window of items around the requested URL into
 * that pool and returns the pooled item. The pool holds the same item objects as the source list.
 * GetImage returns null until InitializeImageCache has run.
 */
using System;
using System.Collections.Generic;

namespace Bravenia.UI.Play
{
  /// <summary>
  /// Imageキャッシュの管理
  /// </summary>
  internal static class ImageCacheMgr
  {
    /// <summary>
    /// キャッシュ用のImagePool
    /// </summary>
    private static IImagePool m_imagePool = null;
    /// <summary>
    /// ソースのリスト
    /// </summary>
    private static List<IImageSourceItem> m_sourceList = new List<IImageSourceItem>();
    /// <summary>
    /// キャッシュの最大数
    /// </summary>
    private const int MAX_CACHE_SIZE = 20;

    /// <summary>
    /// ImageCacheMgrから画像を取得する
    /// </summary>
    /// <param name="direction">キャッシュディレクション</param>
    /// <param name="url">画像URL</param>
    /// <returns></returns>
    public static IImageSourceItem GetImage( CacheDirection direction, string url)
    {
      if (null == m_sourceList || 0 == m_sourceList.Count)
      {
        return null;
      }
      if (null == m_imagePool)
      {
        return null;
      }
      int Index = 0;
      // Finds the first source whose URL equals url. If the last element is passed without a
      // match, the method returns null, so only registered URLs are ever cached.
      for (int i = 0; i < m_sourceList.Count; i++)
      {
        if (m_sourceList[i].ImageURL.Equals(url))
        {
          Index = i;
          break;
        }
        else if (i == (m_sourceList.Count - 1))
        {
          return null;
        }
      }
      if (CacheDirection.Forward == direction)
      {
        // Forward loads at most Capacity items, starting at the match. For example, with Capacity
        // 20, 50 sources and a match at 10, items 10 through 29 are added unless they are already
        // pooled.
        for (int i = Index; i < m_sourceList.Count && i < Index + m_imagePool.Capacity; i++)
        {
          if (0 > m_imagePool.Find(m_sourceList[i].ImageURL))
          {
            m_imagePool.Add(m_sourceList[i]);
          }
        }
      }
      else
      {
        // Backward walks down from the match towards index 0, loading at most Capacity items. A
        // match at 10 with Capacity 20 adds items 10 down to 0, which is 11 items.
        for (int i = Index; i >= 0 && i > (Index - m_imagePool.Capacity); i--)
        {
          if (0 > m_imagePool.Find(m_sourceList[i].ImageURL))
          {
            m_imagePool.Add(m_sourceList[i]);
          }
        }
      }
      return m_imagePool[url];
    }

    /// <summary>
    /// ImageCacheを初期化する
    /// </summary>
    /// <param name="sourceList">プレビューソースリスト</param>
    public static void InitializeImageCache(IList<IPreviewSource> sourceList)
    {
      // Releasing first disposes the items from any earlier call before the new list and pool are
      // built.
      UnInitializeImageCache();
      m_imagePool = new ImagePool(MAX_CACHE_SIZE);
      for (int i = 0; i < sourceList.Count; i++)
      {
        IImageSourceItem item = new ImageSourceItem(sourceList[i].ImageURL);
        m_sourceList.Add(item);
      }
    }

    /// <summary>
    /// ImageCacheの開放処理
    /// </summary>
    public static void UnInitializeImageCache()
    {
      if (null != m_imagePool)
      {
        m_imagePool.Clear();
      }
      if (null != m_sourceList)
      {
        foreach (IImageSourceItem source in m_sourceList)
        {
          source.Dispose();
        }
        m_sourceList.Clear();
      }
    }
  }
}
