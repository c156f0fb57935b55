using System;

namespace Bravenia.UI.Play
{
  /// <summary>
  /// プレビュー用のParameter
  /// </summary>
  public static class PlayParam
  {
    /// <summary>
    /// ウィンドウの状態
    /// </summary>
    private static WindowStates m_windowstates = new WindowStates();
    /// <summary>
    /// Soundの値
    /// </summary>
    private static double m_soundValue = 100;
    /// <summary>
    /// Muteか否か
    /// </summary>
    private static bool m_isMute = false;
    /// <summary>
    /// PlayTypeの状態
    /// </summary>
    private static PlayTypes m_playType;

    #region Public Property

    /// <summary>
    /// ウィンドウの状態
    /// </summary>
    public static WindowStates WindowStates
    {
      get
      {
        return m_windowstates;
      }
      set
      {
        m_windowstates = value;
      }
    }

    /// <summary>
    /// Soundの値
    /// </summary>
    public static double SoundValue
    {
      get
      {
        return m_soundValue;
      }
      set
      {
        m_soundValue = value;
      }
    }

    /// <summary>
    /// MUTEか否か
    /// </summary>
    public static bool IsMute
    {
      get
      {
        return m_isMute;
      }
      set
      {
        m_isMute = value;
      }
    }

    /// <summary>
    /// Type
    /// </summary>
    public static PlayTypes PlayType
    {
      get
      {
        return m_playType;
      }
      set
      {
        m_playType = value;
      }
    }
    #endregion
  }
}
