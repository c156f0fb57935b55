/*
 * Holds the key names that the playlist XML may use and answers questions about them without
 * regard to case. IsValid compares a key against any array. IsUseable uses the full list, which is
 * the default filter for Dict, and each Is helper tests one fixed slot of that list.
 */
using System;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// Key文字列の評価を行う
    /// </summary>
    internal static class KeyFormater
    {
        /// <summary>
        /// xmlの検査
        /// </summary>
        private static string[] m_keyList = { 
            "folderlist",
            "path",
            "contentsgrouplist",
            "contentslist",
            "files",
            "DateTimeOriginal",
            "Latitude",
            "Longitude",
            "MapDatum"
        };

        /// <summary>
        /// Pathの文字
        /// </summary>
        internal const string PATH = "path";
        /// <summary>
        /// Filesの文字
        /// </summary>
        internal const string FILE = "files";
        /// <summary>
        /// DateTimeOriginalの文字
        /// </summary>
        internal const string DATE_TIME_ORIGINAL = "DateTimeOriginal";
        /// <summary>
        /// Contentsの文字
        /// </summary>
        internal const string CONTENTS = "contentslist";
        /// <summary>
        /// Latitudeの文字
        /// </summary>
        internal const string LATITUDE = "Latitude";
        /// <summary>
        /// Longitudeの文字
        /// </summary>
        internal const string LONGITUDE = "Longitude";
        /// <summary>
        /// MapDatumの文字
        /// </summary>
        internal const string MAPDATUM = "MapDatum";


        /// <summary>
        /// パラメータのキー文字列に対応しているか確認する
        /// </summary>
        /// <param name="key">対象文字列</param>
        /// <returns>比較結果</returns>
        internal static bool IsUseable(string key)
        {
            // Mixed-case entries such as DateTimeOriginal still match, because IsValid lowers both
            // sides.
            return IsValid(m_keyList, key);
        }

        /// <summary>
        /// パラメータのキー文字列がfolderlistか確認する
        /// </summary>
        /// <param name="key">対象文字列</param>
        /// <returns>比較結果</returns>
        internal static bool IsFolderList(string key)
        {
            // A null or empty key is never a match.
            if (!string.IsNullOrEmpty(key))
            {
                // The helpers compare the lowered key with a fixed slot: 0 is folderlist, 1 is
                // path, 2 is contentsgrouplist and 4 is files. Reordering the list changes their
                // answers.
                if (m_keyList[0] == key.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// パラメータのキー文字列がcontentsgrouplistか確認する
        /// </summary>
        /// <param name="key">対象文字列</param>
        /// <returns>比較結果</returns>
        internal static bool IsContentsGroupList(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (m_keyList[2] == key.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// パラメータのキー文字列がpathか確認する
        /// </summary>
        /// <param name="key">対象文字列</param>
        /// <returns>比較結果</returns>
        internal static bool IsPath(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (m_keyList[1] == key.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// パラメータのキー文字列がfilesか確認する
        /// </summary>
        /// <param name="key">対象文字列</param>
        /// <returns>比較結果</returns>
        internal static bool IsFile(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (m_keyList[4] == key.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 配列の文字と比較する
        /// </summary>
        /// <param name="keys">比べる対象</param>
        /// <param name="key">引数の文字</param>
        /// <returns>比較結果</returns>
        internal static bool IsValid(string[] keys, string key)
        {
            // Both sides are lowered, so "FILES" matches "files". A null or empty key returns
            // false without looking at keys.
            if (!string.IsNullOrEmpty(key))
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    // The first match ends the loop, so duplicates in keys make no difference.
                    if (key.ToLower() == keys[i].ToLower())
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

}
