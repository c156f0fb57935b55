// Stand-in for the media probing engine (the native media file manager that reads a file's
// kind, length, frame rate and shooting date). This one tells the kind from the file name and
// takes the date from the file system; it reads no media streams.
using System;
using System.Globalization;
using System.IO;

namespace Bravenia.Model
{
	public class MediaFileManager
	{
		private static readonly MediaFileManager s_instance = new MediaFileManager();

		private static readonly string[] VideoExtensions =
			{ ".mpg", ".mpeg", ".m2ts", ".mts", ".m2t", ".ts", ".mp4", ".mov", ".avi", ".wmv", ".mod", ".vob", ".dvr-ms", ".m2v", ".mkv" };
		private static readonly string[] PictureExtensions =
			{ ".jpg", ".jpeg", ".bmp", ".png", ".gif", ".tif", ".tiff" };
		private static readonly string[] AudioExtensions =
			{ ".mp3", ".wav", ".wma", ".m4a", ".aac" };

		public static MediaFileManager GetInstance()
		{
			return s_instance;
		}

		public bool IsVideo(string filePath)
		{
			return HasExtension(filePath, VideoExtensions);
		}

		public bool IsPicture(string filePath)
		{
			return HasExtension(filePath, PictureExtensions);
		}

		/// <summary>
		/// Fills the properties of the file at filePath into prop; false when the file is missing.
		/// </summary>
		public bool GetMediaFileProperty(string filePath, MediaFileProperty prop, bool isThumbnail)
		{
			if (prop == null || string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
			{
				return false;
			}
			prop.FileFullPath = filePath;
			if (IsVideo(filePath))
			{
				prop.Type = FileType.VIDEO;
			}
			else if (IsPicture(filePath))
			{
				prop.Type = FileType.IMAGE;
			}
			else if (HasExtension(filePath, AudioExtensions))
			{
				prop.Type = FileType.Audio;
			}
			if (string.IsNullOrEmpty(prop.TakenTime))
			{
				prop.TakenTime = File.GetLastWriteTime(filePath).ToString(CultureInfo.GetCultureInfo("en-US"));
				prop.OldTakenTime = prop.TakenTime;
			}
			return true;
		}

		/// <summary>Frame number at msec for the given frames per second.</summary>
		public double ConvertMsecToFrame(long msec, float framePerSec)
		{
			return msec * (double)framePerSec / 1000.0;
		}

		private static bool HasExtension(string filePath, string[] extensions)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				return false;
			}
			string ext = Path.GetExtension(filePath).ToLowerInvariant();
			return Array.IndexOf(extensions, ext) >= 0;
		}
	}
}
