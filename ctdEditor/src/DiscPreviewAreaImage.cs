/*
 * An Image control for the disc preview area that fills its space with uniform stretch and no
 * margin. Left or right presses reset any inline title-edit text box that was handed in through
 * the two internal processor properties, then release them. A warning tooltip is built from a
 * string resource; SetWarningInfo shows it with a No cursor. A 5-second timer ends in
 * SetPromptInfo, which hides it and restores the arrow cursor, and both only act while the image
 * is visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Timers;

using ResourceLoad = global::Bravenia.UI.ResourceLoad;

using Bravenia.UI.Base.PreviewInlineEdit;

namespace Bravenia.UI.Base
{

    public class DiscPreviewAreaImage : System.Windows.Controls.Image
    {

        /// <summary>
        /// String resource ID passed to StringLoader to fetch the warning tooltip text.
        /// </summary>
        private const string DISCPREVIEWAREA_WARNING_ID = "Scr-1_TIP_4-3";

        /// <summary>
        /// Created on the first StartTimer call and reused afterwards.
        /// </summary>
        private System.Timers.Timer m_retardTimer;
        private ToolTip m_WarningToolTip;

        private ResourceLoad.StringLoader m_StringLoader;

        /// <summary>
        /// Processors set from outside; each is reset once and dropped on the next mouse press.
        /// </summary>
        private TitleEditCommandProcesser m_titleEditCommandProcesser;
        private DiscTitleEditCommandProcesser m_discTitleEditCommandProcesser;

        private string m_toolTipPrompt = string.Empty;
        private string m_toolTipWarning = string.Empty;

        private ThicknessConverter m_thicknessConverter = new ThicknessConverter();

        public DiscPreviewAreaImage()
        {
            InitImage();
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Mouse Left button down
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            // A left click on the image first resets any pending inline title edit.
            ResetNoneEditTextBox();
            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Mouse Right button down
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseRightButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            ResetNoneEditTextBox();
            base.OnMouseRightButtonDown(e);
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Loads the warning tool tip text
        /// </summary>
        private void SetToolTipTextID()
        {
            m_StringLoader = new ResourceLoad.StringLoader();
            m_toolTipWarning = m_StringLoader.GetString(DISCPREVIEWAREA_WARNING_ID);
        }

        /// <summary>
        /// Creates the warning tool tip
        /// </summary>
        private void SetToolTipResource()
        {
            SetToolTipTextID();

            m_WarningToolTip = new ToolTip();
            m_WarningToolTip.Opacity = Convert.ToDouble(1);
            m_WarningToolTip.BorderBrush = Brushes.Black;
            // "1,1,1,1" parses to a uniform border of 1 on every side.
            m_WarningToolTip.BorderThickness = (Thickness)m_thicknessConverter.ConvertFromInvariantString("1,1,1,1");
            m_WarningToolTip.Content = m_toolTipWarning;

        }

        /// <summary>
        /// Init Image property from InitImage()
        /// </summary>
        private void InitImage()
        {
            // Uniform scales the image to fit while keeping its aspect ratio.
            Stretch = Stretch.Uniform;
            this.Margin = new Thickness(0, 0, 0, 0);

        }

        //use retard timer
        private void StartTimer()
        {
            if (m_retardTimer == null)
            {
                // 5000 ms gives a 5-second delay; the Elapsed handler is attached only here, so
                // later calls do not add duplicate handlers.
                m_retardTimer = new System.Timers.Timer(5000);
                m_retardTimer.Elapsed += new ElapsedEventHandler(OnTreatmentToolTipContent);
            }
            else
            {
                // Stop followed by Start restarts the full countdown, so repeated calls within 5
                // seconds push the reset back.
                m_retardTimer.Stop();
            }
            m_retardTimer.Start();
        }

        private void OnTreatmentToolTipContent(object sender, ElapsedEventArgs e)
        {
            if (m_retardTimer != null)
            {
                // Stopping here makes the timer fire once per start rather than repeating every 5
                // seconds.
                m_retardTimer.Stop();
            }
            // With no SynchronizingObject, Elapsed runs on a thread-pool thread, and WPF
            // properties must be touched on the dispatcher thread. The handler therefore
            // re-invokes itself synchronously there with Send priority, and on that pass
            // CheckAccess is true.
            if (this.Dispatcher.CheckAccess())
            {
                SetPromptInfo();
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                    new ElapsedEventHandler(OnTreatmentToolTipContent), sender, new object[] { e });
            }
        }

        /// <summary>
        /// RewriteImageToolTip
        /// </summary>
        private void SetPromptInfo()
        {
            //if image control is visable
            if (this.Visibility == Visibility.Visible)
            {
                this.Cursor = Cursors.Arrow;//normal cursors
                // Expects m_WarningToolTip to have been created by SetToolTipResource beforehand.
                m_WarningToolTip.IsOpen = false;
                this.ToolTip = null;
            }
        }

        /// <summary>
        /// setWarningInfo
        /// </summary>
        private void SetWarningInfo()
        {
            //if image control is visable
            if (this.Visibility == Visibility.Visible)
            {
                this.Cursor = Cursors.No;// warning cursors
                m_WarningToolTip.IsOpen = true;
                this.ToolTip = m_WarningToolTip;
                // Forces an immediate layout pass so the cursor and tooltip change take effect at
                // once.
                this.UpdateLayout();
            }
        }

        /// <summary>
        /// ResetNoneEditTextBox
        /// </summary>
        private void ResetNoneEditTextBox()
        {
            if (m_titleEditCommandProcesser != null)
            {
                // Each processor is reset and then cleared, so further clicks do nothing until a
                // new one is assigned.
                m_titleEditCommandProcesser.ResetTextBox();
                m_titleEditCommandProcesser = null;
            }
            if (m_discTitleEditCommandProcesser != null)
            {
                m_discTitleEditCommandProcesser.ResetTextBox();
                m_discTitleEditCommandProcesser = null;
            }
        }

        internal TitleEditCommandProcesser TitleEditCommandProcesser
        {
            get { return m_titleEditCommandProcesser; }
            set { m_titleEditCommandProcesser = value; }
        }

        internal DiscTitleEditCommandProcesser DiscTitleEditCommandProcesser
        {
            get { return m_discTitleEditCommandProcesser; }
            set { m_discTitleEditCommandProcesser = value; }
        }
    }
}
