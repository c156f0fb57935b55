/*
 * Checks and parses the arguments the editor is started with. IsNormalCommandLine accepts or
 * rejects a command line by its argument count, its switches and its file extensions.
 * ReadCommandLine then fills a StartedData with the start source, disc type and input file name.
 * ReadCommandLine does not re-check extensions for one or three arguments, so it relies on
 * IsNormalCommandLine having accepted the same arguments first. Switch matching ignores case.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Bravenia.UI.ctdeDefinition;


namespace Bravenia.UI.Base
{
    /// <summary>
    /// 命令行相关的类.用于管理由外部启动ctdEditor时，编辑软件内部的相关操作
    /// </summary>
    internal class CommandLineManager
    {

        #region 外部启动文件的扩展名

        /// <summary>
        /// FileTypeIsCorrect compares file names against these extension suffixes, and the switches
        /// are compared against lower-cased arguments, so all of them must stay lower case.
        /// </summary>
        private const string CTD_FILE = ".ctd";
        private const string CTDE_FILE = ".ctde";
        private const string CMD_INPUT = "/input";
        private const string CMD_BD = "/bd";
        private const string CMD_DVD = "/dvd";

        #endregion


        /// <summary>
        /// 判断外部启动编辑软件的命令是否正确
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static bool IsNormalCommandLine(ReadOnlyCollection<string> arg)
        {
            // Starts false, so any count above three, or any shape that no branch below matches,
            // is rejected.
            bool isNormal = false;

            string strFirstPath = string.Empty, strSecondPath = string.Empty, strThirdPath = string.Empty;

            if (arg.Count == 0)	     //0可以正常启动,什么也不做
            {
                isNormal = true;
            }
            else if (arg.Count == 1)     //1可以正常启动
            {
                strFirstPath = arg[0];

                string strFileExtension = Path.GetExtension(strFirstPath);

                // The extension from Path.GetExtension must be exactly ".ctde" under this
                // case-sensitive compare, and then the suffix check passes for the same name. For
                // example, "a.CTDE" fails the first test.
                if ((CTDE_FILE == strFileExtension) && (FileTypeIsCorrect(strFirstPath, CTD_FILE) || FileTypeIsCorrect(strFirstPath, CTDE_FILE)))
                {
                    isNormal = true;
                }
            }
            else if (arg.Count == 2)       //2可以正常启动
            {
                strSecondPath = arg[1];

                strFirstPath = arg[0];

                string strFileExtension = Path.GetExtension(strSecondPath);

                // With two arguments the first must be the /input switch in any case, and the
                // second a .vmp, .ctde, .cde or .xml file; any other extension leaves the result
                // false.
                if ("/input" == strFirstPath.ToLower())
                {
                    switch (strFileExtension.ToLower())
                    {
                        case ".vmp":
                        case ".ctde":
                        case ".cde":
                        case ".xml":
                            {
                                isNormal = true;
                            }
                            break;
                    }
                }
            }
            else if (arg.Count == 3)     //3可以正常启动
            {
                strFirstPath = string.Empty;
                strSecondPath = string.Empty;
                strThirdPath = string.Empty;

                string strFirstParameter = arg[0];
                
                

                bool isNeedChange = false;

                // A leading /bd or /dvd accepts the line outright, whatever the other two
                // arguments are.
                if (strFirstParameter.ToLower().Equals("/bd") || strFirstParameter.ToLower().Equals("/dvd"))
                {
                    isNormal = true;
                }
                else if (strFirstParameter.ToLower().Equals("/input"))
                {
                    isNeedChange = true;
                }
                
                // Without a leading /input, the switch is expected second and the .xml list third,
                // as in "x /input list.xml". With a leading /input the roles are swapped, so
                // arg[1] must be the .xml list, as in "/input list.xml /dvd".
                if (!isNeedChange)
                {
                    strSecondPath = arg[1];

                    strFirstPath = arg[0];

                    strThirdPath = arg[2];

                    string strFileExtension = Path.GetExtension(strThirdPath);
                    if ("/input" == strSecondPath.ToLower())
                    {
                        if (".xml" == strFileExtension.ToLower())
                        {
                            isNormal = true;
                        }
                    }
                }
                else
                {
                    strSecondPath = arg[0];

                    strFirstPath = arg[2];

                    strThirdPath = arg[1];

                    string strFileExtension = Path.GetExtension(strThirdPath);
                    if ("/input" == strSecondPath.ToLower())
                    {
                        if (".xml" == strFileExtension.ToLower())
                        {
                            isNormal = true;
                        }
                    }
                }

                
            }

            return isNormal;

        }
        
        /// <summary>
        /// Fills the start data from a command line that IsNormalCommandLine accepts:
        /// none (a plain start), a project file, "/input" and a file (a movie story project .vmp,
        /// a media list .xml, a VEC project .ctde or material file .cde), or three arguments with
        /// "/bd" or "/dvd" and a media list, or with "/input" and the media list that follows it.
        /// </summary>
        internal static void ReadCommandLine(ReadOnlyCollection<string> args, StartedData data)
        {
            // Defaults are set first, so every early return below leaves a plain start with no
            // disc type and an empty file name.
            data.sdStartSource = NewStartSource.NORMAL_START;
            data.sdDiscType = NewStartDiscType.None_DFORMAT;
            data.sdInputFileName = string.Empty;

            if (args == null || args.Count == 0)
            {
                return;
            }
            if (args.Count == 1)
            {
                // A single argument is taken as the project path without checking its extension.
                data.sdStartSource = NewStartSource.ssExternalProject;
                data.sdInputFileName = args[0];
                return;
            }
            if (args.Count == 2)
            {
                if (CMD_INPUT == args[0].ToLower())
                {
                    data.sdInputFileName = args[1];
                    // An extension outside these four keeps NORMAL_START but still keeps the file
                    // name. A first argument other than /input leaves all the defaults.
                    switch (Path.GetExtension(args[1]).ToLower())
                    {
                        case ".vmp":
                            data.sdStartSource = NewStartSource.TrayListATOMEditor;
                            break;
                        case ".xml":
                            data.sdStartSource = NewStartSource.OpenPMB;
                            break;
                        case ".ctde":
                            data.sdStartSource = NewStartSource.OPEN_VEC_PROJECT;
                            break;
                        case ".cde":
                            data.sdStartSource = NewStartSource.AssetsVEC;
                            break;
                    }
                }
                return;
            }
            string previous = null;
            // For three or more arguments, /bd and /dvd set the disc type, and the last one seen
            // wins. The input file is the first non-switch argument, unless an argument follows
            // /input, which then overrides it. For "x /input a.xml /bd" the name becomes x, then
            // a.xml, and the disc type becomes BLURAY.
            foreach (string arg in args)
            {
                string lower = arg.ToLower();
                if (CMD_BD == lower)
                {
                    data.sdDiscType = NewStartDiscType.BLURAY;
                }
                else if (CMD_DVD == lower)
                {
                    data.sdDiscType = NewStartDiscType.DVD;
                }
                else if (CMD_INPUT != lower && (string.IsNullOrEmpty(data.sdInputFileName) || CMD_INPUT == previous))
                {
                    data.sdInputFileName = arg;
                }
                previous = lower;
            }
            // Any disc switch makes this a STARTUP_FROM_SMB start; otherwise the media list is
            // opened as OpenPMB.
            data.sdStartSource = (data.sdDiscType != NewStartDiscType.None_DFORMAT) ? NewStartSource.STARTUP_FROM_SMB : NewStartSource.OpenPMB;
        }

        #region 判断文件的类型是否正确

        /// <summary>
        /// 判断文件的类型是否正确
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        private static bool FileTypeIsCorrect(string fileName, string fileType)
        {
            // Any exception raised while checking is reported as a mismatch.
            try
            {
                bool canRunCurrentAppealication = false;
                string strFileName = fileName;
                // The name must be strictly longer than the suffix. Its last fileType.Length
                // characters are lower-cased and compared, so "A.CTDE" matches ".ctde", but
                // "a.ctde" does not match ".ctd" because its tail is "ctde".
                if (!string.IsNullOrEmpty(strFileName) && !string.IsNullOrEmpty(fileType) && (strFileName.Length > fileType.Length))
                {
                    string strFileExtension = strFileName.Substring(strFileName.Length - fileType.Length).ToLower();
                    if (strFileExtension == fileType)
                    {
                        canRunCurrentAppealication = true;
                    }
                }
                return canRunCurrentAppealication;

            }
            catch
            {
                return false;
            }
        
        }
        #endregion
    }
}
