using Poolbar.DataSource.TemplateData;

namespace Poolbar.DataSource.ProjectData
{
    /// <summary>
    /// The open project: its file, template, music, movie settings and, once made, its timeline.
    /// </summary>
    public interface IProject
    {
        string Uuid { get; }

        string Filename { get; set; }

        ITemplate TemplateObject { get; set; }

        UserAudioType AudioType { get; set; }

        string AudioFile { get; set; }

        AspectType Aspect { get; set; }

        VoiceType VoiceChoice { get; set; }

        TacticOrderOfMaterials TacticOrder { get; set; }

        /// <summary>
        /// The wanted movie length in milliseconds.
        /// </summary>
        long MovieLength { get; set; }

        /// <summary>
        /// The music's share of the mix, in percent.
        /// </summary>
        uint MixRate { get; set; }

        bool BadShot { get; set; }

        int MaterialNum { get; }

        /// <summary>
        /// Null until the timeline is made.
        /// </summary>
        ITimeline TimelineObject { get; }

        /// <summary>
        /// Reports the making of the timeline.
        /// </summary>
        ShakeHandler TimelineHander { get; }
    }
}
