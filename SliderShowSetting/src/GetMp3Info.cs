/*
 * Reads the title field of an MP3's ID3v1 tag: GetMp3Title checks the path and extension, reads
 * the file's last 128 bytes, checks the tag marker, then passes the 30 title bytes to byteToString
 * for decoding.
 */
using System;
using System.Text;
using System.IO;

namespace Bravenia.UI.SliderShowSetting
{
    public class GetMp3Info
    {
        public GetMp3Info()
        { 
        }
        /// <summary>
        /// 获取MP3文件的标题信息
        /// </summary>
        public string GetMp3Title(string FileName)
        {
            if (FileName == null || !File.Exists(FileName))
                return null;

            int dotIndex = FileName.LastIndexOf('.');
            if (dotIndex < 0)
                return null;

            // The extension is lowercased first, so "Song.MP3" passes the check; a missing file or
            // another extension returns null rather than empty.
            string res = FileName.Substring(dotIndex).ToLower();
            if (".mp3" != res)
                return null;

            byte[] fileContext = new byte[33];
            byte[] mp3TitleContext = new byte[30];

            string mp3Title = string.Empty;


            try
            {
                FileStream MP3File = new FileStream(FileName, FileMode.Open, FileAccess.Read);

                Stream MP3fs = MP3File;
                // Seeking 128 bytes back from the end throws on shorter files, which the catch
                // turns into an empty string.
                MP3fs.Seek(-128, SeekOrigin.End);
                MP3fs.Read(fileContext, 0, 33);

                MP3File.Close();
                MP3fs.Close();

                // Accepts "TAG" in any letter case: 84/116 are 'T'/'t', 65/97 are 'A'/'a' and
                // 71/103 are 'G'/'g'.
                if (fileContext[0] != 84 && fileContext[0] != 116 || fileContext[1] != 65 && fileContext[1] != 97 || fileContext[2] != 71 && fileContext[2] != 103)
                {
                    return string.Empty;
                }

                //获取MP3文件的Title值
                int j = 0;
                // Copies offsets 3 to 32, the 30-byte title field, into mp3TitleContext.
                for (int i = 3; i < 33; i++)
                {
                    mp3TitleContext[j] = fileContext[i];
                    j++;
                }

                mp3Title = byteToString(mp3TitleContext);

                return mp3Title;
            }
            catch
            {
                return string.Empty;
            }
        }
        private string byteToString(byte[] b)
        {
            // GetEncoding(0) uses the system default code page, and the text is then cut at the
            // first NUL byte and trimmed.
            string returnStr = System.Text.Encoding.GetEncoding(0).GetString(b);
            returnStr = returnStr.Substring(0, returnStr.IndexOf('\0') >= 0 ? returnStr.IndexOf('\0') : returnStr.Length);
            returnStr = returnStr.Trim();


            return returnStr;
        }

    }
}
