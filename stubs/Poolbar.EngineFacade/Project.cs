// Stands in for the render engine's project: its settings and material, kept in memory.
using System;
using System.Collections.Generic;
using Poolbar.DataSource.ProjectData;
using Poolbar.DataSource.TemplateData;

namespace Poolbar.EngineFacade
{
    public class Project : IProject
    {
        private List<IMaterial> m_Materials = new List<IMaterial>();
        private ShakeHandler m_TimelineHander = new ShakeHandler();

        public Project()
        {
            Uuid = Guid.NewGuid().ToString();
            Filename = string.Empty;
            AudioFile = string.Empty;
            Aspect = AspectType.V16x9;
            MixRate = 50;
        }

        public string Uuid { get; set; }

        public string Filename { get; set; }

        public ITemplate TemplateObject { get; set; }

        public UserAudioType AudioType { get; set; }

        public string AudioFile { get; set; }

        public AspectType Aspect { get; set; }

        public VoiceType VoiceChoice { get; set; }

        public TacticOrderOfMaterials TacticOrder { get; set; }

        public long MovieLength { get; set; }

        public uint MixRate { get; set; }

        public bool BadShot { get; set; }

        public int MaterialNum
        {
            get { return m_Materials.Count; }
        }

        public List<IMaterial> Materials
        {
            get { return m_Materials; }
        }

        public ITimeline TimelineObject { get; set; }

        public ShakeHandler TimelineHander
        {
            get { return m_TimelineHander; }
        }
    }
}
