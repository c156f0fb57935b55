// Stands in for one render of a timeline by the render engine: its command, its events and the
// output settings.
namespace Poolbar.DataSource.RenderData
{
    public interface IRenderOperator
    {
        RenderCommand Operate { get; }
        RenderHandler EventHandler { get; }
        string ExportFilename { get; set; }
        ExportMediaType ExportType { get; set; }
        RenderMP4AVCQuality Mp4AvcQuality { get; set; }
        RenderAVCHDQuality AvchdQuality { get; set; }
        RenderMPEG2Quality Mpeg2Quality { get; set; }
        RenderEnhanceVideo EnhanceVideo { get; set; }
        ExportStandar StandarType { get; set; }
        RenderAspectType AspectType { get; set; }
        long ExportOutPoint { get; set; }
    }
}
