namespace Poolbar.FileSelect
{
    /// <summary>
    /// What the music picker opens with, and (after OK) what was chosen: the folder, the channel
    /// and tab shown, the play options and the chosen file.
    /// </summary>
    public class MusicBoxInitializeParam
    {
        public string PathLocation { get; set; }
        public int SelectedChannelNum { get; set; }
        public int SelectedTabIndex { get; set; }
        public bool IsAutoPlay { get; set; }
        public bool IsPlaySabi { get; set; }
        public string SelectedFileName { get; set; }
    }
}
