// Stands in for the render engine. It keeps projects in memory and in project files (XML), adds
// material with its length read from the file, makes a timeline of one scene per material on a
// worker thread, and has no comments to read from the photo manager: each scene's comment is
// handed out as its title stands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using Poolbar.DataSource;
using Poolbar.DataSource.ProjectData;
using Poolbar.DataSource.RenderData;
using Poolbar.DataSource.TemplateData;

namespace Poolbar.EngineFacade
{
    public class EngineFacade
    {
        /// <summary>
        /// The project file's XML namespace.
        /// </summary>
        public const string PROJECT_NAMESPACE = "http://xmlns.sony.net/pelvovan/vcm";

        /// <summary>
        /// Frames per second of the timeline.
        /// </summary>
        public const int FRAME_RATE = 30;

        /// <summary>
        /// A scene's length when the project asks for no movie length, in frames.
        /// </summary>
        public const ulong DEFAULT_SCENE_FRAMES = 5 * FRAME_RATE;

        /// <summary>
        /// Raised when the comment of a scene was read, with the scene's index in the timeline.
        /// </summary>
        public event UpdateCommentsHandler OnUpdateComments;

        public IProject CreateProject()
        {
            return new Project();
        }

        public IMaterial AddMaterial(IProject project, string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }
            Material material = new Material(fileName);
            ((Project)project).Materials.Add(material);
            return material;
        }

        public void RemoveMaterial(IProject project, IMaterial material)
        {
            ((Project)project).Materials.Remove(material);
        }

        /// <summary>
        /// The engine draws no thumbnails here.
        /// </summary>
        public void ObtainImage(IMaterial material, int frame)
        {
        }

        public void GetComments(IProject project)
        {
            UpdateCommentsHandler handler = OnUpdateComments;
            ITimeline timeline = project.TimelineObject;
            for (int i = 0; handler != null && timeline != null && i < timeline.Count; i++)
            {
                handler(this, i);
            }
        }

        /// <summary>
        /// The wait argument is ignored here: GetComments raises every notice before it returns, so
        /// there is never a run left to stop or wait for.
        /// </summary>
        public void CancelGetComments(bool wait)
        {
        }

        public bool IsGetCommentsFinished()
        {
            // Always true in this stub, for the same reason: the notices are raised on the
            // caller's thread within GetComments.
            return true;
        }

        /// <summary>
        /// Makes the timeline on a worker thread, reporting through the project's TimelineHander.
        /// </summary>
        public IRenderOperator CreateRender(ITimeline timeline)
        {
            return RenderEngine.CreateRender(timeline);
        }

        public void MakeTimeline(IProject project)
        {
            Project target = (Project)project;
            Thread worker = new Thread(() => Shake(target));
            worker.IsBackground = true;
            worker.Start();
        }

        public void DestroyTimeline(IProject project)
        {
            ((Project)project).TimelineObject = null;
        }

        public void SaveProject(IProject project, string fileName)
        {
            Project source = (Project)project;
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("project", PROJECT_NAMESPACE);
            document.AppendChild(root);
            root.SetAttribute("uuid", source.Uuid);

            XmlElement settings = AddElement(root, "settings");
            settings.SetAttribute("template", source.TemplateObject == null ? string.Empty : source.TemplateObject.Uuid);
            settings.SetAttribute("audioType", source.AudioType.ToString());
            settings.SetAttribute("audioFile", source.AudioFile ?? string.Empty);
            settings.SetAttribute("aspect", source.Aspect.ToString());
            settings.SetAttribute("voice", source.VoiceChoice.ToString());
            settings.SetAttribute("tactic", source.TacticOrder.ToString());
            settings.SetAttribute("movieLength", source.MovieLength.ToString(CultureInfo.InvariantCulture));
            settings.SetAttribute("mixRate", source.MixRate.ToString(CultureInfo.InvariantCulture));

            XmlElement contents = AddElement(root, "contents");
            foreach (IMaterial material in source.Materials)
            {
                XmlElement item = AddElement(contents, "material");
                item.SetAttribute("file", material.Filename);
                item.SetAttribute("dateTime", material.DateTime ?? string.Empty);
            }

            if (source.TimelineObject != null)
            {
                XmlElement sceneList = AddElement(root, "sceneList");
                for (int i = 0; i < source.TimelineObject.Count; i++)
                {
                    ISource scene = source.TimelineObject[i];
                    XmlElement item = AddElement(sceneList, "scene");
                    item.SetAttribute("file", scene.VedioFile);
                    item.SetAttribute("begin", scene.TimelineRange.FrameBegin.ToString(CultureInfo.InvariantCulture));
                    item.SetAttribute("duration", scene.TimelineRange.FrameDuration.ToString(CultureInfo.InvariantCulture));
                }
            }
            document.Save(fileName);
            source.Filename = fileName;
        }

        /// <summary>
        /// The template of the loaded project is known by its UUID only; the caller matches it.
        /// </summary>
        public IProject LoadProject(string fileName, out string templateUuid)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            XmlNamespaceManager names = new XmlNamespaceManager(document.NameTable);
            names.AddNamespace("p", PROJECT_NAMESPACE);

            Project project = new Project();
            project.Filename = fileName;
            XmlElement root = document.DocumentElement;
            project.Uuid = root.GetAttribute("uuid");

