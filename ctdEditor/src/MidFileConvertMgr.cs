using System;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using Bravenia.Utility;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Logic;
using Temujin.Model;
using Bravenia.Model;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;

namespace Bravenia.UI.Base {
    /// <summary>
    /// Process-wide singleton that decides which source files already have usable intermediate
    /// files. It also holds a named system mutex so that only one process manages intermediate
    /// files at a time.
    /// </summary>
    public class MidFileConvertMgr {
        private const string NAME_FOR_INTERMEDIATE_FILE_MGR_MUTEX
            = "The Mutex Name For The Management of Intermediate Files";
        //this mutex is used only for the intermediate file management in order to crate singleton file
        private const string CONVERTED_FILE_MANAGEMENT_FILE_PATH = "ConvertedFileManagementFilePath";
        //get the file path of converted file management path
        private const string STILL_CONVERTED_FILE_MANAGEMENT_FILE_PATH = "StillConvertedFileManagementFilePath";
        //get the file path of still converted file management path

        private static MidFileConvertMgr m_ManagerObject = null;

        private Mutex m_Mutex = null;

        private MidFileConvertMgr() {
        }

        /// <summary>
        /// Create a singleton object of MidFileConvertMgr
        /// </summary>
        /// <returns></returns>
        public static MidFileConvertMgr GetMidFileConvertMgr() {
            // No locking is done here, so the first call from two threads at once could create two
            // managers, each with its own mutex handle.
            if (m_ManagerObject == null) {
                m_ManagerObject = new MidFileConvertMgr();
            }
            return m_ManagerObject;
        }

