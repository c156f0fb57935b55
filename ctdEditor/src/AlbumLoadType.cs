namespace Bravenia.UI.Base
{
    /// <summary>
    /// Where the online albums of a project are read from.
    /// </summary>
    public enum AlbumLoadType
    {
        PROJECTLOADALBUM_ADDRESS,
    }
}
