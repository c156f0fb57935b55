using System;
using System.IO;
using System.Windows;
using Bravenia.Model;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// Shared helpers of the preview windows: their messages and help, and the frame and time
    /// arithmetic of the time code.
    /// </summary>
    internal static class PlayManager
    {
        private const string HELP_ID = "001";
        private const string ID_TITLE = "DISC_COMMON_PROGRAM_NAME";
        private const string ID_MSG_PLAY_ERROR = "Scr-6_MSG_E-1";
        private const string ID_MSG_FILE_NOT_EXIST = "Scr-6_MSG_E-2";
        private const string ID_MSG_UNKNOWN_ERROR = "Scr-6_MSG_E-3";
        private const long MSEC_OF_SEC = 1000;
        /// <summary>Milliseconds of one NTSC frame (29.97 fps).</summary>
        private const double NTSC_FRAME_MSEC = 1000 / (30 / 1.001);

        public static void OnPlayUIHelp()
        {
            new StringLoader().ShowHelpDocument(HELP_ID);
        }

        /// <summary>The item could not be played.</summary>
        public static void ShowMessageErrorInfoForPlaylist()
        {
            ShowError(ID_MSG_PLAY_ERROR);
        }

        /// <summary>The item's file is missing.</summary>
        public static void ShowMessageSomeFileNotExitErrorInfoForPlaylist()
        {
            ShowError(ID_MSG_FILE_NOT_EXIST);
        }

        public static void ShowMessageErrorInfoForUnknown()
        {
            ShowError(ID_MSG_UNKNOWN_ERROR);
        }

        private static void ShowError(string messageID)
        {
            StringLoader loader = new StringLoader();
            MessageBox.Show(loader.GetString(messageID), loader.GetString(ID_TITLE),
                MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static bool IsFilePathExists(string filePath)
        {
            return !string.IsNullOrEmpty(filePath) && File.Exists(filePath);
        }

        /// <summary>
        /// A picture's stored direction as the player's rotation: degrees in 0..359, so -90
        /// gives 270.
        /// </summary>
        public static int Rotate(int direction)
        {
            int degree = direction % 360;
            if (degree < 0)
            {
                degree += 360;
            }
            return degree;
        }

        /// <summary>
        /// Milliseconds per player frame of a movie: its duration over the frames the player
        /// reports; without them, one frame at the file's frame rate, else at NTSC's.
        /// </summary>
        public static double GetDiscVideoFormatProperty(MediaFileProperty prop, long frameNum)
        {
            if (prop != null && prop.Duration > 0 && frameNum > 0)
            {
                return (double)prop.Duration / frameNum;
            }
            if (prop != null && prop.Framerate > 0 && prop.FramerateBase > 0)
            {
                return MSEC_OF_SEC * (double)prop.FramerateBase / prop.Framerate;
            }
            return NTSC_FRAME_MSEC;
        }

        /// <summary>
        /// Time of a frame at frameToTime milliseconds per frame, in whole seconds.
        /// </summary>
        public static TimeSpan GetTimeStrOfFrame(int frameNo, double frameToTime)
        {
            long msec = (long)(frameNo * frameToTime);
            if (msec < 0)
            {
                msec = 0;
            }
            return TimeSpan.FromMilliseconds(msec - (msec % MSEC_OF_SEC));
        }

        /// <summary>
        /// The movie's duration as the time code shows it (whole seconds, "hh:mm:ss").
        /// </summary>
        public static string GetVideoPlayTimeCount(MediaFileProperty prop)
        {
            long msec = (prop != null && prop.Duration > 0) ? prop.Duration : 0;
            return TimeSpan.FromMilliseconds(msec - (msec % MSEC_OF_SEC)).ToString();
        }
    }
}
