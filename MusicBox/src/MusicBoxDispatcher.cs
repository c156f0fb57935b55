/*
 * Builds the music box window and relays commands between its parts through static state shared by
 * the whole process. GetMusicBox keeps the caller's starting state, and SetWindowPart records the
 * window whose body and foot parts ConfigureCommand reads. A sender calls ConfigureCommand first
 * and ExcuteCommand second. Param is only filled by ConfigureCommand, so sending without it
 * delivers whatever Param the command already held.
 */
using System.Collections.Generic;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// Passes commands between the parts of the open music box: every registered part, the sender
    /// included, receives each command with the parts' state taken by ConfigureCommand.
    /// </summary>
    public static class MusicBoxDispatcher
    {
        private static List<IMusicBoxDispatcherTarget> s_targets = new List<IMusicBoxDispatcherTarget>();
        private static IWindowPart s_windowPart;
        /// <summary>
        /// Starts as a fresh object so InitializeParam is never null before the first GetMusicBox
        /// call.
        /// </summary>
        private static MusicBoxInitializeParam s_initializeParam = new MusicBoxInitializeParam();

        public static MusicBoxInitializeParam InitializeParam
        {
            get { return s_initializeParam; }
        }

        /// <summary>
        /// Creates the music box window for the given starting state; the window writes its outcome
        /// back into param when it closes.
        /// </summary>
        public static MusicBoxUI GetMusicBox(MusicBoxInitializeParam param)
        {
            // The caller's own object is stored, not a copy, so InitializeParam returns the same
            // instance the window later writes its outcome into.
            s_initializeParam = param;
            return new MusicBoxUI(param);
        }

        internal static void SetWindowPart(IWindowPart windowPart)
        {
            s_windowPart = windowPart;
        }

        public static IWindowPart GetWindowPart()
        {
            return s_windowPart;
        }

        public static void RegisterDispatcherTarget(IMusicBoxDispatcherTarget target)
        {
            // A part that registers twice still receives each command only once.
            if (!s_targets.Contains(target))
            {
                s_targets.Add(target);
            }
        }

        public static void UnRegisterDispatcherTarget(IMusicBoxDispatcherTarget target)
        {
            s_targets.Remove(target);
        }

        public static void ConfigureCommand(IMusicBoxCommand command)
        {
            // With no window part or body, the tab falls back to CDC and the folder path and
            // filter stay null.
            CurrentTabEnum tabEnum = CurrentTabEnum.CDC;
            string folderPath = null;
            IMusicFilter musicFilter = null;
            if (s_windowPart != null)
            {
                IBodyPart body = s_windowPart.BodyPart;
                if (body != null)
                {
                    tabEnum = body.TabEnum;
                    if (body.SelectedFolder != null)
                    {
                        folderPath = body.SelectedFolder.Path;
                    }
                }
                if (s_windowPart.FootPart != null)
                {
                    musicFilter = s_windowPart.FootPart.MusicFilter;
                }
            }
            // The search key is always null here; a fresh param is built on each call, so it shows
            // the state at send time.
            command.Param = new DispatcherParam(tabEnum, folderPath, null, musicFilter);
        }

        public static void ExcuteCommand(object excuter, IMusicBoxCommand command)
        {
            // Iterating a copy lets a target register or unregister inside HookCommandMessage
            // without breaking the loop; such a change applies from the next command on.
            foreach (IMusicBoxDispatcherTarget target in s_targets.ToArray())
            {
                target.HookCommandMessage(excuter, command, command.Param);
            }
        }
    }
}
