/*
 * Checks, as one IAppChecker, whether other running instances of this program belong to a
 * different user. Check passes when this is the only process with its name. Otherwise it fails
 * when the instances span two sessions, or when the account names looked up through the Terminal
 * Services process list for the first two matches differ, ignoring case. While filtering, it also
 * records whether any instance has a main window, which HasMainWindowHandle exposes.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using PbCore;
using System.Collections.Generic;

namespace PbApplication
{
    ///<summary>ユーザーチェックを行います</summary>
    public class DifferentUserChecker : PbApplication.IAppChecker
    {
        public DifferentUserChecker()
        {
            // Capacity 2 caps GetUserNames: the loop stops once Count reaches Capacity and adds
            // only below it, so at most two names are kept.
            m_UserNameList = new List<string>(2);
        }

        #region IAppChecker Members

        ///<summary>チェックを実行します</summary>
        ///<returns>成功した場合はtrueを返します</returns>
        public bool Check()
        {
            return CheckUserCount();
        }

        ///<summary>チェック種類を返します</summary>
        public PbApplication.CheckerType CheckerType
        {
            get { return PbApplication.CheckerType.DifferentUserChecker; }
        }

        ///<summary>プロセスハンドルが存在するかを返します</summary>
        public bool HasMainWindowHandle
        {
            get { return m_HasMainWindowHandle; }
        }

        #endregion

        #region private method

        private bool CheckUserCount()
        {
            Process[] processList = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            // A length of 1 means only this process is running, so the check passes without a user
            // lookup and m_HasMainWindowHandle stays false.
            if (processList.Length > 1)
            {
                List<Process> theProList = FilteProcessName(processList);
                if (theProList.Count > 1)
                {
                    // FilteProcessName keeps one process per distinct session, so two entries mean
                    // at least two sessions. Example: sessions 1, 1 and 2 leave two entries with
                    // different ids, and the check fails.
                    if (theProList[0].SessionId != theProList[1].SessionId)
                    {
                        m_UserNameList.Clear();
                        return false;
                    }
                }

                GetUserNames(Process.GetCurrentProcess().ProcessName);
                if (m_UserNameList.Count > 1)
                {
                    // Names are compared only when at least two were found; fewer names pass the
                    // check.
                    if (!m_UserNameList[0].Equals(m_UserNameList[1], StringComparison.OrdinalIgnoreCase))
                    {
                        m_UserNameList.Clear();
                        return false;
                    }
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// Keeps the first process seen for each session id, in array order. Any process sets the
        /// main-window flag, even one that is skipped, and the flag is not reset here.
        /// </summary>
        private List<Process> FilteProcessName(Process[] processList)
        {
            List<Process> theList = new List<Process>();
            List<int> sessionIdList = new List<int>();
            for (int i = 0; i < processList.Length; i++)
            {
                if (-1 == sessionIdList.IndexOf(processList[i].SessionId))
                {
                    sessionIdList.Add(processList[i].SessionId);
                    theList.Add(processList[i]);
                }

                if (processList[i].MainWindowHandle != IntPtr.Zero)
                {
                    m_HasMainWindowHandle = true;
                }
            }

            return theList;
        }

        public void GetUserNames(string processName)
        {
            IntPtr rawProcessList = IntPtr.Zero;
            int count = 0;
            // IntPtr.Zero is the current server, 0 the reserved argument and 1 the structure
            // version. On failure the list is left as it was.
            bool theResult = APIs.WTSEnumerateProcesses(IntPtr.Zero,
                                                    0,
                                                    1,
                                                    ref rawProcessList,
                                                    ref count);

            if (!theResult)
            {
                return;
            }

            // freeListPtr keeps the start of the block for WTSFreeMemory, because rawProcessList
            // advances one structure per entry; the early break still reaches the free.
            IntPtr freeListPtr=rawProcessList;
            WTS_PROCESS_INFO[] theRawList = new WTS_PROCESS_INFO[count];
            StringBuilder domainBuilder = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                theRawList[i] = (WTS_PROCESS_INFO)Marshal.PtrToStructure(rawProcessList, typeof(WTS_PROCESS_INFO));
                if (m_UserNameList.Count == m_UserNameList.Capacity)
                {
                    break;
                }

                string theProName = string.Empty;
                if (!string.IsNullOrEmpty(theRawList[i].ProcessName))
                {
                    // Drops the text after the last dot so that "app.exe" matches
                    // Process.ProcessName, which has no extension; "my.app.exe" becomes "my.app".
                    if (-1 == theRawList[i].ProcessName.LastIndexOf("."))
                    {
                        theProName = theRawList[i].ProcessName;
                    }
                    else
                    {
                        theProName = theRawList[i].ProcessName.Substring(0, theRawList[i].ProcessName.LastIndexOf("."));
                    }

                    // A UserSid of 0 gives no SID to look up. The buffer sizes passed come from
                    // the builders' current capacities, and only a successful lookup adds the text
                    // from domainBuilder.
                    if (theProName.Equals(processName) && theRawList[i].UserSid!=0)
                    {
                        uint userSize,domainSize;
                        userSize = (uint)domainBuilder.Capacity;
                        StringBuilder accountBuilder = new StringBuilder();
                        domainSize = (uint)accountBuilder.Capacity;
                        SID_NAME_USE peUse = SID_NAME_USE.SidTypeUser;
                        int folderSid = theRawList[i].UserSid;
                        if (APIs.LookupAccountSid(null, folderSid, domainBuilder, ref userSize,
                                                    accountBuilder, ref domainSize, ref peUse))
                        {
                            m_UserNameList.Add(domainBuilder.ToString());
                        }
                    }
                }

                rawProcessList= new IntPtr(rawProcessList.ToInt32() + Marshal.SizeOf(theRawList[i]));
            }

            APIs.WTSFreeMemory(freeListPtr);
        }

        #endregion

        #region private member
        private bool m_HasMainWindowHandle;

        private List<string> m_UserNameList;

        #endregion
    }
}
