/*
 * Declares the contracts for command-line handling: a parameter exposing a temporary folder's
 * existence, drive name and writability; a command pairing such a parameter with its
 * CommandOption; and a hook for logging parse failures. Only the first is public; the other two
 * are internal to the assembly.
 */
namespace PbApplication
{
    ///<summary>コマンドラインパラメタ</summary>
    public interface ICommandLineParameter
    {
        ///<summary>テンポラリフォルダの存在を提供します</summary>
        bool CurrentDirectoryExists
        {
            get;
        }

        ///<summary>テンポラリフォルダ用ドライブ名を提供します</summary>
        string DriveName
        {
            get;
        }

        ///<summary>テンポラリフォルダが書き込み可能かどうか</summary>
        bool IsWritable
        {
            get;
        }
    }

    ///<summary>コマンドラインコマンド</summary>
    interface ICommandLineCmd
    {
        ///<summary>コマンド用パラメタを提供します</summary>
        ICommandLineParameter Parameter
        {
            get;
        }

        ///<summary>オプションを提供します</summary>
        CommandOption CommandOption
        {
            get;
        }
    }

    ///<summary>コマンドライン不正解析</summary>
    interface ICommandLineParserFails
    {
        ///<summary>ログをロギングすします</summary>
        void LogFails();
    }
}