        /// <summary>
        /// Check the files to be converted, confirm the candidate convert file list, 
        /// the repetition of conversion list, the file exact of intermediate file and the role of it.
        /// </summary>
        /// <param name="sourceFileList">ArrayList which stores originnal file and will stores midfile path</param>
        /// <param name="m_FileUsingList">ArrayList which stores the converted file list</param>
        /// <param name="convertFileList">ArrayList which stores the need convert list</param>
        /// <param name="convertFilePositionList">List which stores the positions of need-convert list</param>
        public bool CheckFileState(ArrayList sourceFileList, ArrayList m_FileUsingList, 
            ArrayList convertFileList, List<int> convertFilePositionList) {
            // Any exception, including a null convertFileList or convertFilePositionList, makes
            // this return false, the same result as "nothing to convert".
            try {
                bool ret = false;
                //1. judge weather the sourceFileList is NULL or EMPTY
                if (sourceFileList == null) {
                    return ret;
                }
                if (sourceFileList.Count < 1) {
                    return ret;
                }
                //2. make the file using list
                if (m_FileUsingList == null) {
                    // A list created here is lost to the caller; only a caller-supplied list
                    // receives the copy of the source paths.
                    m_FileUsingList = new ArrayList();
                }
                m_FileUsingList.Clear();
                for (int i = 0; i < sourceFileList.Count; ++i) {
                    m_FileUsingList.Add(sourceFileList[i]);
                }
                //3. deal with the intermediate file list
                RegistryEditor reg = new RegistryEditor();
                string converted_file_management_file_path = reg.ReadValue(PelvovanProject.TMJ4, 
                    TemujinModule.NONE, CONVERTED_FILE_MANAGEMENT_FILE_PATH);
                string still_converted_file_management_file_path = reg.ReadValue(PelvovanProject.TMJ4, 
                    TemujinModule.NONE, STILL_CONVERTED_FILE_MANAGEMENT_FILE_PATH);
                ArrayList converted_file_list = new ArrayList();
                XmlFileWriter xml = new XmlFileWriter();
                // Both management files are merged into one list; entries from the "still
                // converted" file are searched after the others.
                xml.GetMidFileFormXml(
                    converted_file_list, converted_file_management_file_path);
                xml.GetMidFileFormXml(
                    converted_file_list, still_converted_file_management_file_path);
                //4. confirm the file to be converted
                convertFilePositionList.Clear();
                convertFileList.Clear();
                for (int i = 0; i < sourceFileList.Count; ++i) {
                    bool found = false;
                    MidFileInfo existMidFileInfo = null;
                    for (int j = 0; j < converted_file_list.Count; ++j) {
                        existMidFileInfo = converted_file_list[j] as MidFileInfo;
                        if (sourceFileList[i].ToString() == existMidFileInfo.sourceFile) {
                            if (System.IO.File.Exists(existMidFileInfo.midFile)) {
                                // The stored date is the source's last-write time in local time,
                                // written with an invariant format and to whole seconds. Any
                                // change of a second or more forces a reconversion, and so does a
                                // change of time zone offset.
                                DateTime dateTime = System.IO.File.GetLastWriteTimeUtc(sourceFileList[i].ToString());
                                TimeSpan timeFromUTC = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
                                if (existMidFileInfo.SourceDate == dateTime.Add(timeFromUTC).
                                    ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo)) {
                                    //the original in the intermedial file list is exist and has been converted, so need
                                    //not convert this file, just modify the value into the converted now file list
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (found) {
                        // Reuses the intermediate file by replacing the source path in the
                        // caller's list in place.
                        sourceFileList[i] = existMidFileInfo.midFile;
                    }
                    else {
                        // For each unconverted source, two entries are added to the position list:
                        // first its index in sourceFileList, then its index in convertFileList.
                        // For example, sources [A, B, A] that all need conversion give positions
                        // [0,0, 1,1, 2,0] and convertFileList [A, B].
                        convertFilePositionList.Add(i);
                        //the intermediate file list doesnt contain this file, we should check 
                        //the need convert list to fix there exist repeated items.
                        for (int j = 0; j < convertFileList.Count; ++j) {
                            if (sourceFileList[i].ToString() == convertFileList[j].ToString()) {
                                //exist the repeated convertion
                                found = true;
                                convertFilePositionList.Add(j);
                                break;
                            }
                        }
                        if (!found) {
                            //doesnt have the repeated convertion items, add it
                            convertFilePositionList.Add(convertFileList.Count);
                            convertFileList.Add(sourceFileList[i]);
                        }
                    }
                }
                // True only when at least one file needs converting; all-cached input returns
                // false even though sourceFileList was rewritten.
                if (convertFileList.Count > 0) {
                    ret = true;
                }
                return ret;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// The intermediate file to make of a source: beside the converted-file table (else in the
        /// temporary folder), named after the source so that sources of the same name stay apart.
        /// </summary>
        public string GetMidFilePath(string sourceFile) {
            string table = new RegistryEditor().ReadValue(PelvovanProject.TMJ4, TemujinModule.NONE, CONVERTED_FILE_MANAGEMENT_FILE_PATH);
            string folder = string.IsNullOrEmpty(table) ? Path.GetTempPath() : Path.GetDirectoryName(table);
            return Path.Combine(folder, Path.GetFileNameWithoutExtension(sourceFile) + "_"
                + Guid.NewGuid().ToString("N").Substring(0, 8) + Path.GetExtension(sourceFile));
        }

        /// <summary>
        /// Enters a finished conversion in the converted-file table that CheckFileState reads, with
        /// the source's date written as CheckFileState compares it.
        /// </summary>
        public bool SetConvertedFile(string sourceFile, string midFile) {
            MidFileInfo info = new MidFileInfo();
            info.sourceFile = sourceFile;
            info.midFile = midFile;
            info.SourceDate = System.IO.File.GetLastWriteTimeUtc(sourceFile).Add(System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now))
                .ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
            string table = new RegistryEditor().ReadValue(PelvovanProject.TMJ4, TemujinModule.NONE, CONVERTED_FILE_MANAGEMENT_FILE_PATH);
            return !string.IsNullOrEmpty(table) && new XmlFileWriter().SetMidFileFormXml(info, table);
        }

        /// <summary>
        /// Lock the LockForMidFileMgr
        /// </summary>
        /// <param name="convertFileList">ArrayList which stores the convert file list</param>
        /// <param name="isFromProject">Bool</param>
        /// <param name="m_ContentsEditor">IContentsEditor</param>
        /// <param name="m_FileUsingList">ArrayList which stores the converted file list</param>
        public bool LockBeforConvert(ArrayList convertFileList, bool isFromProject, IContentsEditor m_ContentsEditor, 
            ArrayList m_FileUsingList) {

            // When the cross-process lock is unavailable, every entry is blanked to an empty
            // string rather than removed, so the list keeps its count and existing indexes stay
            // valid.
            bool lckMidFileMgr = LockForMidFileMgr();
            if (!lckMidFileMgr) {
                for (int i = 0; i < convertFileList.Count; ++i) {
                    convertFileList[i] = string.Empty;
                }
            }
            else {
                // Files already pre-converted on the tray are added to the in-use list, but only
                // for non-project loads.
                if (!isFromProject && null != m_FileUsingList && null != m_ContentsEditor) {
                    ObservableCollection<MediaFileProperty> trayBinding = m_ContentsEditor.GetTrayBindingData();
                    if (trayBinding != null) {
                        MediaFileProperty mediaFileProperty = null;
                        for (int i = 0; i < trayBinding.Count; ++i) {
                            mediaFileProperty = trayBinding[i];
                            if (mediaFileProperty != null && !string.IsNullOrEmpty(mediaFileProperty.PreConvertedPath)) {
                                m_FileUsingList.Add(mediaFileProperty.PreConvertedPath);
                            }
                        }
                    }
                }
            }
            return lckMidFileMgr;
        }

        /// <summary>
        /// Lock the Mutex of MidFileMgr
        /// </summary>
        /// <returns></returns>
        public bool LockForMidFileMgr() {
            // Re-entry from this instance returns true without acquiring again, so a single
            // UnLockMidFileMgr releases it.
            if (m_Mutex != null) {
                return true;
            }
            bool createdNew;
            // createdNew is true only when this call created the named mutex with initial
            // ownership. If another process already has it, the handle is discarded at once
            // without waiting.
            m_Mutex = new Mutex(true, NAME_FOR_INTERMEDIATE_FILE_MGR_MUTEX, out createdNew);
            if (createdNew) {
                return true;
            }
            else {
                m_Mutex = null;
                return false;
            }
        }

        /// <summary>
        /// Unlock the Mutex of MidFileMgr
        /// </summary>
        public void UnLockMidFileMgr() {
            if (m_Mutex != null) {
                // ReleaseMutex must run on the thread that created the mutex; from any other
                // thread it throws.
                m_Mutex.ReleaseMutex();
                m_Mutex.Close();
                m_Mutex = null;
            }
        }
    }
}
