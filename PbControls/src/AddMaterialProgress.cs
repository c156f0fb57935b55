/*
 * The constructor builds the layout and hooks the add command, which is queued once the window has
 * loaded. Each report returns through OnTaskWorking on the UI thread, which updates the bar and
 * count and then either adds the material and queues its thumbnail job, or shows a message. A
 * report with a total of -1 ends the work: the window closes, and ErrorExisted fires if any
 * message was shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PbCore;
using Poolbar.EngineFacade;

namespace PbControls
{
    /// <summary>
    /// The progress window of adding files to the material tray. The files are added on the
    /// task thread; each material goes into the tray as it comes and gets its thumbnail. Files
    /// that cannot be added are reported, and adding stops when the tray is full. More files can
    /// be handed on while it runs (AddMaterial). The window closes when the work ends; ErrorExisted
    /// tells the tray when a message about a file was shown.
    /// </summary>
    public class AddMaterialProgress : Window, IDisposable
    {
        private readonly AddMaterialTaskCommand m_Command;
        private readonly IMaterialTrayUI m_Tray;
        private readonly IntPtr m_OwnerHandle;
        private readonly PBarWidthNoAnimation m_ProgressBar = new PBarWidthNoAnimation();
        private readonly TextBlock m_Count = new TextBlock();
        private bool m_IsErrorShown;
        /// <summary>
        /// Set by the end report so that AddMaterial stops handing files to a command that has
        /// finished.
        /// </summary>
        private bool m_IsEnded;

        public event OnErrorExit ErrorExisted;

        public AddMaterialProgress(MaterialArrayList fileNames, IntPtr ownerHandle, IMaterialTrayUI tray)
        {
            m_OwnerHandle = ownerHandle;
            m_Tray = tray;
            m_Command = new AddMaterialTaskCommand(fileNames);
            m_Command.TaskWorking += OnTaskWorking;

            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            m_ProgressBar.Height = 15;
            // Starts at the number of files given (0 for null); each report later replaces it with
            // the command's own total, which grows when AddMaterial adds files.
            m_ProgressBar.Maximum = fileNames == null ? 0 : fileNames.Count;
            panel.Children.Add(m_ProgressBar);
            panel.Children.Add(m_Count);
            Button cancel = new Button { Content = "Cancel", HorizontalAlignment = HorizontalAlignment.Right };
            // Cancel only asks the command to stop; the window closes when the end report arrives
            // in OnTaskWorking.
            cancel.Click += delegate { m_Command.Stop(); };
            panel.Children.Add(cancel);
            Content = panel;

            Loaded += delegate { ThreadTaskManager.Instance.AddCommand(m_Command); };
        }

        /// <summary>Hands more files to the running work.</summary>
        public void AddMaterial(MaterialArrayList fileNames)
        {
            if (fileNames != null && !m_IsEnded)
            {
                m_Command.AddFiles(fileNames);
            }
        }

        private void OnTaskWorking(object sender, TaskWorkingEventArgs e)
        {
            // Reports come from the task thread; Dispatcher.Invoke reruns this handler on the UI
            // thread and blocks the calling thread until it has run.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new TaskWorkingEventHandler(OnTaskWorking), sender, e);
                return;
            }

            AddMaterailTaskWorkingEventArgs args = (AddMaterailTaskWorkingEventArgs)e;
            if (args.TotalCount == -1)
            {
                m_IsEnded = true;
                PbMaterialMgr.ResetIsMVC();
                if (IsVisible)
                {
                    Close();
                }
                if (m_IsErrorShown && ErrorExisted != null)
                {
                    ErrorExisted(this, EventArgs.Empty);
                }
                return;
            }

            m_ProgressBar.Maximum = args.TotalCount;
            m_ProgressBar.Value = args.PassedCount;
            m_Count.Text = args.PassedCount + " / " + args.TotalCount;

            if (args.IsNumBeyond)
            {
                m_IsErrorShown = true;
                // When the limit is reached on the first file reported, the message that also
                // gives PBEnvironment.MaterialMax is shown; after that, the shorter message.
                if (1 == args.PassedCount)
                {
                    PbMessageBox.ShowMaterialBeyondWithExporterInfo(PBEnvironment.MaterialMax, this);
                }
                else
                {
                    PbMessageBox.ShowMaterialBeyondInfo(this);
                }
            }
            else if (args.Material != null)
            {
                // The material joins the tray's collection at once; its thumbnail is filled in
                // later by OnImageAttached, from a separate job holding just this material.
                PbMaterialMgr.GetMaterialCollection().Add(args.Material);
                AttachImageTaskCommand attachImage = new AttachImageTaskCommand();
                attachImage.AttachImageMaterialList.Add(args.Material);
                attachImage.TaskWorking += OnImageAttached;
                ThreadTaskManager.Instance.AddCommand(attachImage);
            }
            else if (args.Error != null && args.Error.ErrorID != ErrorId.PRJ_MAT_AREADY_EXIST)
            {
                m_IsErrorShown = true;
                ErrorCase.ShowErrorMessage(args.Error.ErrorID, this);
            }
        }

        private void OnImageAttached(object sender, TaskWorkingEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Send, new TaskWorkingEventHandler(OnImageAttached), sender, e);
                return;
            }
            AttachImageTaskWorkingEventArgs args = (AttachImageTaskWorkingEventArgs)e;
            args.Material.ThumbnailImage = args.ImageSource;
        }

        public void Dispose()
        {
            // Stops the command and unhooks the handler so later reports no longer reach this
            // window; thumbnail jobs already queued keep their handler.
            m_Command.Stop();
            m_Command.TaskWorking -= OnTaskWorking;
        }
    }
}
