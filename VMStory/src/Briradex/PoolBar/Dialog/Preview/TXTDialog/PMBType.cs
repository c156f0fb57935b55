namespace Briradex.PoolBar.Dialog.Preview.TXTDialog
{
    /// <summary>What the inserted text shows: a comment, or the shooting date and time.</summary>
    public enum PMBType
    {
        Comment,
        Datetime,
    }
}
