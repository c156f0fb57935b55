using System.Runtime.InteropServices;
namespace Bravenia.UI.Play
{
  /// <summary>
  /// Wraps the wininet InternetGetConnectedState call; the connection flags are discarded.
  /// </summary>
  internal static class InternetConnectState
  {
    /// <summary>
    /// ネット接続状態を返す。
    /// 戻り値 : true => 接続中
    ///        : false => 未接続
    /// </summary>
    /// <returns></returns>
    [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
    private static extern bool InternetGetConnectedState(out int connectionDescription, int reservedValue);

    /// <summary>
    /// ネット接続状態を返す。
    /// 戻り値 : true => 接続中
    ///        : false => 未接続
    /// </summary>
    /// <returns></returns>
    public static bool IsInternetConnected()
    {
      int connectionDescription = 0;
      bool connection = InternetGetConnectedState(out connectionDescription, 0);
      return connection;
    }
  }
}
