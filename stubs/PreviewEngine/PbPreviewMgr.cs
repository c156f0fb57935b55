// Stands in for the preview manager over the preview engine: it hands out file players, sends
// commands to a player, and takes handlers off a player's events.
using System.Collections.Generic;
using Poolbar.DataSource.PreviewData;

namespace PbCore
{
    public static class PbPreviewMgr
    {
        private static readonly Dictionary<string, FilePlayer> s_Players = new Dictionary<string, FilePlayer>();

        /// <summary>The player of the file; the same player until it is destroyed.</summary>
        public static IPreviewOperator GetFilePlayer(string filePath)
        {
            lock (s_Players)
            {
                FilePlayer player;
                if (!s_Players.TryGetValue(filePath, out player))
                {
                    player = new FilePlayer(filePath);
                    s_Players[filePath] = player;
                }
                return player;
            }
        }

        public static void DestroyMp4Player(string filePath)
        {
            lock (s_Players)
            {
                if (filePath != null)
                {
                    s_Players.Remove(filePath);
                }
            }
        }

        /// <summary>Sets the command's code and parameters and raises it; nothing when there is no command.</summary>
        public static void RaisePreviewCommand(PreviewCommandID id, PreviewCommand command, params double[] parameters)
        {
            if (command == null)
            {
                return;
            }
            command.Id = id;
            command.wParam = parameters.Length > 0 ? parameters[0] : 0;
            command.lParam = parameters.Length > 1 ? parameters[1] : 0;
            command.exParam = parameters.Length > 2 ? parameters[2] : 0;
            command.raise_OnCommandChange(null);
        }

        public static void ReleasePreviewStart(PreviewHandler handler, PreviewStartHandler callback)
        {
            if (handler != null) handler.OnPreviewStart -= callback;
        }

        public static void ReleasePreviewPlay(PreviewHandler handler, PreviewPlayHandler callback)
        {
            if (handler != null) handler.OnPreviewPlay -= callback;
        }

        public static void ReleasePreviewEnd(PreviewHandler handler, PreviewEndHandler callback)
        {
            if (handler != null) handler.OnPreviewEnd -= callback;
        }

        public static void ReleasePreviewError(PreviewHandler handler, PreviewErrorHandler callback)
        {
            if (handler != null) handler.OnPreviewError -= callback;
        }
    }
}
