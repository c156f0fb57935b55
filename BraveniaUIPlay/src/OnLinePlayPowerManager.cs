using Bravenia.Utility;

namespace Bravenia.UI.Play
{
  /// <summary>
  /// Forwards power events from the shared PowerManager to PowerManagerCallBackEvent subscribers.
  /// </summary>
  internal class OnLinePlayPowerManager : IPowerObserverCLI, IPowerManager
  {
    private PowerManager m_powerManager;

    /// <summary>
    /// パワーマネージャーのコールバック通知の処理
    /// </summary>
    public event PowerManagerCallBackEventHandler PowerManagerCallBackEvent;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public OnLinePlayPowerManager()
    {
      m_powerManager = PowerManager.GetPowermanager();
    }

    /// <summary>
    /// パワーマネージャー Attach
    /// </summary>
    public void StartPowerManager()
    {
      // Must be paired with StopPowerManager; Dispose does not detach.
      m_powerManager.Attcach(this);
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// パワーマネージャー Detach
    /// </summary>
    public void StopPowerManager()
    {
      m_powerManager.Detach(this);
    }

    /// <summary>
    /// PowerEvent通知用
    /// </summary>
    /// <param name="wParam">パワー通知ID</param>
    /// <returns></returns>
    public bool Notify(uint wParam)
    {
      // 一本道確認用なので、そのままreturn
      return true;
    }

    /// <summary>
    /// ダミーです
    /// </summary>
    /// <returns>空文字を返します</returns>
    public string GetModelName()
    {
      // Always returns an empty string; callers must not rely on a model name here.
      return "";
    }

    /// <summary>
    /// スリープ処理を行います。
    /// HP、ExtVPが必要
    /// </summary>
    public void SleepOn()
    {
      // Each raise is skipped when nobody has subscribed, so an event fired before subscription is
      // lost.
      if (null != PowerManagerCallBackEvent)
      {
        PowerManagerCallBackEvent(this, new PowerManagerCallBackEventArgs(PowerCodes.SleepOn));
      }
    }

    /// <summary>
    /// スリープ解除処理
    /// HP、ExtVPが必要
    /// </summary>
    public void SleepRecover()
    {
      if (null != PowerManagerCallBackEvent)
      {
        PowerManagerCallBackEvent(this, new PowerManagerCallBackEventArgs(PowerCodes.SleepRecover));
      }
    }

    /// <summary>
    /// シャットダウン処理
    /// ExtVPが必要
    /// </summary>
    public void ShutDownOn()
    {
      if (null != PowerManagerCallBackEvent)
      {
        PowerManagerCallBackEvent(this, new PowerManagerCallBackEventArgs(PowerCodes.ShutDownOn));
      }
    }
  }
}
