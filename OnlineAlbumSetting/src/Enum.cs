/*
 * Names the online album service an account uses, with None for an undefined one, and three window
 * identifiers.
 */
namespace OnlineAlbumSetting
{
    /// <summary>
    /// 账户对应的网上相册服务名称
    /// </summary>        
    public enum ServiceNameEnum
    {
        Picasa,	//Picasa
        WindowsLive, //WindowsLive        
        None //未定义账户所使用的服务
    };

    public enum ShowInWindow
    {
        MainUI,
        UserLoginUI,
        AlbumSelectUI
    };
}
