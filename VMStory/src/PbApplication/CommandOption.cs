namespace PbApplication
{
    ///<summary>コマンドライン引数オプション</summary>
    public enum CommandOption
    {
        ///<summary>未定義</summary>
        UnKnown,

        ///<summary>素材ファイルを追加する</summary>
        Material,

        ///<summary>素材フォルダを追加する</summary>
        Directory,

        ///<summary>プロジェクトファイルを開く</summary>
        Project,

        ///<summary>テンポラリプロジェクト</summary>
        TempProject,

        ///<summary>サイレント実行</summary>
        Silent,

        ///<summary>PICASA UPDATE</summary>
        PICASAUPDATE,

        ///<summary>フォント情報のロギング</summary>
        FontInfo,

        /// <summary>入力用ビデオ素材</summary>
        Input,

        ///<summary>終了する</summary>
        Quit,

        ///<summary>テンポラリプロジェクトを開いて削除する</summary>
        DeleteProject,

        ///<summary>なし</summary>
        None,
    }

}
