/*
 * Shows one item at a time from a list of stills and videos and lets the user step through the
 * list, play, seek, mute and rotate it. The constructor restores the window size, maximised state
 * and volume from the registry, and it sets the localised tooltips. SetLogicInterface must supply
 * the player before the window loads, because OnLoaded sets up the player, embeds the native
 * preview host, hooks CallbackFuncImpl and posts the first Play. After that, the button handlers,
 * the slider handlers and the player callbacks all share m_PlayState and m_OrderNum, and SetState,
 * SetVolState and SetUIState redraw the controls from them. On close the settings are written back
 * and the player is released.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Security.Permissions;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using System.Text;
using Bravenia.Utility;
using Temujin.Model;
using Bravenia.Model;
using Bravenia.Logic;
using Bravenia.Logic.Player;
using Bravenia.UI.ResourceLoad;
using Timer = System.Windows.Forms.Timer;

namespace Bravenia.UI.Play
{
    public partial class PlayUI : Window
    {

        #region String ID
        /// <summary xml:space="preserve">
        /// Str ID 
        /// </summary>
        /// Preview id
        private const string ID_SCR_6_STR_0_1 = "Scr-6_STR_0-1";

        private const string ID_SCR_6_STR_1_1 = "Scr-6_STR_1-1";

        /// Tip id
        private const string ID_SCR_6_TIP_2_1 = "Scr-6_TIP_2-1";
        /// <summary>
        /// The tooltip ids below are looked up through newLoader, in the constructor and for the
        /// four tooltip fields.
        /// </summary>
        private const string ID_SCR_6_TIP_2_1_2 = "Scr-6_TIP_2-1-2";
        private const string ID_SCR_6_TIP_2_2 = "Scr-6_TIP_2-2";
        private const string ID_SCR_6_TIP_2_3 = "Scr-6_TIP_2-3";
        private const string ID_SCR_6_TIP_2_4 = "Scr-6_TIP_2-4";
        private const string ID_SCR_6_TIP_2_5 = "Scr-6_TIP_2-5";
        private const string ID_SCR_6_TIP_2_6 = "Scr-6_TIP_2-6";
        private const string ID_SCR_6_TIP_2_7_2 = "Scr-6_TIP_2-7-2";
        private const string ID_SCR_6_TIP_2_7_1 = "Scr-6_TIP_2-7-1";
        private const string ID_SCR_6_TIP_2_8 = "Scr-6_TIP_2-8";

        /// <summary>
        /// The ids for the Previous and Next tooltips and for the close button caption.
        /// </summary>
        private const string ID_SCR_6_TIP_E_1 = "Scr-6_TIP_E-1";
        private const string ID_SCR_6_TIP_E_2 = "Scr-6_TIP_E-2";
        private const string ID_SCR_6_STR_E_3 = "Scr-6_STR_E-3";
        #endregion

        #region Regist Mac keyword

        /// <summary>
        /// keyword "Width" that could be saven in or read from register
        /// </summary>
        private const string MAC_WIDTH = "Width";

        /// <summary>
        /// keyword "Height" that could be saven in or read from register
        /// </summary>
        private const string MAC_HEIGHT = "Height";

        /// <summary>
        /// keyword "MaxState" that could be saven in or read from register
        /// </summary>
        private const string MAC_MAXSTATE = "MaxState";

        /// <summary>
        /// keyword "Volume" that could be saven in or read from register
        /// </summary>
        private const string MAC_VOLUME = "Volume";

        /// <summary>
        /// keyword "Mute" that could be saven in or read from register
        /// </summary>
        private const string MAC_MUTE = "Mute";

        /// <summary>
        /// keyword "VideoMode" that could be saven in or read from register
        /// </summary>
        private const string MAC_VIDEOMODE = "VideoMode";

        #endregion

        /// <summary xml:space="preserve">
        /// Format information
        /// </summary>
        private const string FORMAT_1_2_3 = "{0:D2}:{1:D2}:{2:D2}";
        /// <summary>
        /// Joins the current time code and the total play time, as in "00:00:05 / " followed by the
        /// total text. Both arguments passed in this file are strings, so the D specifier leaves
        /// them unchanged.
        /// </summary>
        private const string FORMAT_TIME = "{0:D} / {1:D}";

        #region Contens Editor String ID
        /// <summary>
        /// Id of a contents-editor string, kept beside the other string ids.
        /// </summary>
        private const string ID_DISC_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        #endregion

        /// <summary>
        /// Sound button tooltips. m_SoundDisable is shown while sound is on and m_SoundEnable while
        /// it is muted, so each one names the action a click would take.
        /// </summary>
        private string m_SoundDisable = string.Empty;
        private string m_SoundEnable = string.Empty;
        /// <summary>
        /// Play/Pause tooltips. These are readonly but still assignable in the constructor.
        /// m_ToPause is shown while Playing and m_ToPlay in every other state.
        /// </summary>
        private readonly string m_ToPlay = string.Empty;
        private readonly string m_ToPause = string.Empty;

        /// <summary>
        /// Total play-time text from PlayManager for the current video; it forms the right half of
        /// the time code.
        /// </summary>
        private string m_VideoFrameCount = string.Empty;

        #region Constant value

        //MaxState Status flag
        private const string MAXSTATE = "1";

        /// <summary>
        /// Compared with param1 of an M_NOTIFY callback; on a match the preview rectangle is
        /// resized to the placeholder's current size.
        /// </summary>
        private const int SIZE = 5;

        /// <summary>
        /// Notice message
        /// </summary>
        private const uint M_NOTIFY = 0x0210;
        /// <summary>
        /// Message ids handled in CallbackFuncImpl. The preview notifications sit 100 to 105 above
        /// the 0x0400 base and the power-manager requests 108 to 111 above it.
        /// </summary>
        private const uint M_DRP_PREVIEW_NOTIFY_END = 0x0400 + 103;
        private const uint M_DRP_PREVIEW_NOTIFY_SEEK = 0x0400 + 104;
        private const uint M_DRP_PREVIEW_NOTIFY_ERROR = 0x0400 + 105;
        private const uint M_DRP_PREVIEW_NOTIFY_STARTED = 0x0400 + 101;
        private const uint M_DRP_PREVIEW_NOTIFY_PROGRESS = 0x0400 + 102;
        private const uint M_DRP_PREVIEW_NOTIFY_INITIALIZED = 0x0400 + 100;
        private const uint M_POWER_MANAGER_PAUSE = 0x0400 + 111;
        private const uint M_POWER_MANAGER_STOP_CURRENT = 0x0400 + 108;
        private const uint M_POWER_MANAGER_STOP_APPLICATION = 0x0400 + 109;
        private const uint M_POWER_MANAGER_RESUME_APPLICATION = 0x0400 + 110;

        private const int CLICK = 0x0201;
        private const int DBCLICK = 0x0203;
        /// <summary>
        /// Index of the first list item. It is the lower bound for Previous, and the constructor
        /// falls back to it when given a negative index.
        /// </summary>
        private const int ORIGINALPOS = 0;
        #endregion

        #region Attribute
        /// <summary>
        /// Transport state shared by the buttons, the slider handlers and the callbacks. Play also
        /// reads it when an item changes, so a video keeps playing after Next or Previous if the
        /// last one was moving.
        /// </summary>
        private PlayState m_PlayState;
        /// <summary>
        /// Index of the current item in m_MediaInfoList. Next and Previous keep it in 0..Count-1 by
        /// returning early at either end.
        /// </summary>
        private int m_OrderNum = ORIGINALPOS;
        /// <summary>
        /// Direction value of the current still, passed through PlayManager.Rotate to the player.
        /// </summary>
        private int m_PictureState;

        /// <summary>
        /// Frame count of the current video. The seek slider runs from 0 to this value minus 1, so
        /// 300 frames give 0..299.
        /// </summary>
        private long m_LengthOfTime = 0;
        /// <summary>
        /// False while muted. OnLoaded restores it from the Mute registry value and OnPreviewClosed
        /// writes it back as 0 or 1.
        /// </summary>
        private bool m_IsSounding = true;
        /// <summary>
        /// Tells OnPlayPositionChanged whether a slider change came from the user. The progress
        /// callback and the drag handlers clear it before they move the slider. The next change
        /// then only sets it back to true and does not seek.
        /// </summary>
        private bool m_IsDraging = true;
        /// <summary>
        /// Holds MediaFileProperty objects; each access casts the element.
        /// </summary>
        private ArrayList m_MediaInfoList;
        /// <summary>
        /// True when the window was opened on a given index (orderNum &gt;= 0). Rotation then
        /// applies to that one item; otherwise it applies to the whole list.
        /// </summary>
        private bool m_IsFromDouble = true;
        /// <summary>
        /// The player. Every playback call goes through it; it is set only by SetLogicInterface.
        /// </summary>
        private PlayerWrapper m_MediaObject;

        /// <summary>
        /// True when the current item's type is FileType.STILL. It selects the still or video
        /// branch in Play and the control layout in SetState and SetVolState.
        /// </summary>
        private bool m_IsPicture = true;
        /// <summary>
        /// Set by either rotate handler. On close it causes the undo/redo history to be cleared.
        /// </summary>
        private bool m_hadDoneRotateOperation = false;

        /// <summary>
        /// Performs the actual picture rotation on the media list items.
        /// </summary>
        private IContentsEditor editor;
        /// <summary>
        /// Looks up localised UI strings by id.
        /// </summary>
        private StringLoader newLoader = new StringLoader();
        /// <summary>
        /// Supplies the content list view kept in step with the preview, and on close receives the
        /// last previewed index. Every use is skipped while it is null.
        /// </summary>
        private ITemujinBaseUI m_TemujinUI;

        /// <summary>
        /// Taken from IsOnlineContent. While it is true, the rotate buttons stay disabled for
        /// stills.
        /// </summary>
        private bool m_IsAlbumContent = false;
        /// <summary>
        /// Conversion factor from PlayManager.GetDiscVideoFormatProperty. GetTimeStrOfFrame needs
        /// it to turn a frame number into a TimeSpan.
        /// </summary>
        private double m_VideoFrameToTime = 0;

        /// <summary>
        /// The list view whose selection follows the previewed item.
        /// </summary>
        private ListView m_CurContentEditorListView = null;

        /// <summary>
        /// Undo/redo history, cleared on close if a rotation was made.
        /// </summary>
        private IUndoRedo m_iUndoRedo = null;
        /// <summary>
        /// Reads and writes the persisted window, volume and mode settings.
        /// </summary>
        private RegistryEditor m_registry = new RegistryEditor();

        /// <summary>
        /// Volume slider range, 0 to 100, also sent to the player as a uint.
        /// </summary>
        private const uint SLIDER_SOUND_MAXIMUM = 100;
        private const uint SLIDER_SOUND_MINIMUM = 0;

        /// <summary>
        /// Scratch value for registry reads, overwritten by each read.
        /// </summary>
        string regValue = string.Empty;

        /// <summary>
        /// Windows Forms timer ticking every 100 ms, started and stopped only around a slider drag.
        /// Each tick seeks the player to the slider position so the picture follows the thumb.
        /// </summary>
        private Timer m_Timer = new Timer();
        /// <summary>
        /// True from drag start to drag completion. It stops OnPlayPositionChanged from seeking on
        /// each value change during a drag.
        /// </summary>
        private bool m_isDragging2 = false;


        /// <summary>
        /// Native child window that shows the preview; it is created in OnLoaded and disposed on
        /// close.
        /// </summary>
        private CPreviewHwndHost host = null;
        #endregion

        /// <summary>
        /// Routed command for help; OnHelp forwards it to PlayManager.
        /// </summary>
        public static RoutedCommand m_Help = new RoutedCommand();

        /// <summary>
        /// Signature used to post Play through the dispatcher with its MediaFileProperty argument.
        /// </summary>
        private delegate void UpdatePlay(MediaFileProperty prop);

        /// <summary>
        /// Set when closing starts, so error callbacks that arrive during teardown show no message.
        /// </summary>
        private bool m_hasUnloaded;

        #region Property
        /// <summary>
        /// Lets the caller learn after the preview whether a rotation was made.
        /// </summary>
        public bool HadDoneRotateOperation
        {
            get { return m_hadDoneRotateOperation; }
            set { m_hadDoneRotateOperation = value; }
        }

        /// <summary>
        /// The editor's application object (its TemujinApp, set by the material tray).
        /// </summary>
        public object PlayUITemujinApp { get; set; }

        public bool StartFlag { get; set; }

        /// <summary>
        /// Division limits of the disc as a whole and of one playlist (0 for none).
        /// </summary>
        public int AllPlaylistMaxDivisonNumber { get; set; }
        public int OnePlaylistMaxDivisonNumber { get; set; }
        #endregion

        /// <summary>
        /// Raised when Next or Previous has moved the preview to another item.
        /// </summary>
        public event IsMoveToNext MoveToNext;
        public event IsMoveToPrevious MoveToPrevious;


        /// <summary>
        /// Help is handled by PlayManager; this window only relays the request.
        /// </summary>
        private void OnHelp(object sender, RoutedEventArgs e)
        {
            PlayManager.OnPlayUIHelp();
        }

        /// <summary>
        /// Makes the Paused state be applied only once per drag, on the first value change;
        /// OnDragStarted resets it.
        /// </summary>
        private bool m_hasSetStateAsDragging = false;
        /// <summary>
        /// A negative orderNum starts at the first item and marks the list for whole-list rotation;
        /// for example, -1 gives index 0 with m_IsFromDouble false. The body runs inside an empty
        /// catch, so a failing step, such as a non-numeric registry value, skips every step after
        /// it without notice.
        /// </summary>
        public PlayUI(ArrayList mediaInfoList, int orderNum)
        {
            try
            {
                InitializeComponent();

                // Loads the short date pattern before any item title is formatted.
                GetRegEditCurrentSystemShortDate();

                m_MediaInfoList = mediaInfoList;
                if (orderNum < 0)
                {
                    m_OrderNum = ORIGINALPOS;
                    m_IsFromDouble = false;
                }
                else
                {
                    m_OrderNum = orderNum;
                    m_IsFromDouble = true;
                }

                // Tooltip texts for the sound and play/pause buttons, swapped later as the state
                // changes.
                m_SoundDisable = newLoader.GetString(ID_SCR_6_TIP_2_7_2);
                m_SoundEnable = newLoader.GetString(ID_SCR_6_TIP_2_7_1);
                m_ToPlay = newLoader.GetString(ID_SCR_6_TIP_2_1);
                m_ToPause = newLoader.GetString(ID_SCR_6_TIP_2_1_2);

                //Set the width and height of form
                regValue = m_registry.ReadValue(Bravenia.Utility.PelvovanProject.COMMON,
                    TemujinModule.PLAY,
                    MAC_WIDTH);
                if (!string.IsNullOrEmpty(regValue))
                {
                    this.playUI.Width = Convert.ToDouble(regValue);
                }
                regValue = m_registry.ReadValue(Bravenia.Utility.PelvovanProject.COMMON,
                  TemujinModule.PLAY,
                  MAC_HEIGHT);
                if (!string.IsNullOrEmpty(regValue))
                {
                    this.playUI.Height = Convert.ToDouble(regValue);
                }

                regValue = m_registry.ReadValue(Bravenia.Utility.PelvovanProject.COMMON,
                        TemujinModule.PLAY,
                        MAC_MAXSTATE);
                // The maximised flag is stored as 1 or 0, so only the text "1" maximises the
                // window.
                if (regValue == MAXSTATE)
                {
                    this.playUI.WindowState = WindowState.Maximized;
                }
                //Set Sound

                //Init the volume slider...
                sliderSound.Value = 100;
                // 100 stays the volume when no history is stored.
                sliderSound.Maximum = SLIDER_SOUND_MAXIMUM;
                sliderSound.Minimum = 0;

                //Based on UE_1-73, Set Preview Volume History
                regValue = m_registry.ReadValue(Bravenia.Utility.PelvovanProject.COMMON,
                                    TemujinModule.MAIN,
                                    MAC_VOLUME);
                // Volume is kept in the MAIN section and the window size in the PLAY section,
                // matching the keys OnPreviewClosed writes.
                if (!string.IsNullOrEmpty(regValue))
                {
                    sliderSound.Value = Convert.ToDouble(regValue);
                }

                //Set Seek Bar Timer interval by ms
                m_Timer.Interval = 100;
                // Ticks reach OnTime only while the timer runs, between OnDragStarted and
                // OnDragCompleted.
                m_Timer.Tick += new EventHandler(OnTime);

                //Based on UE_4-131, Init the control caption...
                this.playUI.Title = this.newLoader.GetString(ID_SCR_6_STR_0_1);
                // The first tooltip is the pause text, the same string later held in m_ToPause.
                this.Play_Pause_Button.ToolTip = this.newLoader.GetString(ID_SCR_6_TIP_2_1_2);
                this.Stop_Button.ToolTip = this.newLoader.GetString(ID_SCR_6_TIP_2_2);
                this.Reverse.ToolTip = this.newLoader.GetString(ID_SCR_6_TIP_2_3);
                this.Forward.ToolTip = this.newLoader.GetString(ID_SCR_6_TIP_2_4);
                this.RotateLeft.ToolTip = this.newLoader.GetString(ID_SCR_6_TIP_2_5);
                this.RotateRight.ToolTip = this.newLoader.GetString(ID_SCR_6_TIP_2_6);
                this.sliderSound.ToolTip = this.newLoader.GetString(ID_SCR_6_TIP_2_8);
                Previous.ToolTip = newLoader.GetString(ID_SCR_6_TIP_E_1);
                Next.ToolTip = newLoader.GetString(ID_SCR_6_TIP_E_2);



                // The close button shows localised text rather than an icon tooltip.
                this.btnClose.Content = this.newLoader.GetString(ID_SCR_6_STR_E_3);


            }
            catch { }
        }

        /// <summary>
        /// m_CurrentSystemShortDate holds the short date pattern from the registry.
        /// m_CurrentFileTakeTime holds the current item's formatted taken time, which
        /// SetFileTakeTime uses as a base. Date and time patterns are joined with one space; a
        /// short pattern of yyyy/MM/dd gives "yyyy/MM/dd HH:mm:ss".
        /// </summary>
        private string m_CurrentSystemShortDate = string.Empty;
        private string HAIFCASE_SPACPE = " ";
        private string m_CurrentFileTakeTime = string.Empty;
        private const string m_LongDateFormat = "HH:mm:ss";
        /// <summary>
        /// get CurrentSystemShortDate
        /// </summary>
        private void GetRegEditCurrentSystemShortDate()
        {
            // With no registry object the pattern stays empty, and taken times are then shown as
            // raw text.
            if (m_registry != null)
            {
                this.m_CurrentSystemShortDate = m_registry.GetRegEditCurrentSystemShortDate();
            }
        }
        /// <summary>
        /// set display the date format
        /// </summary>
        private string SetDisPlayDateFormat(string fileinfotime)
        {
            string strTime = string.Empty;
            // Empty input gives an empty string. Otherwise the text is parsed with
            // Convert.ToDateTime under the current culture, so unparsable text throws to the
            // caller.
            if (!string.IsNullOrEmpty(fileinfotime))
            {
                strTime = Convert.ToDateTime(fileinfotime).ToString(m_CurrentSystemShortDate + HAIFCASE_SPACPE + m_LongDateFormat);
            }
            return strTime;
        }
        /// <summary>
        /// set the title value
        /// </summary>
        /// <param name="fileProperty"></param>
        private void SetPlaylistUITitle(MediaFileProperty fileProperty)
        {
            // A null property leaves both title texts unchanged.
            if (fileProperty != null)
            {
                string fileinfotime = fileProperty.TakenTime.ToString().Trim();
                if (!string.IsNullOrEmpty(fileinfotime))
                {
                    // Without a date pattern the raw text is shown and m_CurrentFileTakeTime stays
                    // empty. SetFileTakeTime then never rewrites it during playback.
                    if (string.IsNullOrEmpty(this.m_CurrentSystemShortDate))
                    {
                        FileTakeTime.Text = fileinfotime;
                    }
                    else
                    {
                        string dispformat = SetDisPlayDateFormat(fileinfotime);
                        m_CurrentFileTakeTime = dispformat;
                        FileTakeTime.Text = dispformat;
                    }
                }
                else
                {
                    FileTakeTime.Text = string.Empty;
                    m_CurrentFileTakeTime = string.Empty;
                }

                // The file name is shown trimmed, or cleared when empty.
                string fileinfoname = fileProperty.FileName.ToString().Trim();
                if (!string.IsNullOrEmpty(fileinfoname))
                {
                    FileName.Text = fileinfoname;
                }
                else
                {
                    FileName.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// set the current listview info
        /// </summary>
        private void SetCurContentEditorListView()
        {
            // Fetched again on each load, since the owning UI provides the list view.
            if (m_TemujinUI != null)
            {
                m_CurContentEditorListView = m_TemujinUI.GetContentEditorListview();
            }
        }

        /// <summary>
        /// set the current listview item select status
        /// </summary>
        /// <param name="itemIndex"></param>
        /// <param name="first"></param>
        private void SetCurrentListviewItemSelectStatus(int itemIndex, bool first)
        {
            // The first=true path clears the selection of every generated item and then selects
            // itemIndex. A step clears only the two neighbours, since Next and Previous move by
            // one: moving from 3 to 4 deselects 3 and 5, selects 4 and scrolls to it.
            if (m_CurContentEditorListView != null)
            {
                if (first)
                {
                    //fixed bug of  could't select multi items when escape play
                    SetListviewItemSelectStatus(0, true, false);
                    SetListviewItemSelectStatus(itemIndex, false, true);
                }
                else
                {
                    SetListviewItemSelectStatus(itemIndex - 1, false, false);
                    SetListviewItemSelectStatus(itemIndex + 1, false, false);
                    SetListviewItemSelectStatus(itemIndex, false, true);
                }
            }
        }
        private void SetListviewItemSelectStatus(int itemIndex, bool IsAllSet, bool IsSelect)
        {
            if (m_CurContentEditorListView != null)
            {
                // Items whose containers have not been generated give null from ContainerFromIndex
                // and are skipped. A virtualised list can therefore keep old selections on items
                // that are off screen.
                if (IsAllSet)
                {
                    //fixed bug of  could't select multi items when escape play          
                    for (int i = 0; i < m_CurContentEditorListView.Items.Count; i++)
                    {
                        ListBoxItem listItem = m_CurContentEditorListView.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                        if (listItem != null)
                        {
                            listItem.IsSelected = IsSelect;
                        }
                    }
                }
                else
                {
                    // Out-of-range indexes, such as -1 for the neighbour of the first item or
                    // Count for that of the last, are ignored.
                    if (itemIndex > -1 && itemIndex < m_CurContentEditorListView.Items.Count)
                    {
                        ListBoxItem listItem = m_CurContentEditorListView.ItemContainerGenerator.ContainerFromIndex(itemIndex) as ListBoxItem;
                        if (listItem != null)
                        {
                            listItem.IsSelected = IsSelect;
                        }
                        // In this branch IsAllSet is false, so the scroll happens whenever an item
                        // is selected.
                        if (IsSelect && (!IsAllSet))
                        {
                            this.SetListviewScroll(itemIndex, m_CurContentEditorListView);
                        }
                    }
                }
            }
        }

        private void SetListviewScroll(int itemIndex, ListView listview)
        {
            // Scrolls only when the item's container exists, so an item that was never generated
            // is not brought into view.
            if (itemIndex > -1 && itemIndex < listview.Items.Count)
            {
                ListViewItem listItem = listview.ItemContainerGenerator.ContainerFromIndex(itemIndex) as ListViewItem;
                if (listItem != null)
                {
                    listview.ScrollIntoView(listview.Items[itemIndex]);
                }
            }
        }

        #region Previous and Next Status
        private void MaxContentButtonStatus()
        {
            // Used when the last item is reached. Focus moves to Previous because Next is being
            // disabled.
            Next.IsEnabled = false;
            Previous.IsEnabled = true;
            Previous.Focus();
            ffd_skip.Visibility = Visibility.Hidden;
            ffd_skip_disabled.Visibility = Visibility.Visible;
            rew_skip.Visibility = Visibility.Visible;
            rew_skip_disabled.Visibility = Visibility.Hidden;
        }

        private void MinContentButtonStatus()
        {
            // Used when the first item is reached. Focus moves to Next because Previous is being
            // disabled.
            Previous.IsEnabled = false;
            Next.IsEnabled = true;
            Next.Focus();
            rew_skip.Visibility = Visibility.Hidden;
            rew_skip_disabled.Visibility = Visibility.Visible;
            ffd_skip.Visibility = Visibility.Visible;
            ffd_skip_disabled.Visibility = Visibility.Collapsed;
        }

        private void NormalContentButtonStatus()
        {
            // Used for a middle item; both skip buttons are enabled and focus is left where it is.
            Previous.IsEnabled = true;
            rew_skip.Visibility = Visibility.Visible;
            rew_skip_disabled.Visibility = Visibility.Collapsed;
            Next.IsEnabled = true;
            ffd_skip.Visibility = Visibility.Visible;
            ffd_skip_disabled.Visibility = Visibility.Collapsed;
        }
        #endregion
        /// <summary>
        /// Set the LogicInterface
        /// </summary>
        /// <param name="ContentsEditor"></param>
        /// <param name="media"></param>
        public void SetLogicInterface(IContentsEditor ContentsEditor,
                PlayerWrapper media, IUndoRedo iUndoRedo)
        {
            // Must be called before the window loads: OnLoaded, Play and every handler call
            // m_MediaObject, and rotation calls editor.
            this.editor = ContentsEditor;
            this.m_MediaObject = media;
            this.m_iUndoRedo = iUndoRedo;
        }

        /// <summary>
        /// Set the TemujinInterface
        /// </summary>
        /// <param name="temujinUI"></param>
        public void SetTemujinInterface(ITemujinBaseUI temujinUI)
        {
            // Optional. Without it, list view syncing and the final index report are skipped.
            this.m_TemujinUI = temujinUI;
        }
        #region OnStateChanged
        private void OnStateChanged(object o, EventArgs e)
        {
            // Only minimising is mirrored to the owner window; maximise and restore stay local to
            // this window.
            switch (WindowState)
            {
                case WindowState.Minimized:
                    this.Owner.WindowState = this.WindowState;
                    break;
            }
        }
        #endregion

        #region OnLoaded
        /// <summary>
        /// when PlayUI is Loaded, getting the parameters in the Reg
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The video mode flag is read from a different registry section than the size and
                // volume keys. The text "1" selects SetMod(true) and any other value
                // SetMod(false).
                regValue = m_registry.ReadValue(Bravenia.Utility.PelvovanProject.PELVOVAN,
                        TemujinModule.MAIN,
                        MAC_VIDEOMODE);
                if (regValue == MAXSTATE)
                {
                    this.m_MediaObject.SetMod(true);
                }
                else
                {
                    this.m_MediaObject.SetMod(false);
                }
                // Power management and screen blocking last for the life of the window;
                // OnPreviewClosed undoes both with StopPowerManager and AllowScreen.
                this.m_MediaObject.StartPowerManager();
                this.m_MediaObject.PreventScreen();

                // Both end checks run, so a one-item list disables Previous and Next together.
                if (m_OrderNum == ORIGINALPOS)
                {
                    Previous.IsEnabled = false;
                    rew_skip.Visibility = Visibility.Hidden;
                    rew_skip_disabled.Visibility = Visibility.Visible;
                }

                if (m_OrderNum == m_MediaInfoList.Count - 1)
                {
                    Next.IsEnabled = false;
                    ffd_skip.Visibility = Visibility.Hidden;
                    ffd_skip_disabled.Visibility = Visibility.Visible;
                }

                SetCurContentEditorListView();
                // An index past the list end throws here, and the catch then shows the error and
                // closes the window.
                MediaFileProperty videoFileProperty = (MediaFileProperty)m_MediaInfoList[m_OrderNum];
                SetPlaylistUITitle(videoFileProperty);
                SetCurrentListviewItemSelectStatus(m_OrderNum, true);

                if (videoFileProperty.Type == FileType.STILL)
                {
                    m_IsPicture = true;
                }
                else
                {
                    m_IsPicture = false;
                }
                m_IsAlbumContent = videoFileProperty.IsOnlineContent;
                // Mute is stored as 1 or 0; only "1" starts muted.
                regValue = m_registry.ReadValue(Bravenia.Utility.PelvovanProject.COMMON,
                    TemujinModule.MAIN,
                    MAC_MUTE);
                if (regValue == MAXSTATE)
                {
                    this.m_IsSounding = false;
                }
                else
                {
                    this.m_IsSounding = true;
                }

                SetState();
                SetVolState();
                
                // The native host takes the placeholder's laid-out size. That size is only known
                // once the window is loaded, which is why the host is built here and not in the
                // constructor.
                int ipreviewwinWidth = (int)insertHwndHostHere.ActualWidth;
                int ipreviewwinHeight = (int)insertHwndHostHere.ActualHeight;

                // The placeholder's top-left point, relative to the window's parent, becomes the
                // host's position.
                Point p = insertHwndHostHere.TranslatePoint(new Point(0.0, 0.0), (UIElement)this.Parent);
                    
                host = new CPreviewHwndHost((int)p.X, (int)p.Y, ipreviewwinWidth, ipreviewwinHeight);
                this.insertHwndHostHere.Child = host;
                // The player is given to the host before the window is attached and the callback
                // registered, so callbacks find a player in place.
                host.SetManagedClass(m_MediaObject);
                host.SetWindowToHandler();
                host.SetCallback(new CallbackFunc(CallbackFuncImpl));

                // Play is posted at Send priority instead of being called here, so it runs after
                // this handler returns with the host in place. Because it runs later, its
                // exceptions fall outside this try block.
                this.Dispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.Send,
                        new UpdatePlay(this.Play), videoFileProperty);
                // A fresh window starts with no rotation recorded.
                this.m_hadDoneRotateOperation = false;
            }
            catch
            {
                // Any failure while loading reports an error and closes the preview.
                PlayManager.ShowMessageErrorInfoForPlaylist();
                this.Close();
            }
        }
        #endregion

        #region OnClickNext
        /// <summary>
        /// when click next button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickNext(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns at the last item: with Count 5 and m_OrderNum 4, 5 <= 5 holds.
                if (m_MediaInfoList.Count <= m_OrderNum + 1)
                {
                    return;
                }
                // The current item is stopped and its timeline reset before the index moves, so
                // Play builds the next item on a clean timeline.
                m_MediaObject.Stop();
                m_MediaObject.InitTimeLine();
                ++m_OrderNum;
                // Reaching the last index disables Next; any other index enables both directions.
                if (m_OrderNum == m_MediaInfoList.Count - 1)
                {
                    MaxContentButtonStatus();
                }
                else
                {
                    NormalContentButtonStatus();
                }

                MediaFileProperty videoFileProperty = (MediaFileProperty)m_MediaInfoList[m_OrderNum];
                SetPlaylistUITitle(videoFileProperty);
                SetCurrentListviewItemSelectStatus(m_OrderNum, false);
                // Listeners are told after the title and selection change but before playback
                // starts.
                if (MoveToNext != null)
                {
                    MoveToNext();
                }
                if (videoFileProperty.Type == FileType.STILL)
                {
                    m_IsPicture = true;
                }
                else
                {
                    m_IsPicture = false;
                }
                m_IsAlbumContent = videoFileProperty.IsOnlineContent;
                // Controls are reset for the new item's kind before Play, because Play may disable
                // the slider or refresh the transport state.
                SetState();
                SetVolState();
                Play(videoFileProperty);
            }
            catch
            {
                PlayManager.ShowMessageErrorInfoForPlaylist();
            }
        }
        #endregion


        #region Play
        private void Play(MediaFileProperty prop)
        {
            // Enabled first; each failure path below disables it again and enables the close
            // button.
            sliderPlay.IsEnabled = true;
            // A missing file clears the time code, enables closing and stops here without touching
            // the player.
            if (!PlayManager.IsFilePathExists(prop.FileFullPath))
            {
                this.btnClose.IsEnabled = true;
                this.sliderPlay.IsEnabled = false;
                this.txtTimeCode.Text = string.Empty;
                PlayManager.ShowMessageSomeFileNotExitErrorInfoForPlaylist();
                return;
            }
            // A still is opened on a new timeline and shown over its full frame range, then turned
            // by its stored Direction.
            if (m_IsPicture)
            {
                //Open picture from file
                m_MediaObject.CreateTimeline();
                if (!m_MediaObject.OpenMediaFile(prop.FileFullPath))
                {
                    //some error
                    this.btnClose.IsEnabled = true;
                    this.sliderPlay.IsEnabled = false;
                    PlayManager.ShowMessageErrorInfoForPlaylist();
                    return;
                }

                // The frame count is used as the end of division 0, so the whole file forms one
                // source.
                int iFrameNum = (int)m_MediaObject.GetFrameNum();
                if (!m_MediaObject.CreateMediaSourceByDivision(0, iFrameNum))
                {
                    //some error
                    this.btnClose.IsEnabled = true;
                    this.sliderPlay.IsEnabled = false;
                    PlayManager.ShowMessageErrorInfoForPlaylist();
                    return;
                }
                this.m_PictureState = prop.Direction;
                m_MediaObject.RotatePicture(PlayManager.Rotate(m_PictureState));
            }
            else
            {
                //Open video from file
                tagPlayVideoInfo mInfo = new tagPlayVideoInfo();
                // A video is sent as a one-entry list holding its path and one cut entry per
                // chapter: start and end positions cast to uint, plus the chapter's cut state. An
                // empty chapter list sends an empty cut list.
                ArrayList mInfoCut = new ArrayList();

                mInfo.filePath = prop.FileFullPath;

                ArrayList infoList = new ArrayList();

                for (int index = 0; index < prop.ChapterList.Count; index++)
                {
                    tagPlayCutInfo cutInfo = new tagPlayCutInfo();
                    cutInfo.inPoint = (uint)prop.ChapterList[index].StartPosition;
                    cutInfo.outPoint = (uint)prop.ChapterList[index].EndPosition;
                    cutInfo.state = prop.ChapterList[index].CutState;
                    mInfoCut.Add(cutInfo);
                }

                mInfo.cutInfo = mInfoCut;
                infoList.Add(mInfo);

                // A failed preview setup reports an error and leaves the slider disabled.
                if (!m_MediaObject.AllItemPreview(infoList))
                {
                    this.btnClose.IsEnabled = true;
                    this.sliderPlay.IsEnabled = false;
                    PlayManager.ShowMessageErrorInfoForPlaylist();
                    return;
                }
            }

            // Both stills and videos start through StartPlay; its failure is handled like the
            // earlier ones.
            if (!m_MediaObject.StartPlay())
            {//some error
                this.btnClose.IsEnabled = true;
                this.sliderPlay.IsEnabled = false;
                PlayManager.ShowMessageErrorInfoForPlaylist();
                return;
            }
            // Only videos use the slider, time code and volume; stills end here, apart from the
            // default button.
            if (!m_IsPicture)
            {
                this.sliderPlay.Value = 0;
                m_LengthOfTime = m_MediaObject.GetFrameNum();
                this.sliderPlay.Maximum = m_LengthOfTime - 1;

                this.sliderPlay.Minimum = 0;
                // The total-time text and the frame-to-time factor both come from PlayManager for
                // this item and its frame count.
                m_VideoFrameCount = PlayManager.GetVideoPlayTimeCount(prop);

                m_VideoFrameToTime = PlayManager.GetDiscVideoFormatProperty(prop, m_LengthOfTime);
                int frameIndex = 0;
                // The time code starts at frame 0, shown as the elapsed time followed by the
                // total.
                this.txtTimeCode.Text = String.Format(FORMAT_TIME, GetTimeStrOfFrame(frameIndex), m_VideoFrameCount);

                // While muted the player gets 0, but the slider keeps the user's level for
                // unmuting.
                if (m_IsSounding)
                {
                    m_MediaObject.SetVolume((uint)sliderSound.Value);
                }
                else
                {
                    m_MediaObject.SetVolume(0);
                }
                // Only a moving state (Forward, Playing or Reverse) carried over from the previous
                // item restarts playback, and it becomes Playing. Any other state is left as it
                // was.
                if ((m_PlayState == PlayState.Forward) || (m_PlayState == PlayState.Playing) || (m_PlayState == PlayState.Reverse))
                {
                    m_MediaObject.Play();
                    this.m_PlayState = PlayState.Playing;
                }
                SetUIState();
            }
            // Makes Enter press the Play/Pause button, through WPF's default-button handling.
            this.Play_Pause_Button.IsDefault = true;
        }
        #endregion


        #region OnClickPrevious
        /// <summary>
        /// when click previous button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickPrevious(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns at the first item, leaving the current one playing.
                if (m_OrderNum == ORIGINALPOS)
                {
                    return;
                }
                --m_OrderNum;
                m_MediaObject.Stop();
                m_MediaObject.InitTimeLine();

                // Reaching index 0 disables Previous; any other index enables both directions.
                if (m_OrderNum == ORIGINALPOS)
                {
                    MinContentButtonStatus();
                }
                else
                {
                    NormalContentButtonStatus();
                }

                MediaFileProperty videoFileProperty = (MediaFileProperty)m_MediaInfoList[m_OrderNum];
                SetPlaylistUITitle(videoFileProperty);
                SetCurrentListviewItemSelectStatus(m_OrderNum, false);
                // As in OnClickNext, listeners hear of the move before playback of the new item
                // starts.
                if (MoveToPrevious != null)
                {
                    MoveToPrevious();
                }
                if (videoFileProperty.Type == FileType.STILL)
                {
                    m_IsPicture = true;
                }
                else
                {
                    m_IsPicture = false;
                }
                m_IsAlbumContent = videoFileProperty.IsOnlineContent;
                SetState();
                SetVolState();
                // Reuses m_PlayState, so a moving previous item makes this video start playing.
                Play(videoFileProperty);
            }
            catch
            {
                PlayManager.ShowMessageErrorInfoForPlaylist();
            }
        }
        #endregion


        #region OnClickPlayOrPause
        /// <summary>
        /// Based on UE_1-18, show a special picture on some buttons which is inactivity...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickPlayOrPause(object sender, RoutedEventArgs e)
        {
            try
            {
                // Playing pauses; Paused and Stoped continue and become Playing. Forward and
                // Reverse are paused and then continued, which returns them to Playing. Errors are
                // swallowed, so a failed call leaves the state unchanged.
                switch (m_PlayState)
                {
                    case PlayState.Playing:
                        m_MediaObject.Pause();
                        m_PlayState = PlayState.Paused;
                        SetUIState();
                        break;
                    case PlayState.Paused:
                        m_MediaObject.ContinuePlay();
                        m_PlayState = PlayState.Playing;
                        SetUIState();
                        break;
                    case PlayState.Stoped:
                        m_MediaObject.ContinuePlay();
                        m_PlayState = PlayState.Playing;
                        SetUIState();
                        break;
                    case PlayState.Forward:
                        //still video
                        m_MediaObject.Pause();
                        m_MediaObject.ContinuePlay();
                        m_PlayState = PlayState.Playing;
                        SetUIState();
                        break;
                    case PlayState.Reverse:
                        //still video
                        m_MediaObject.Pause();
                        m_MediaObject.ContinuePlay();
                        m_PlayState = PlayState.Playing;
                        SetUIState();
                        break;
                }
            }
            catch
            {
            }
        }
        #endregion

        #region OnClickStop
        /// <summary>
        ///  Based on UE_1-18, show a special picture on some buttons which is inactivity...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickStop(object sender, RoutedEventArgs e)
        {
            try
            {
                // Focus goes to Play/Pause because the Stop button is disabled in the Stoped
                // state.
                Play_Pause_Button.Focus();
                this.m_PlayState = PlayState.Stoped;
                m_MediaObject.Pause();
                this.sliderPlay.Value = 0;
                // Setting the slider to 0 can run OnPlayPositionChanged, which seeks and turns
                // Stoped into Paused when it sees Stoped. The state is therefore set to Stoped
                // again afterwards. Stop is done as a pause plus a seek to 0, so the media stays
                // loaded and Play/Pause can continue from the start.
                this.m_PlayState = PlayState.Stoped;

                m_MediaObject.Seek(0);
                SetUIState();
            }
            catch
            {
            }
        }
        #endregion


        #region OnClickReverse
        /// <summary>
        /// Starts reverse play; pressing it again while already in Reverse does nothing. Errors are
        /// swallowed.
        /// </summary>
        private void OnClickReverse(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.m_PlayState != PlayState.Reverse)
                {
                    m_MediaObject.Reverse();
                    this.m_PlayState = PlayState.Reverse;
                    SetUIState();
                }
            }
            catch
            {
            }
        }

        #endregion

        #region OnClickForward
        /// <summary>
        /// Based on UE_1-18, show a special picture on some buttons which is inactivity...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickForward(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pressing Forward again while already in Forward does nothing.
                if (this.m_PlayState != PlayState.Forward)
                {
                    m_MediaObject.Forward();
                    this.m_PlayState = PlayState.Forward;
                    SetUIState();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// set UiState
        /// </summary>
        private void SetUIState()
        {
            // Maps the transport state to the state icon, the Play/Pause tooltip and the Stop
            // button. Only Stoped disables Stop. Only Playing offers the pause tooltip. Values
            // outside these five cases leave the controls as they are.
            switch (m_PlayState)
            {
                case PlayState.Forward:
                    this.preview_ffd.Visibility = Visibility.Visible;
                    this.preview_pause.Visibility = Visibility.Hidden;
                    this.preview_play.Visibility = Visibility.Hidden;
                    this.preview_rew.Visibility = Visibility.Hidden;

                    this.Play_Pause_Button.ToolTip = this.m_ToPlay;
                    this.Stop_Button.IsEnabled = true;
                    this.stop.Visibility = Visibility.Visible;
                    this.stop_disabled.Visibility = Visibility.Hidden;
                    break;
                case PlayState.Paused:
                    this.preview_ffd.Visibility = Visibility.Hidden;
                    this.preview_pause.Visibility = Visibility.Visible;
                    this.preview_play.Visibility = Visibility.Hidden;
                    this.preview_rew.Visibility = Visibility.Hidden;

                    this.Play_Pause_Button.ToolTip = this.m_ToPlay;
                    this.Stop_Button.IsEnabled = true;
                    this.stop.Visibility = Visibility.Visible;
                    this.stop_disabled.Visibility = Visibility.Hidden;
                    break;
                case PlayState.Playing:
                    this.preview_ffd.Visibility = Visibility.Hidden;
                    this.preview_pause.Visibility = Visibility.Hidden;
                    this.preview_play.Visibility = Visibility.Visible;
                    this.preview_rew.Visibility = Visibility.Hidden;

                    this.Play_Pause_Button.ToolTip = this.m_ToPause;
                    this.Stop_Button.IsEnabled = true;
                    this.stop.Visibility = Visibility.Visible;
                    this.stop_disabled.Visibility = Visibility.Hidden;
                    break;
                case PlayState.Reverse:
                    m_PlayState = PlayState.Reverse;

                    this.preview_ffd.Visibility = Visibility.Hidden;
                    this.preview_pause.Visibility = Visibility.Hidden;
                    this.preview_play.Visibility = Visibility.Hidden;
                    this.preview_rew.Visibility = Visibility.Visible;

                    this.Play_Pause_Button.ToolTip = this.m_ToPlay;
                    this.Stop_Button.IsEnabled = true;
                    this.stop.Visibility = Visibility.Visible;
                    this.stop_disabled.Visibility = Visibility.Hidden;
                    break;
                case PlayState.Stoped:
                    this.preview_ffd.Visibility = Visibility.Hidden;
                    this.preview_pause.Visibility = Visibility.Hidden;
                    this.preview_play.Visibility = Visibility.Hidden;
                    this.preview_rew.Visibility = Visibility.Hidden;

                    this.Play_Pause_Button.ToolTip = this.m_ToPlay;
                    this.Stop_Button.IsEnabled = false;
                    this.stop.Visibility = Visibility.Hidden;
                    this.stop_disabled.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Runs every 100 ms during a drag, so the picture follows the thumb before the drag ends.
        /// </summary>
        private void OnTime(object o, EventArgs e)
        {
            m_MediaObject.Seek((long)sliderPlay.Value);
        }
        /// <summary>
        /// Cleared on each movement, so value changes from a drag in a moving state only reset the
        /// flag in OnPlayPositionChanged and do not seek and resume.
        /// </summary>
        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            this.m_IsDraging = false;
            this.m_isDragging2 = true;
        }

        private void OnDragStarted(object sender, DragStartedEventArgs e)
        {
            // Pauses for the drag, resets the once-per-drag Paused flag and starts the follow
            // timer.
            m_MediaObject.Pause();
            this.m_IsDraging = false;
            this.m_isDragging2 = true;
            m_hasSetStateAsDragging = false;
            m_Timer.Start();
        }

        /// <summary>
        /// Seeks to where the thumb was released and writes the position the player reports back
        /// into the slider. A drag from a moving state resumes as Playing, so Forward and Reverse
        /// end as normal play; a paused or stopped item stays paused. The timer stops and the drag
        /// flag clears only after the seek.
        /// </summary>
        private void OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            //Seek Position
            sliderPlay.Value = (int)m_MediaObject.Seek((long)sliderPlay.Value);
            if ((m_PlayState == PlayState.Forward)
                || (m_PlayState == PlayState.Playing)
                || (m_PlayState == PlayState.Reverse))
            {
                m_MediaObject.ContinuePlay();
                this.m_PlayState = PlayState.Playing;
                SetUIState();
            }

            m_Timer.Stop();
            this.m_isDragging2 = false;
        }

        #region OnClickRotateLeft & OnClickRotateRight
        /// <summary>
        /// When RotateLeft Clicked 
        /// no matter which kind of execution managers is used to prevent repeat execution
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickRotateLeft(object sender, RoutedEventArgs e)
        {
            //Close Picture, no matter what status it'll be commanded
            m_MediaObject.Stop();
            // The still is closed and its timeline rebuilt before the rotation, then opened again
            // the same way Play opens a still.
            m_MediaObject.InitTimeLine();
            m_MediaObject.CreateTimeline();

            MediaFileProperty videoFileProperty = (MediaFileProperty)m_MediaInfoList[m_OrderNum];
            // Recorded so that closing clears the undo/redo history.
            m_hadDoneRotateOperation = true;
            // Opened on one item, only that item is turned by -90. Opened without an index, the
            // whole list is passed.
            if (m_IsFromDouble)
            {
                ArrayList arrlist = new ArrayList();
                arrlist.Add(videoFileProperty);
                this.editor.PictureRotate(arrlist, -90);
            }
            else
            {
                this.editor.PictureRotate(this.m_MediaInfoList, -90);
            }


            string filePath = videoFileProperty.FileFullPath;
            m_MediaObject.OpenMediaFile(filePath);
            // Direction is read after PictureRotate, so a change the editor made to the item is
            // what gets shown.
            this.m_PictureState = videoFileProperty.Direction;
            int iFrameNum = (int)m_MediaObject.GetFrameNum();
            m_MediaObject.CreateMediaSourceByDivision(0, iFrameNum);
            m_MediaObject.RotatePicture(PlayManager.Rotate(this.m_PictureState));
            m_MediaObject.StartPlay();
        }
        /// <summary>
        /// When RotateRight Clicked  
        /// no matter which kind of execution managers is used to prevent repeat execution
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickRotateRight(object sender, RoutedEventArgs e)
        {
            //Close Picture, no matter what status it'll be commanded
            m_MediaObject.Stop();
            // The same close-and-reopen sequence as OnClickRotateLeft, turning by +90.
            m_MediaObject.InitTimeLine();
            m_MediaObject.CreateTimeline();
            m_hadDoneRotateOperation = true;
            MediaFileProperty videoFileProperty = (MediaFileProperty)m_MediaInfoList[m_OrderNum];
            // As on the left, a window opened on one item rotates just that item and otherwise the
            // whole list.
            if (m_IsFromDouble)
            {
                ArrayList arrlist = new ArrayList();
                arrlist.Add(videoFileProperty);
                this.editor.PictureRotate(arrlist, 90);
            }
            else
            {
                this.editor.PictureRotate(m_MediaInfoList, 90);
            }


            string filePath = videoFileProperty.FileFullPath;

            m_MediaObject.OpenMediaFile(filePath);
            // Read after the editor's rotation so that the new Direction is applied.
            this.m_PictureState = videoFileProperty.Direction;
            int iFrameNum = (int)m_MediaObject.GetFrameNum();
            m_MediaObject.CreateMediaSourceByDivision(0, iFrameNum);
            m_MediaObject.RotatePicture(PlayManager.Rotate(this.m_PictureState));
            m_MediaObject.StartPlay();
        }
        #endregion

        #region OnClickVolue & OnVolueChange
        /// <summary>
        /// When the sound slider value changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSoundValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // While muted, slider moves are not sent; the level is applied when sound is
                // turned back on.
                if (m_IsSounding)
                {
                    m_MediaObject.SetVolume((uint)this.sliderSound.Value);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// When Sound Mark Clicked 
        /// no matter which kind of execution managers is used to prevent repeat execution
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickSoundMark(object sender, RoutedEventArgs e)
        {
            try
            {
                // Outside Stoped the slider volume is sent first; the toggle below then sets the
                // final level.
                if (m_PlayState != PlayState.Stoped)
                {
                    m_MediaObject.SetVolume((uint)this.sliderSound.Value);
                }
                // Muting sends 0 and offers the enable tooltip. Unmuting restores the slider level
                // and offers the disable tooltip.
                if (m_IsSounding)
                {
                    m_IsSounding = false;
                    vol_icon.Visibility = Visibility.Hidden;
                    vol_icon_mute.Visibility = Visibility.Visible;
                    this.btnSoundMark.ToolTip = this.m_SoundEnable;
                    m_MediaObject.SetVolume(0);
                }
                else
                {
                    //Need Enable
                    m_IsSounding = true;
                    vol_icon.Visibility = Visibility.Visible;
                    vol_icon_mute.Visibility = Visibility.Hidden;
                    this.btnSoundMark.ToolTip = this.m_SoundDisable;
                    m_MediaObject.SetVolume((uint)sliderSound.Value);
                }
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// close window and save window status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickClose(object sender, RoutedEventArgs e)
        {
            // A rotation changes the items outside the undo/redo history, so that history is
            // cleared before closing. The window settings are saved in OnPreviewClosed.
            if (m_hadDoneRotateOperation && (this.m_iUndoRedo != null))
            {
                this.m_iUndoRedo.ClearUndoRedoCmd();
            }
            this.Close();
        }
        /// <summary>
        /// Close and halt the image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewClosed(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // The flag is set first so player error callbacks during teardown show no
                    // message.
                    this.m_hasUnloaded = true;
                    //save for window exit
                    m_registry.WriteValue(Bravenia.Utility.PelvovanProject.COMMON,
                        TemujinModule.MAIN,
                        MAC_VOLUME, (int)this.sliderSound.Value);
                    // Mute is written as 0 or 1, matching OnLoaded, which treats only "1" as
                    // muted. The volume above is truncated to an integer, so 75.6 is stored as 75.
                    if (this.m_IsSounding)
                    {
                        m_registry.WriteValue(Bravenia.Utility.PelvovanProject.COMMON,
                        TemujinModule.MAIN,
                        MAC_MUTE, 0);
                    }
                    else
                    {
                        m_registry.WriteValue(Bravenia.Utility.PelvovanProject.COMMON,
                        TemujinModule.MAIN,
                        MAC_MUTE, 1);
                    }
                    //Save Width and Height
                    m_registry.WriteValue(Bravenia.Utility.PelvovanProject.COMMON,
                        TemujinModule.PLAY,
                        MAC_WIDTH, (int)this.playUI.Width);

                    m_registry.WriteValue(Bravenia.Utility.PelvovanProject.COMMON,
                          TemujinModule.PLAY,
                          MAC_HEIGHT, (int)this.playUI.Height);

                    // Stored as 1 or 0; the constructor maximises only on "1".
                    if (this.playUI.WindowState == WindowState.Maximized)
                    {
                        m_registry.WriteValue(Bravenia.Utility.PelvovanProject.COMMON,
                            TemujinModule.PLAY,
                            MAC_MAXSTATE, 1);
                    }
                    else
                    {
                        m_registry.WriteValue(Bravenia.Utility.PelvovanProject.COMMON,
                           TemujinModule.PLAY,
                           MAC_MAXSTATE, 0);
                    }
                    // Releases what OnLoaded started: playback, screen blocking, power management
                    // and the native host. The owning UI is then told which item was shown last so
                    // it can select it.
                    m_MediaObject.Stop();
                    this.m_MediaObject.AllowScreen();
                    this.m_MediaObject.StopPowerManager();
                    host.Dispose();
                    if (m_TemujinUI != null)
                    {
                        m_TemujinUI.SetCurrentListViewSelectItem(m_OrderNum);
                    }
                }
                catch { }
            }
            finally
            {
                // Runs even when a step above threw, so the media file is always closed and the
                // timeline reset.
                m_MediaObject.CloseMediaFile();
                m_MediaObject.InitTimeLine();
            }
        }
        #region Seek Position

        #region OnPlayPositionChanged
        /// <summary>
        /// OnValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlayPositionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // The slider value is a frame number, floored before conversion, so 12.7 shows
                // frame 12. GetTimeStrOfFrame also updates the taken-time text. The time code is
                // rewritten only when it changes.
                double dblFrameNo = sliderPlay.Value;
                int nFrameNo = (int)Math.Floor(dblFrameNo);
                string timeStr = GetTimeStrOfFrame(nFrameNo);
                string strCurFrame = String.Format(FORMAT_TIME, timeStr, this.m_VideoFrameCount);
                if (!string.IsNullOrEmpty(strCurFrame)
                    && (!string.Equals(strCurFrame, this.txtTimeCode.Text)))
                {
                    this.txtTimeCode.Text = strCurFrame;
                }

                // Paused or stopped: outside a drag, a value change seeks, writes back the
                // reported position and sets Paused, so a stopped item becomes paused after a
                // click on the track. Writing back an equal value raises no further change.
                if ((m_PlayState == PlayState.Paused) || (m_PlayState == PlayState.Stoped))
                {
                    if (!m_isDragging2)
                    {
                        sliderPlay.Value = (int)m_MediaObject.Seek((long)sliderPlay.Value);
                        m_PlayState = PlayState.Paused;
                        SetUIState();
                    }
                    else if (!m_hasSetStateAsDragging)
                    {
                        m_hasSetStateAsDragging = true;
                        m_PlayState = PlayState.Paused;
                        SetUIState();
                    }
                }
                else if (m_IsDraging)
                {
                    uint time = (uint)sliderPlay.Value;
                    m_MediaObject.Pause();
                    sliderPlay.Value = (int)m_MediaObject.Seek(time);
                    m_MediaObject.ContinuePlay();
                    m_PlayState = PlayState.Playing;
                    SetUIState();
                }
                else
                {
                    // The change came from the progress callback or a drag, so it only sets the
                    // flag back; the next user change will then seek.
                    m_IsDraging = true;
                }
            }
            catch
            { }
        }
        #endregion

        /// <summary>
        /// define callback
        /// </summary>
        /// <param name="msgid"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <returns></returns>
        private ulong CallbackFuncImpl(uint msgid, ulong param1, ulong param2)
        {
            try
            {
                // Every message returns 0, and an exception also returns 0 after being swallowed.
                switch (msgid)
                {
                    case M_DRP_PREVIEW_NOTIFY_PROGRESS:
                        // Progress carries the frame position in param1. The slider follows only
                        // in a moving state and only when the gap is at least one frame: slider
                        // 120 with param1 120 is skipped and 121 is applied. The flag is cleared
                        // first so OnPlayPositionChanged does not seek back.
                        if ((m_PlayState != PlayState.Stoped)
                            && (m_PlayState != PlayState.Paused)
                            && Math.Abs(param1 - sliderPlay.Value) >= 1)
                        {
                            m_IsDraging = false;
                            sliderPlay.Value = (int)param1;
                        }
                        break;
                    // At the end of a video the stop handling rewinds to the start.
                    case M_DRP_PREVIEW_NOTIFY_END:
                        this.OnClickStop(null, null);
                        break;
                    case M_DRP_PREVIEW_NOTIFY_ERROR:
                        // Errors are reported and playback paused, unless the window is already
                        // closing.
                        if (!this.m_hasUnloaded)
                        {
                            PlayManager.ShowMessageErrorInfoForPlaylist();
                            m_MediaObject.Pause();
                        }
                        break;
                    case M_POWER_MANAGER_STOP_CURRENT:
                        if (this.m_PlayState != PlayState.Stoped)
                        {
                            this.OnClickStop(null, null);
                        }
                        break;
                    // Stops if needed and then closes the window, which runs the close-time saving
                    // and cleanup.
                    case M_POWER_MANAGER_STOP_APPLICATION:
                        if (this.m_PlayState != PlayState.Stoped)
                        {
                            this.OnClickStop(null, null);
                        }
                        this.Close();
                        break;
                    case M_POWER_MANAGER_PAUSE:
                        // Only moving states are paused; paused and stopped items are left alone.
                        if ((m_PlayState == PlayState.Playing)
                            || (m_PlayState == PlayState.Forward)
                            || (m_PlayState == PlayState.Reverse))
                        {
                            m_MediaObject.Pause();
                            m_PlayState = PlayState.Paused;
                            SetUIState();
                        }
                        break;
                    case M_NOTIFY:
                        // The preview area is sized to the placeholder's current size, at the
                        // host's origin.
                        if (SIZE == param1 && m_MediaObject != null)
                        {
                            int width = (int)this.insertHwndHostHere.ActualWidth;
                            int heght = (int)this.insertHwndHostHere.ActualHeight;
                            m_MediaObject.SetPreviewRect(0, 0, width, heght);
                        }
                        break;
                    // These notifications need no action here.
                    case M_DRP_PREVIEW_NOTIFY_INITIALIZED:
                        break;
                    case M_DRP_PREVIEW_NOTIFY_STARTED:
                        break;
                    case M_DRP_PREVIEW_NOTIFY_SEEK:
                        break;
                    case M_POWER_MANAGER_RESUME_APPLICATION:
                        break;
                }
                return 0;
            }
            catch
            {
                return 0;
            }

        }

        #region SetVolState and SetState
        /// <summary>
        /// SetVolState
        /// </summary>
        private void SetVolState()
        {
            // IF PICTURE DISABLED THE VOL BUTTON
            if (m_IsPicture)
            {
                // Stills cannot use sound, so the disabled variant of the current mute icon is
                // shown and the other three are hidden.
                if (m_IsSounding)
                {
                    vol_icon.Visibility = Visibility.Hidden;
                    vol_icon_disabled.Visibility = Visibility.Visible;

                    vol_icon_mute.Visibility = Visibility.Hidden;
                    vol_icon_mute_disabled.Visibility = Visibility.Hidden;
                }
                else
                {
                    vol_icon.Visibility = Visibility.Hidden;
                    vol_icon_disabled.Visibility = Visibility.Hidden;

                    vol_icon_mute.Visibility = Visibility.Hidden;
                    vol_icon_mute_disabled.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // For videos the active mute or sound icon is shown, with the tooltip naming the
                // opposite action.
                if (m_IsSounding)
                {
                    vol_icon.Visibility = Visibility.Visible;
                    vol_icon_disabled.Visibility = Visibility.Hidden;

                    vol_icon_mute.Visibility = Visibility.Hidden;
                    vol_icon_mute_disabled.Visibility = Visibility.Hidden;
                    this.btnSoundMark.ToolTip = this.m_SoundDisable;
                }
                else
                {
                    vol_icon.Visibility = Visibility.Hidden;
                    vol_icon_disabled.Visibility = Visibility.Hidden;

                    vol_icon_mute.Visibility = Visibility.Visible;
                    vol_icon_mute_disabled.Visibility = Visibility.Hidden;
                    this.btnSoundMark.ToolTip = this.m_SoundEnable;
                }
            }
        }
        /// <summary>
        /// SetState
        /// </summary>
        private void SetState()
        {

            // Stills disable the transport, sound, time code and seek slider. Their rotate buttons
            // are enabled unless the item is online content.
            if (m_IsPicture)
            {
                Play_Pause_Button.IsEnabled = false;
                play_pause.Visibility = Visibility.Hidden;
                play_pause_disabled.Visibility = Visibility.Visible;

                Stop_Button.IsEnabled = false;
                stop.Visibility = Visibility.Hidden;
                stop_disabled.Visibility = Visibility.Visible;

                Reverse.IsEnabled = false;
                rew.Visibility = Visibility.Hidden;
                rew_disabled.Visibility = Visibility.Visible;

                Forward.IsEnabled = false;
                ffd.Visibility = Visibility.Hidden;
                ffd_disabled.Visibility = Visibility.Visible;

                btnSoundMark.IsEnabled = false;

                sliderSound.IsEnabled = false;

                txtTimeCode.Visibility = Visibility.Hidden;

                preview_state.Visibility = Visibility.Hidden;

                sliders.Visibility = Visibility.Hidden;

                if (!m_IsAlbumContent)
                {
                    RotateLeft.IsEnabled = true;
                    rotate_minus90.Visibility = Visibility.Visible;
                    rotate_minus90_disabled.Visibility = Visibility.Hidden;

                    RotateRight.IsEnabled = true;
                    rotate_90.Visibility = Visibility.Visible;
                    rotate_90_disabled.Visibility = Visibility.Hidden;
                }
                else
                {
                    RotateLeft.IsEnabled = false;
                    rotate_minus90.Visibility = Visibility.Hidden;
                    rotate_minus90_disabled.Visibility = Visibility.Visible;

                    RotateRight.IsEnabled = false;
                    rotate_90.Visibility = Visibility.Hidden;
                    rotate_90_disabled.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // Videos enable the transport and sound controls and always disable rotation.
                Play_Pause_Button.IsEnabled = true;
                play_pause.Visibility = Visibility.Visible;
                play_pause_disabled.Visibility = Visibility.Hidden;

                Stop_Button.IsEnabled = true;
                stop.Visibility = Visibility.Visible;
                stop_disabled.Visibility = Visibility.Hidden;

                Reverse.IsEnabled = true;
                rew.Visibility = Visibility.Visible;
                rew_disabled.Visibility = Visibility.Hidden;

                Forward.IsEnabled = true;
                ffd.Visibility = Visibility.Visible;
                ffd_disabled.Visibility = Visibility.Hidden;

                btnSoundMark.IsEnabled = true;

                sliderSound.IsEnabled = true;

                txtTimeCode.Visibility = Visibility.Visible;

                preview_state.Visibility = Visibility.Visible;

                sliders.Visibility = Visibility.Visible;

                RotateLeft.IsEnabled = false;
                rotate_minus90.Visibility = Visibility.Hidden;
                rotate_minus90_disabled.Visibility = Visibility.Visible;
                RotateRight.IsEnabled = false;
                rotate_90.Visibility = Visibility.Hidden;
                rotate_90_disabled.Visibility = Visibility.Visible;
                rotate_minus90.Visibility = Visibility.Hidden;
                rotate_minus90_disabled.Visibility = Visibility.Visible;
            }
        }
        #endregion


        /// <summary>
        /// Transform frame number to time string
        /// </summary>
        /// <param name="i64FrameNo">frame number</param>
        /// <returns>after transform</returns>
        public string GetTimeStrOfFrame(int i64FrameNo)
        {
            // PlayManager turns the frame number into a TimeSpan using the current video's factor.
            // TimeSpan.ToString gives "hh:mm:ss", with a day prefix past 24 hours and seven
            // fraction digits when there are fractional seconds. The elapsed time also moves the
            // taken-time display forward.
            TimeSpan timeSpan = PlayManager.GetTimeStrOfFrame(i64FrameNo, this.m_VideoFrameToTime);
            this.SetFileTakeTime(timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            return timeSpan.ToString().Trim();
        }

        private void SetFileTakeTime(int hour, int min, int sed)
        {
            // Does nothing when no formatted taken time exists, such as with no date pattern or an
            // empty taken time.
            if (string.IsNullOrEmpty(m_CurrentFileTakeTime))
            {
                return;
            }
            // Only hours, minutes and seconds are used, so whole days and fractions of the elapsed
            // time are dropped. A taken time of 10:15:00 plus 00:01:30 shows 10:16:30. The stored
            // text is parsed again with the current culture on each call.
            TimeSpan timeSpan = new TimeSpan(hour, min, sed);
            DateTime dt = Convert.ToDateTime(m_CurrentFileTakeTime);
            DateTime result = dt + timeSpan;
            FileTakeTime.Text = result.ToString(m_CurrentSystemShortDate + HAIFCASE_SPACPE + m_LongDateFormat);
        }

        #endregion
    }
}
