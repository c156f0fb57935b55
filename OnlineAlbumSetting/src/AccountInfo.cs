/*
 * Holds one account's mailbox name and password as plain public string fields.
 */
namespace OnlineAlbumSetting
{
    public struct AccountInfo
    {
        public string name; //邮箱名

        public string password;//邮箱密码
    };
}
