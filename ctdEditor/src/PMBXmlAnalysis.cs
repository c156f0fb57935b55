using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows;
using Bravenia.Logic;
using Bravenia.Logic.PMBPlayList;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Reads the content information that the photo browser hands over (a playlist file, or the
    /// "ContentInfoXML" data of a drag) through the playlist import (008), gives the files it names
    /// (GetPMBContents) and, once they are in the tray, puts the information that came with them
    /// (the shooting place) on the added items (ModifyPMBMaterials), as VECXmlAnalysis does for VEC.
    /// </summary>
    public class PMBXmlAnalysis
    {
        private const string CFSTR_CONTENTINFOXML = "ContentInfoXML";

        private readonly IProjectManager _projectManager;
        private readonly IContentsEditor _contentsEditor;
        private readonly PlaylistData _playlistData;
        private ArrayList _pmbContents = null;

        public PMBXmlAnalysis(IProjectManager projectManager, IContentsEditor contentsEditor, PlaylistData playlistData)
        {
            _projectManager = projectManager;
            _contentsEditor = contentsEditor;
            _playlistData = playlistData;
        }

        /// <summary>
        /// param is the path of a playlist file or the DragEventArgs of a drop; anything without
        /// content information leaves no contents.
        /// </summary>
        public void AnalysisPMBXml(object param)
        {
            _pmbContents = null;
            string xmlFile = param as string;
            string tempFile = null;
            try
            {
                DragEventArgs e = param as DragEventArgs;
                if (e != null)
                {
                    if (!e.Data.GetDataPresent(CFSTR_CONTENTINFOXML))
                    {
                        return;
                    }
                    tempFile = Path.GetTempFileName();
                    object data = e.Data.GetData(CFSTR_CONTENTINFOXML);
                    MemoryStream stream = data as MemoryStream;
                    if (stream != null)
                    {
                        File.WriteAllBytes(tempFile, stream.ToArray());
                    }
                    else
                    {
                        File.WriteAllText(tempFile, Convert.ToString(data), Encoding.UTF8);
                    }
                    xmlFile = tempFile;
                }
                if (string.IsNullOrEmpty(xmlFile) || !File.Exists(xmlFile))
                {
                    return;
                }

                IPlayList playList = new PlayListBuilder(xmlFile).Build();
                if (playList == null)
                {
                    return;
                }
                playList.SetProjectManager(_projectManager);
                ArrayList contentsTray = new ArrayList();
                ArrayList mediaId = new ArrayList();
                ArrayList needConvertFileList = new ArrayList();
                if (playList.PrepareData(ref contentsTray, ref mediaId, ref needConvertFileList) == PROJECT_ERROR.SUCCESS)
                {
                    _pmbContents = contentsTray;
                }
            }
            catch (Exception)
            {
                _pmbContents = null;
            }
            finally
            {
                if (tempFile != null)
                {
                    try { File.Delete(tempFile); } catch (IOException) { }
                }
            }
        }

        /// <summary>
        /// The files of the last analysis (MediaFileProperty items), or null.
        /// </summary>
        public ArrayList GetPMBContents()
        {
            return _pmbContents;
        }

        /// <summary>
        /// Puts the shooting place of each analysed file on the tray item of the same path.
        /// </summary>
        public void ModifyPMBMaterials()
        {
            try
            {
                ObservableCollection<MediaFileProperty> items = _playlistData.ContentsData;
                if (_pmbContents == null || items == null)
                {
                    return;
                }
                foreach (MediaFileProperty item in items)
                {
                    foreach (object entry in _pmbContents)
                    {
                        MediaFileProperty pmbData = entry as MediaFileProperty;
                        if (pmbData != null && string.Equals(pmbData.FileFullPath, item.FileFullPath, StringComparison.OrdinalIgnoreCase))
                        {
                            item.Latitude = pmbData.Latitude;
                            item.Longitude = pmbData.Longitude;
                            item.MapDatum = pmbData.MapDatum;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
