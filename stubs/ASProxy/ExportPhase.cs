// Stand-in for the authoring server's proxy library (ASProxy): the steps of making a disc image.
namespace ASProxy
{
    public enum ExportPhase
    {
        Initializing = 1,
        MenuMaking,
        FileConverting,
        DiscImageMaking,
    }
}
