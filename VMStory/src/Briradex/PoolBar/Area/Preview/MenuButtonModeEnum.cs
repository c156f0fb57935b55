namespace Briradex.PoolBar.Area.Preview
{
    /// <summary>How a menu button behaves: a plain button, a button that drops its menu down, or both halves split.</summary>
    public enum MenuButtonModeEnum
    {
        Button,
        DropdownButton,
        SplitButton,
    }
}
