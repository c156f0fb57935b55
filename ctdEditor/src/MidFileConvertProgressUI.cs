using System;
using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Bravenia.Logic.Convertor;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// The progress window of the conversion of intermediate files; IsComplete tells whether the
    /// conversion it shows has ended (the main window does not close while it runs).
    /// The files go to 004's MidFileManagerWrapper; each one finished is entered in the
    /// converted-file table, where the next MidFileConvertMgr.CheckFileState finds it, and, once
    /// the window closes, in the list it was given in place of its source (empty when not made).
    /// </summary>
    public class MidFileConvertProgressUI : Window, IMidFileManageCallbackWrapper
    {
        private MidFileManagerWrapper m_wrapper;
        private readonly Hashtable m_midFiles = new Hashtable();
        private readonly Hashtable m_convertedFiles = new Hashtable();
        private ArrayList m_sourceFiles;
        private readonly TextBlock m_fileText = new TextBlock();
        private readonly ProgressBar m_progress = new ProgressBar();

        public MidFileConvertProgressUI()
        {
            Width = 360;
            Height = 120;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            m_progress.Height = 20;
            StackPanel panel = new StackPanel();
            panel.Margin = new Thickness(10);
            panel.Children.Add(m_fileText);
            panel.Children.Add(m_progress);
            Content = panel;
        }

        public bool IsComplete { get; set; }

        /// <summary>Hands the files (empty entries skipped) to the converter and starts it.</summary>
        public void StartConvert(ArrayList sourceFiles)
        {
            MidFileConvertMgr convertMgr = MidFileConvertMgr.GetMidFileConvertMgr();
            m_sourceFiles = sourceFiles;
            foreach (object source in sourceFiles)
            {
                if (!string.IsNullOrEmpty(source as string) && !m_midFiles.ContainsKey(source))
                {
                    m_midFiles[source] = convertMgr.GetMidFilePath((string)source);
                }
            }
            IsComplete = (m_midFiles.Count == 0);
            if (!IsComplete)
            {
                m_wrapper = new MidFileManagerWrapper();
                m_wrapper.SetNotify(this);
                foreach (DictionaryEntry entry in m_midFiles)
                {
                    m_wrapper.AddConvertFile((string)entry.Key, (string)entry.Value);
                }
                m_wrapper.StartConvert();
            }
        }

        /// <summary>The converter's reports, from its own thread.</summary>
        public void OnNotifyStatus(msNotifyArg arg)
        {
            if (arg.ulStatus == CFileDivider.STATUS_FILE_DONE && arg.ulErrorCode == CFileDivider.ERROR_NONE
                && m_midFiles.ContainsKey(arg.fileConverting))
            {
                MidFileConvertMgr.GetMidFileConvertMgr().SetConvertedFile(arg.fileConverting, (string)m_midFiles[arg.fileConverting]);
                m_convertedFiles[arg.fileConverting] = m_midFiles[arg.fileConverting];
            }
            bool end = (arg.ulStatus == CFileDivider.STATUS_COMPLETE || arg.ulStatus == CFileDivider.STATUS_STOPPED);
            Dispatcher.BeginInvoke(new Action(delegate
            {
                m_fileText.Text = Path.GetFileName(arg.fileConverting ?? string.Empty);
                m_progress.Value = arg.ulWholePercent;
                if (end && !IsComplete)
                {
                    Close();
                }
            }));
        }

        protected override void OnClosed(EventArgs e)
        {
            // Closed while running, the conversion is stopped; files not finished are not entered.
            IsComplete = true;
            if (m_wrapper != null)
            {
                m_wrapper.StopConvert();
                m_wrapper.Dispose();
                m_wrapper = null;
            }
            for (int i = 0; i < m_sourceFiles.Count; i++)
            {
                if (m_midFiles.ContainsKey(m_sourceFiles[i]))
                {
                    m_sourceFiles[i] = m_convertedFiles[m_sourceFiles[i]] ?? string.Empty;
                }
            }
            base.OnClosed(e);
        }
    }
}
