namespace PbApplication
{
    /// <summary>
    /// Names a temporary project file and whether its contents are to be deleted.
    /// </summary>
    public struct TempProjectParameterArgs
    {
        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName;

        /// <summary>
        /// 内容を削除するかどうか
        /// </summary>
        public bool IsDeleteProject;
    }
}