            XmlElement settings = (XmlElement)root.SelectSingleNode("p:settings", names);
            templateUuid = string.Empty;
            if (settings != null)
            {
                templateUuid = settings.GetAttribute("template");
                project.AudioType = (UserAudioType)Enum.Parse(typeof(UserAudioType), settings.GetAttribute("audioType"));
                project.AudioFile = settings.GetAttribute("audioFile");
                project.Aspect = (AspectType)Enum.Parse(typeof(AspectType), settings.GetAttribute("aspect"));
                project.VoiceChoice = (VoiceType)Enum.Parse(typeof(VoiceType), settings.GetAttribute("voice"));
                project.TacticOrder = (TacticOrderOfMaterials)Enum.Parse(typeof(TacticOrderOfMaterials), settings.GetAttribute("tactic"));
                project.MovieLength = long.Parse(settings.GetAttribute("movieLength"), CultureInfo.InvariantCulture);
                project.MixRate = uint.Parse(settings.GetAttribute("mixRate"), CultureInfo.InvariantCulture);
            }

            foreach (XmlElement item in root.SelectNodes("p:contents/p:material", names))
            {
                Material material = new Material(item.GetAttribute("file"));
                material.DateTime = item.GetAttribute("dateTime");
                project.Materials.Add(material);
            }

            XmlNodeList scenes = root.SelectNodes("p:sceneList/p:scene", names);
            if (scenes.Count > 0)
            {
                Timeline timeline = new Timeline();
                foreach (XmlElement item in scenes)
                {
                    timeline.Add(new Source(timeline.Count.ToString(CultureInfo.InvariantCulture), item.GetAttribute("file"),
                        ulong.Parse(item.GetAttribute("begin"), CultureInfo.InvariantCulture),
                        ulong.Parse(item.GetAttribute("duration"), CultureInfo.InvariantCulture)));
                }
                project.TimelineObject = timeline;
            }
            return project;
        }

        /// <summary>
        /// Tells whether the project file holds a made timeline.
        /// </summary>
        public bool HasTimeline(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            XmlNamespaceManager names = new XmlNamespaceManager(document.NameTable);
            names.AddNamespace("p", PROJECT_NAMESPACE);
            return document.DocumentElement.SelectSingleNode("p:sceneList/p:scene", names) != null;
        }

        private static XmlElement AddElement(XmlElement parent, string name)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name, PROJECT_NAMESPACE);
            parent.AppendChild(element);
            return element;
        }

        private static void Shake(Project project)
        {
            ShakeControl control = new ShakeControl();
            ShakeHandler handler = project.TimelineHander;
            List<IMaterial> materials = new List<IMaterial>(project.Materials);
            handler.RaiseShakeStart(project, new ShakeEventArgs(0, 0, false, control), false);

            // Every scene gets the same length: the movie length in milliseconds becomes frames
            // and is shared out evenly. For example, 60000 ms over 4 materials gives 60000 * 30 /
            // 1000 / 4 = 450 frames each, and scene i begins at frame i * 450.
            ulong sceneFrames = DEFAULT_SCENE_FRAMES;
            if (project.MovieLength > 0 && materials.Count > 0)
            {
                sceneFrames = (ulong)(project.MovieLength * FRAME_RATE / 1000 / materials.Count);
            }

            Timeline timeline = new Timeline();
            for (int i = 0; i < materials.Count; i++)
            {
                if (control.IsCanceled)
                {
                    handler.RaiseShakeCanceled(project);
                    return;
                }
                timeline.Add(new Source(i.ToString(CultureInfo.InvariantCulture), materials[i].Filename, (ulong)i * sceneFrames, sceneFrames));
                int percent = (i + 1) * 100 / materials.Count;
                // The remaining time is the frames of the scenes not yet made, turned back into
                // milliseconds. For example, with 4 materials of 450 frames, after the first one
                // (i = 0) it is 3 * 450 * 1000 / 30 = 45000.
                ShakeEventArgs progress = new ShakeEventArgs(percent, (materials.Count - i - 1) * (long)sceneFrames * 1000 / FRAME_RATE, false, control);
                handler.RaiseShaking(project, progress, false);
                // A cancel asked through the progress event is only seen by the check at the top
                // of the next turn, which then raises ShakeCanceled instead of ShakeEnd and leaves
                // TimelineObject as it was.
                if (progress.IsCancel)
                {
                    control.Cancel();
                }
            }
            project.TimelineObject = timeline;
            handler.RaiseShakeEnd(project, new ShakeEventArgs(100, 0, false, control));
        }

        private sealed class ShakeEventArgs : IShakeEventArgs
        {
            public ShakeEventArgs(int percent, long remainTimelength, bool isCancel, IProcessControl control)
            {
                Percent = percent;
                RemainTimelength = remainTimelength;
                IsCancel = isCancel;
                ProcessControl = control;
            }

            public int Percent { get; private set; }

            public long RemainTimelength { get; private set; }

            public int ErrorCode { get { return 0; } }

            public bool IsCancel { get; set; }

            public IProcessControl ProcessControl { get; private set; }
        }

        private sealed class ShakeControl : IProcessControl
        {
            public bool IsCanceled { get; private set; }

            public void Suspend()
            {
            }

            public void Resume()
            {
            }

            public void Cancel()
            {
                IsCanceled = true;
            }
        }
    }
}
