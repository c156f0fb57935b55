/*
 * Holds a fixed number of loaded image items in insertion order and evicts the oldest when full.
 * Each Add loads the image; if Count has reached the limit, the item at index 0 is disposed and
 * removed before the new one is appended. URL lookups go through Find, and the int indexer turns
 * Find's -1 into null. Every removal path disposes the removed item, so the pool owns what it
 * holds.
 */
using System;
using System.Collections.Generic;

namespace Bravenia.UI.Play
{
  public class ImagePool : IImagePool
  {
    /// <summary>
    /// キャッシュするイメージ数
    /// </summary>
    private static int m_cacheCapacity = 1;

    /// <summary>
    /// リストオブジェクト
    /// </summary>
    private List<IImageSourceItem> m_innerList;

    /// <summary>
    /// Initialize
    /// </summary>
    /// <param name="Capacity">キャッシュするイメージ数</param>
    public ImagePool( int Capacity)
    {
      // A value of 1 or less keeps the current capacity. Because m_cacheCapacity is static, the
      // last constructor given a larger value sets Capacity for every instance.
      if (Capacity > 1)
      {
        m_cacheCapacity = Capacity;
      }
      m_innerList = new List<IImageSourceItem>(m_cacheCapacity);
    }

    #region IPreviewImageList メンバ

    /// <summary>
    /// オブジェクトの取得
    /// </summary>
    /// <param name="Index"></param>
    /// <returns></returns>
    IImageSourceItem IImagePool.this[int Index]
    {
      get
      {
        // An out-of-range index, including the -1 from a failed Find, returns null instead of
        // throwing.
        if (0 <= Index && Index < Count)
        {
          return m_innerList[Index];
        }
        return null;
      }
    }

    /// <summary>
    /// オブジェクトの取得
    /// </summary>
    /// <param name="url">画像のURLで検索</param>
    /// <returns></returns>
    IImageSourceItem IImagePool.this[string url]
    {
      get
      {
        int index = Find(url);
        return ((IImagePool)this)[index];
      }
    }

    /// <summary>
    /// オブジェクトをリストに登録
    /// </summary>
    /// <param name="item">追加するオブジェクト</param>
    public void Add(IImageSourceItem item)
    {
      if (null != item)
      {
        // The image is loaded before any eviction, so a load that throws leaves the pool
        // unchanged. Example: with Capacity 20 and 20 items held, the 21st Add disposes item 0,
        // and the new item becomes index 19.
        item.LoadImage();
        if (Count < Capacity)
        {
          m_innerList.Add(item);
        }
        else
        {
          m_innerList[0].Dispose();
          m_innerList.RemoveAt(0);
          m_innerList.Add(item);
        }
      }
    }

    /// <summary>
    /// オブジェクトをリストに登録
    /// </summary>
    /// <param name="imageURL">追加する画像のURL</param>
    public void Add(string imageURL)
    {
      IImageSourceItem item = new ImageSourceItem(imageURL);
      item.LoadImage();
 
      // This overload checks fullness against the list's own capacity, which the constructor set
      // from the cache size, rather than against the Capacity property.
      if (m_innerList.Count < m_innerList.Capacity)
      {
        m_innerList.Add(item);
      }
      else
      {
        m_innerList[0].Dispose();
        m_innerList.RemoveAt(0);
        m_innerList.Add(item);
      }
    }

    /// <summary>
    /// オブジェクトをリストから削除
    /// </summary>
    /// <param name="imageURL">削除する画像のURL</param>
    public void Remove(string imageURL)
    {
      // Each element is cast to ImageSourceItem. Removing an item inside the foreach works only
      // because break ends the loop before the enumerator advances again.
      foreach (ImageSourceItem item in m_innerList)
      {
        if (null != item && item.ImageURL == imageURL)
        {
          item.Dispose();
          m_innerList.Remove(item);
          break;
        }
      }
    }

    /// <summary>
    /// オブジェクトをリストから削除
    /// </summary>
    /// <param name="item">削除するオブジェクト</param>
    public void Remove(IImageSourceItem item)
    {
      if (null != item)
      {
        item.Dispose();
        m_innerList.Remove(item);
      }
    }
    /// <summary>
    /// Indexで指定したオブジェク削除
    /// </summary>
    /// <param name="index">Index</param>
    public void RemoveAt(int index)
    {
      if (0 <= index && index < m_innerList.Count)
      {
        if (null != m_innerList[index])
        {
          m_innerList[index].Dispose();
          m_innerList.RemoveAt(index);
        }
      }
    }

    /// <summary>
    /// オブジェクトをリストから全て削除
    /// </summary>
    public void Clear()
    {
      // Every non-null item is disposed before the list is emptied, matching the ownership rule of
      // the removal methods.
      foreach (IImageSourceItem item in m_innerList)
      {
        if (null != item)
        {
          item.Dispose();
        }
      }
      m_innerList.Clear();
    }

    /// <summary>
    /// オブジェクトの数
    /// </summary>
    public int Count
    {
      get
      {
        return m_innerList.Count;
      }
    }

    /// <summary>
    /// 最大格納数
    /// </summary>
    public int Capacity
    {
      get
      {
        return m_cacheCapacity;
      }
    }

    /// <summary>
    /// 指定したURLに一致するIndexを返します
    /// </summary>
    /// <param name="str">画像ファイルのURL</param>
    /// <returns>一致した場合は0以上を返します。
    ///          一致しなかった場合は-1を返します。</returns>
    public int Find(string str)
    {
      int result = -1;
      for(int i= 0; i < m_innerList.Count; i++) {
				// The comparison is ordinal and case-sensitive string equality. The first match
				// wins, so duplicate URLs resolve to the lowest index.
				if (str == m_innerList[i].ImageURL)
        {
          result = i;
          break;
        }
      }
      return result;
    }
    #endregion

    #region IEnumerable<IPreviewImageItem> メンバ
    /// <summary>
    /// イテレーターを返します
    /// </summary>
    /// <returns>IEnumerator<IPreviewImageItem></returns>
    public IEnumerator<IImageSourceItem> GetEnumerator()
    {
      return m_innerList.GetEnumerator();
    }
    #endregion

    #region IEnumerable メンバ
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return m_innerList.GetEnumerator();
    }
    #endregion
  }

  public class ImageLoadEngine : IImageLoadEngine
  {
    public ImageLoadEngine()
    {
    }
  }
}
