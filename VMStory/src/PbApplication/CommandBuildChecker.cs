/*
 * Validates one command-line value against the option it belongs to. Check switches on the option:
 * material, project and input values go to FileChecker with the matching file type, a directory
 * value must exist, and an unknown option needs only an existing file. Every other option, such as
 * TempProject, Silent, Quit or None, yields false.
 */
using System.IO;
using PbCore;

namespace PbApplication
{
    ///<summary>コマンドラインのチェック専用のクラスです</summary>
	public static class CommandBuildChecker
	{
        ///<summary>コマンドラインをチェックします</summary>
        ///<param name="value">値</param>
        ///<param name="option">オプション</param>
        ///<returns>成功した場合はtrueを返します</returns>
		public static bool  Check(string value , CommandOption option)
		{
			// Starts false, so options without a case fail.
			bool result = false; 
			switch(option)
			{
				case CommandOption.Material:
					result = CheckMaterial(value);
					break;
                case CommandOption.Directory:
                    result = CheckDirectory(value);
                    break;
                case CommandOption.Project:
                    result = CheckProject(value);
                    break;
                case CommandOption.Input:
                    result = CheckInputFile(value);
                    break;
                case CommandOption.UnKnown:
                    result = CheckFile(value);
                    break;
                default:
                    break;
			}
            return result;
		}

        private static bool CheckMaterial(string value)
        {
            return FileChecker.CheckFile(value, PbCore.FileType.Material);
        }

        private static bool CheckProject(string value)
        {
            return FileChecker.CheckFile(value, PbCore.FileType.Project);
        }

        /// <summary>
        /// File.Exists returns false for null, empty or invalid paths instead of throwing, and true
        /// only for files, not directories.
        /// </summary>
        private static bool CheckFile(string value)
        {
            return File.Exists(value);
        }

        /// <summary>
        /// Directory.Exists likewise returns false for null or missing paths.
        /// </summary>
        private static bool CheckDirectory(string value)
        {
            return Directory.Exists(value);
        }

        private static bool CheckInputFile(string value)
        {
            return FileChecker.CheckFile(value, PbCore.FileType.Input);
        }
    }
}
