// Stands in for the preview engine's factory of its preview windows.
namespace PreviewControls
{
    public static class PreviewControlManager
    {
        public static MaterialPreview CreateMaterialPreview(long startPoint)
        {
            return new MaterialPreview(startPoint);
        }

        public static MaterialEditor CreateMaterialEditor(ulong frameBegin, ulong timeBegin, object owner)
        {
            return new MaterialEditor(frameBegin, timeBegin, owner);
        }
    }
}
