/*
 * Runs startup checks and decides whether the application may go on. Three checkers run in fixed
 * order: different user, system DPI, then window screen. The loop stops at the first failure. The
 * IsNew flag of the mutex popped for AppStartEntry.MutexGuid separates a first launch from a later
 * one. A first launch shows the message for the failed check, and a later one brings an open
 * dialog with the application title to the front. ShowMessage returns true only when the user
 * answers Yes to the screen-size or DPI warning.
 */
using System;
using System.Collections;
using PbCore;
using PbResource;
using System.Windows;

namespace PbApplication
{
    public static class AppCheckManager
    {
        /// <summary>
        /// ダイアログのクラス名
        /// </summary>
        private const string DIALOG_CLASS_NAME = "#32770";
        /// <summary>
        /// Order matters because AppCheck stops at the first failing entry. The DPI and screen
        /// checks fail under the same too-small-screen condition and are split by whether DPI is
        /// above the default, so at most one of them fails.
        /// </summary>
        private static ArrayList m_Checkers;

        static AppCheckManager()
        {
            m_Checkers = new ArrayList();
            m_Checkers.Add(new DifferentUserChecker());
            m_Checkers.Add(new SystemDPIChecker());
            m_Checkers.Add(new WindowScreenChecker());
        }

        /// <summary>
        /// チェック
        /// </summary>
        /// <returns></returns>
        public static bool AppCheck()
        {
            // Stays true when every checker passes.
            bool returnFlag = true;

            // Mutex取得
            MutexStruct mutex = PbMutexManager.PopMutex(AppStartEntry.MutexGuid, false);

            for (int i = 0; i < m_Checkers.Count; i++)
            {
                IAppChecker appChecker = (IAppChecker)m_Checkers[i];
                // エラーの場合
                if (!(appChecker.Check()))
                {
                    // 1回目の場合
                    if (mutex.IsNew)
                    {
                        // その他のエラーにより、終了
                        if (CheckerType.DifferentUserChecker != appChecker.CheckerType)
                        {
                            // Example: a first launch on a too-small screen at default DPI fails
                            // WindowScreenChecker. A Yes from the user returns true; any other
                            // answer returns false.
                            returnFlag = ShowMessage(appChecker.CheckerType);
                            break;
                        }
                        else
                        {
                            DifferentUserChecker tempChecker = appChecker as DifferentUserChecker;

                            // ユーザー同士切り替え
                            if (tempChecker.HasMainWindowHandle)
                            {
                                // ProcessShareSetter生成(データ消去)
                                PbProcessSharer setter = new PbProcessSharer();
                                // When the different-user checker reports a main window handle,
                                // the shared process data is set to null and false is returned
                                // without a message.
                                setter.SetSharedData(null);
                                returnFlag = false;
                                break;

                            }
                            else
                            {
                                // 複数起動した場合のエラー情報を表示して、終了
                                returnFlag = ShowMessage(appChecker.CheckerType);
                                break;
                            }
                        }
                    }
                    // 2回目以降の場合
                    else
                    {
                        // その他のエラーによりと中断
                        if (CheckerType.DifferentUserChecker != appChecker.CheckerType)
                        {
                            // ダイアログ前置
                            string titleStr = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
                            // #32770 is the standard Windows dialog class, so this finds a dialog
                            // with the application title that is already open.
                            IntPtr maindlg = APIs.FindWindow(DIALOG_CLASS_NAME, titleStr);

                            if (IntPtr.Zero != maindlg)
                            {
                                ForegroundSetter.ActiveForeWindow(maindlg);
                            }

                            // The failed check is run again and its result is returned; a later
                            // launch shows no message of its own here.
                            returnFlag = appChecker.Check();
                            break;
                        }
                        else
                        {
                            DifferentUserChecker tempChecker = appChecker as DifferentUserChecker;
                            // ダイアログ前置
                            string titleStr = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
                            IntPtr maindlg = APIs.FindWindow(DIALOG_CLASS_NAME, titleStr);
                            if (IntPtr.Zero != maindlg)
                            {
                                ForegroundSetter.ActiveForeWindow(maindlg);
                            }

                            if (tempChecker.HasMainWindowHandle)
                            {
                                // ProcessShareSetter生成(データ消去)
                                PbProcessSharer setter = new PbProcessSharer();
                                setter.SetSharedData(null);
                                returnFlag = false;
                                break;
                            }
                            else
                            {
                                returnFlag = appChecker.Check();
                                break;
                            }
                        }
                    }
                }
            }

            return returnFlag;
        }

        /// <summary>
        /// メッセージ表示
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static bool ShowMessage(CheckerType type)
        {
            // Stays false for every message type except the screen-size and DPI warnings.
            bool result = false;

            MessageBoxResult mbResult;

            // ダイアログ前置
            string titleStr = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
            IntPtr maindlg = APIs.FindWindow(DIALOG_CLASS_NAME, titleStr);
            // If such a dialog is already open, it is only brought forward and false is returned,
            // so the same message is not shown twice.
            if (IntPtr.Zero != maindlg)
            {
                ForegroundSetter.ActiveForeWindow(maindlg);
            }
            else
            {
                switch (type)
                {
                    case CheckerType.DifferentUserChecker:
                        PbMessageBox.ShowAnotherUsingInfo(null);
                        break;

                    case CheckerType.GuestChecker:
                        PbMessageBox.ShowGuestUsingInfo(null);
                        break;

                    case CheckerType.PELVOVANChecker:
                        PbMessageBox.ShowNotVAIOPCInfo(null);
                        break;

                    case CheckerType.WindowScreenChecker:
                        mbResult = PbMessageBox.ShowSmallScreenInfo(null);
                        // Only Yes turns the result true; any other answer leaves it false.
                        if (MessageBoxResult.Yes == mbResult)
                        {
                            result = true;
                        }
                        break;

                    case CheckerType.SystemDPIChecker:
                        mbResult = PbMessageBox.ShowLargeDPIInfo(null);
                        if (MessageBoxResult.Yes == mbResult)
                        {
                            result = true;
                        }
                        break;

                    default:
                        break;
                }
            }
            return result;
        }
    }
}
