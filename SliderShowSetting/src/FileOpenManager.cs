/*
 * Runs the music-file picker for the slide-show settings and keeps its state between runs.
 * OpenFileDialog seeds a MusicBoxInitializeParam from the registry (InitialDirectory and
 * InitializeParam) and hands it to the main window's MusicBoxUI through ChangeUI. It then reads
 * the outcome back from the same object. Files picked with an OK result are appended to FileList,
 * which grows across calls. SaveParam then writes the picker's tab, chorus flag and window state
 * back, and on OK also the volume, channel and last folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Windows;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.MusicBox;
using Bravenia.Logic.DiscEditor;
using Bravenia.Utility;
using Bravenia.Logic.Player;
using Bravenia.Model;

namespace Bravenia.UI.SliderShowSetting
{
    public class FileOpenManager
    {
        /// <summary>
        /// Registry value names, all stored under the slide-show module through
        /// SliderShowRegistryManager; each is read in InitializeParam and written in SaveParam.
        /// </summary>
        const string MusicFileSlectedMode = "MusicFileSlectedMode";
        const string MusicFileSlectedChannel = "MusicFileSlectedChannel";
        const string MusicFileChorusPlay = "MusicFileChorusPlay";
        const string MusicBoxHeight = "MusicBoxHeight";
        const string MusicBoxWidth = "MusicBoxWidth";
        const string MusicBoxMaxState = "MusicBoxMaxState";

        /// <summary>
        /// Value name of the folder the picker opens in; it is written only when an OK result comes
        /// from tab index 1.
        /// </summary>
        const string AudioOpenPath = "AudioOpenPath";
        private ArrayList m_fileList;

        private Bravenia.Logic.Player.PlayerWrapper     m_pPlayer           = null;
        private Bravenia.Model.DISC_FORMAT              m_discFormat        = Bravenia.Model.DISC_FORMAT.NONE;

        public FileOpenManager(Bravenia.Model.DISC_FORMAT discFormat, PlayerWrapper player)
        {
            m_discFormat = discFormat;
            m_pPlayer = player;
        }

        /// <summary>
        /// Returns the stored folder, or the user's My Music folder when none is stored or the
        /// stored folder no longer exists, so a deleted folder is not offered as the start
        /// location.
        /// </summary>
        private string InitialDirectory()
        {
            String path = SliderShowRegistryManager.ReadRegistryValue(AudioOpenPath);
            if (String.IsNullOrEmpty(path) || !(Directory.Exists(path)))
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }
            return path;
        }

        private void SaveDirectory(string audioOpenPath)
        {
            SliderShowRegistryManager.WriteRegistryValue(AudioOpenPath, audioOpenPath);
        }

        /// <summary>
        /// Builds the picker's start state: mute and volume from PlayParam, the rest from the
        /// registry. Each value is first set to its default (tab 0, channel 0, chorus off, size 0
        /// by 0, Normal) and replaced only when a string is stored. The catch stops reading at the
        /// first string that fails to convert; values set before it stand, and the param is still
        /// returned.
        /// </summary>
        private MusicBoxInitializeParam InitializeParam()
        {
            MusicBoxInitializeParam param = new MusicBoxInitializeParam();
            try
            {
                param.IsMute    = PlayParam.IsMute;
                param.SoundValue = PlayParam.SoundValue;

                string selectMode    = SliderShowRegistryManager.ReadRegistryValue(MusicFileSlectedMode);
                param.SelectedTabIndex = 0;
                if (!String.IsNullOrEmpty(selectMode))
                {
                    param.SelectedTabIndex = Convert.ToInt32(selectMode);
                }

                string selectChannel = SliderShowRegistryManager.ReadRegistryValue(MusicFileSlectedChannel);
                param.SelectedChannelNum = 0;
                if (!String.IsNullOrEmpty(selectChannel))
                {
                    param.SelectedChannelNum = Convert.ToInt32(selectChannel);
                }
                string sabiValue = SliderShowRegistryManager.ReadRegistryValue(MusicFileChorusPlay);
                param.IsPlaySabi = false;
                if (!String.IsNullOrEmpty(sabiValue))
                {
                    // Stored as a number: "1" parses to 1 and converts to true, "0" to false; any
                    // non-zero number gives true.
                    param.IsPlaySabi = Convert.ToBoolean(int.Parse(sabiValue));
                }
                string musicBoxHeight = SliderShowRegistryManager.ReadRegistryValue(MusicBoxHeight);
                param.WindowStates.Height = 0;
                if (!String.IsNullOrEmpty(musicBoxHeight))
                {
                    param.WindowStates.Height = Convert.ToInt32(musicBoxHeight);;
                }
                string musicBoxWidth = SliderShowRegistryManager.ReadRegistryValue(MusicBoxWidth);
                param.WindowStates.Width = 0;
                if (!String.IsNullOrEmpty(musicBoxWidth))
                {
                    param.WindowStates.Width = Convert.ToInt32(musicBoxWidth);;
                }
                string musicBoxMaxState = SliderShowRegistryManager.ReadRegistryValue(MusicBoxMaxState);
                param.WindowStates.Maximized = MaximizedStatus.Normal;
                if (!String.IsNullOrEmpty(musicBoxMaxState))
                {
                    // The stored integer is cast straight to MaximizedStatus, the reverse of the
                    // int cast in SaveParam.
                    param.WindowStates.Maximized = (MaximizedStatus)Convert.ToInt32(musicBoxMaxState);;
                }
            }
            catch
            {
            }
            return param;
        }

        /// <summary>
        /// Tab, chorus flag, size and maximized state are saved after every run, even when
        /// cancelled; mute, volume, channel and folder only on OK. The chorus flag is written as
        /// "1" or "0" to match the int.Parse in InitializeParam.
        /// </summary>
        private void SaveParam(MusicBoxInitializeParam param)
        {
            SliderShowRegistryManager.WriteRegistryValue(MusicFileSlectedMode, param.SelectedTabIndex.ToString());
            SliderShowRegistryManager.WriteRegistryValue(MusicFileChorusPlay, Convert.ToInt16(param.IsPlaySabi).ToString());
            SliderShowRegistryManager.WriteRegistryValue(MusicBoxHeight, param.WindowStates.Height.ToString());
            SliderShowRegistryManager.WriteRegistryValue(MusicBoxWidth, param.WindowStates.Width.ToString());
            SliderShowRegistryManager.WriteRegistryValue(MusicBoxMaxState, ((int)param.WindowStates.Maximized).ToString());

            if (param.Result == MusicBoxResult.OK)
            {
                PlayParam.IsMute = param.IsMute;
                PlayParam.SoundValue = param.SoundValue;

                RegistryManager.SaveRegistryValue();

                SliderShowRegistryManager.WriteRegistryValue(MusicFileSlectedChannel, param.SelectedChannelNum.ToString());

                // Only tab index 1 saves PathLocation, so the next InitialDirectory call returns
                // that folder.
                if (1 == param.SelectedTabIndex)
                {
                    SaveDirectory(param.PathLocation);
                }
            }
        }

        /// <summary>
        /// Returns true whenever the picker ends with OK, even if no files were selected. The
        /// window passed in is reactivated afterwards, and the picker state is saved whether or not
        /// OK was chosen.
        /// </summary>
        public bool OpenFileDialog(Window window, string filter)
        {
            bool bRet = false;
            string audioOpenPath = InitialDirectory();

            MusicBoxInitializeParam param = InitializeParam();
            param.PathLocation = audioOpenPath;
            // The picker is opened by the main window (ITemujinBaseUI): the first owner up the
            // chain that is one, as the settings may be opened over an edit window.
            Window owner = window.Owner;
            while (owner != null && !(owner is ITemujinBaseUI))
            {
                owner = owner.Owner;
            }
            ITemujinBaseUI wnd = (ITemujinBaseUI)owner;
            // The code below reads Result and SelectedFiles from param right after this call, so
            // the picker reports its outcome through this same object.
            wnd.ChangeUI(TemujinChildrenUIType.MusicBoxUI, param);

            if (param.Result == MusicBoxResult.OK)
            {
                if (param.SelectedFiles != null)
                {
                    FileList.AddRange(param.SelectedFiles);
                }
                bRet = true;
            }

            window.Activate();

            SaveParam(param);

            return bRet;
        }

        /// <summary>
        /// Created on first use and never replaced, so the same list collects the files from every
        /// OK run of OpenFileDialog.
        /// </summary>
        public ArrayList FileList
        {
            get
            {
                if (m_fileList == null)
                {
                    m_fileList = new ArrayList();
                }

                return m_fileList;
            }
        }
    }
}
