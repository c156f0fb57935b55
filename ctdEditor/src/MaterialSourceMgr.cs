/*
 * Drives the material tray's operations against the shared TemujinApp contents editor: adding
 * files through MaterialTrayDropManager, deleting, previewing in PlayUI, editing video in
 * EditorUI, rotating pictures and switching between 2D and 3D. The app, contents editor, playlist
 * and its ContentsData are all reached through lazily evaluated properties, and the playlist is
 * created once and shared with the drop manager. While a modal operation or an add runs, AllowDrop
 * on the host tray's material area is turned off and restored afterwards. PlayUI navigation and
 * drop-manager completion are re-raised as this class's own events, and completion first aligns 3D
 * and rotation settings across duplicate files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Bravenia.Logic;
using Bravenia.Logic.TemujinApp;
using Temujin.Model;
using Bravenia.UI.Play;
using Bravenia.Model;
using Bravenia.UI.Editor;
namespace Bravenia.UI.Base
{
	internal class MaterialSourceMgr : IDisposable
	{
		/// <summary>
		/// TurnLeft maps to -90 degrees and TurnRight to +90, while Unknown causes no rotation.
		/// </summary>
		public enum RotateDirection
		{
			TurnLeft,
			TurnRight,
			Unknown
		}
		/// <summary>
		/// Total division budget per video, used to compute Max_Division_Count in EditMaterial.
		/// </summary>
		private const int MAX_DIVISION = 500;
		/// <summary>
		/// Per-playlist division limit passed to both PlayUI and EditorUI.
		/// </summary>
		private const int MAX_CHAPTER = 2000;
		private const string CFSTR_CONTENTINFOXML = "ContentInfoXML";
		private TemujinApp _temujinApp;
		/// <summary>
		/// Created on the first read of UIBindingPlayListData and shared with the drop manager and
		/// with PictureRotate.
		/// </summary>
		private PlaylistData _uiBindingPlayListData;
		private MaterialTrayDropManager m_dropManager;
		public event MaterialTrayDropManager.AddingFinishedEventHandler AddFileFinished;
		public event EventHandler MoveToPrevious;
		public event EventHandler MoveToNext;
		public MaterialSourceMgr(TemujinApp temujinApp, Window hostWindow)
		{
			// Reading ContentsEditorInstance and UIBindingPlayListData here initializes the app
			// and creates the playlist before the drop manager exists. The temujinApp argument
			// supplies only the project manager; every other member uses the app from
			// TemujinEntrance.
			this.m_dropManager = new MaterialTrayDropManager(this.ContentsEditorInstance, temujinApp.GetProjectManagerInterface(), this.UIBindingPlayListData, hostWindow);
			this.m_dropManager.AddingFinished += new MaterialTrayDropManager.AddingFinishedEventHandler(this.m_dropManager_AddingFinished);
			this.HostWindow = hostWindow;
		}
		public void AnalysisPMBxml(object param)
		{
			// A null parameter is ignored.
			if (param != null)
			{
				this.m_dropManager.PmbXmlAnalysis.AnalysisPMBXml(param);
			}
		}
		public ArrayList GetPMBcontents()
		{
			return this.m_dropManager.PmbXmlAnalysis.GetPMBContents();
		}
		public bool AddMaterial(DragEventArgs e, IEnumerable<string> fileList, MaterialTypeEnum sourceType)
		{
			bool result = false;
			if (this.m_dropManager != null && fileList != null)
			{
				ArrayList arrayList = new ArrayList();
				foreach (string fileName in fileList)
				{
					arrayList.Add(fileName);
				}
				// VEC sources leave tray drops enabled, while every other type disables them for
				// the duration of the add.
				bool disableTrayDrop = sourceType != MaterialTypeEnum.VEC;
				if (disableTrayDrop && this.HostWindow != null)
				{
					MaterialTrayUI materialTrayUI = this.HostWindow as MaterialTrayUI;
					if (materialTrayUI != null && materialTrayUI.MaterialArea != null)
					{
						materialTrayUI.MaterialArea.AllowDrop = false;
					}
				}
				// The finally block re-enables drops even if the add throws; the exception is
				// swallowed and false is returned.
				try
				{
					result = this.m_dropManager.AddMaterial(arrayList, sourceType);
					return result;
				}
				catch
				{
					return result;
				}
				finally
				{
					if (disableTrayDrop && this.HostWindow != null)
					{
						MaterialTrayUI materialTrayUI = this.HostWindow as MaterialTrayUI;
						if (materialTrayUI != null && materialTrayUI.MaterialArea != null)
						{
							materialTrayUI.MaterialArea.AllowDrop = true;
						}
					}
				}
			}
			return result;
		}
		public void DeleteMaterial(IEnumerable<MediaFileProperty> fileList)
		{
			// Removing any opening movie clears IsVMPContents on every item left in the UI
			// playlist after the deletion.
			bool deletedOpeningMovie = false;
			ArrayList arrayList = new ArrayList();
			if (fileList != null)
			{
				foreach (MediaFileProperty mediaFileProperty in fileList)
				{
					arrayList.Add(mediaFileProperty);
					if (mediaFileProperty.FType == MediaFileType.OpenningMovie)
					{
						deletedOpeningMovie = true;
					}
				}
			}
			// Called even with an empty list when fileList is null.
			this.ContentsEditorInstance.DeleteMediaSource(arrayList);
			if (deletedOpeningMovie)
			{
				foreach (MediaFileProperty trayItem in this.UIBindingContentsData)
				{
					trayItem.IsVMPContents = false;
				}
			}
		}
		public void PreviewMaterial(MediaFileProperty content)
		{
			if (content != null)
			{
				ArrayList arrayList = new ArrayList();
				if (this.UIBindingContentsData != null)
				{
					foreach (MediaFileProperty mediaFileProperty in this.UIBindingContentsData)
					{
						arrayList.Add(mediaFileProperty);
					}
					// PlayUI gets a snapshot of the whole tray list plus the index of content
					// within it, and that index is -1 if content is absent.
					PlayUI playUI = new PlayUI(arrayList, this.UIBindingContentsData.IndexOf(content));
					playUI.Owner = this.HostWindow;
					playUI.SetLogicInterface(this.ContentsEditorInstance, this.TemujinAppInstance.GetPlayerInterface(), null);
					playUI.PlayUITemujinApp = this.TemujinAppInstance;
					playUI.StartFlag = true;
					// 0 for the all-playlist limit and MAX_CHAPTER for a single playlist.
					playUI.AllPlaylistMaxDivisonNumber = 0;
					playUI.OnePlaylistMaxDivisonNumber = MAX_CHAPTER;
					playUI.ShowInTaskbar = false;
					if (this.HostWindow != null)
					{
						MaterialTrayUI materialTrayUI = this.HostWindow as MaterialTrayUI;
						if (materialTrayUI != null && materialTrayUI.MaterialArea != null)
						{
							materialTrayUI.MaterialArea.AllowDrop = false;
						}
						// Navigation handlers are attached only when there is a host window and
						// are detached after ShowDialog returns.
						playUI.MoveToNext += new IsMoveToNext(this.playui_MoveToNext);
						playUI.MoveToPrevious += new IsMoveToPrevious(this.playui_MoveToPrevious);
					}
					playUI.ShowDialog();
					if (this.HostWindow != null)
					{
						playUI.MoveToNext -= new IsMoveToNext(this.playui_MoveToNext);
						playUI.MoveToPrevious -= new IsMoveToPrevious(this.playui_MoveToPrevious);
						MaterialTrayUI materialTrayUI = this.HostWindow as MaterialTrayUI;
						if (materialTrayUI != null && materialTrayUI.MaterialArea != null)
						{
							materialTrayUI.MaterialArea.AllowDrop = true;
						}
					}
				}
			}
		}
		public bool CheckFileIsVMP(string fileName)
		{
			bool result = false;
			if (this.ContentsEditorInstance != null)
			{
				result = this.ContentsEditorInstance.CheckFileIsVMP(fileName);
			}
			return result;
		}
		public void SetContent2D3D(ThumbnailMgr thumbMgr, IEnumerable<MediaFileProperty> fileList, bool bIstoSetSbS)
		{
			if (this.ContentsEditorInstance != null && thumbMgr != null)
			{
				ArrayList arrayList = new ArrayList();
				if (fileList != null)
				{
					foreach (MediaFileProperty mediaFileProperty in fileList)
					{
						arrayList.Add(mediaFileProperty);
					}
				}
				if (arrayList != null && arrayList.Count > 0)
				{
					// True converts the list to 3D directly. False lets the contents editor pick
					// the items to return to 2D, which are then reset locally.
					if (bIstoSetSbS)
					{
						this.ContentsEditorInstance.SetContentFrom2Dto3D(arrayList);
					}
					else
					{
						ArrayList to2DList = new ArrayList();
						this.ContentsEditorInstance.GetContentTo2DorTo3DList(arrayList, to2DList, false);
						this.SetContentFrom3Dto2D(thumbMgr, to2DList);
					}
				}
			}
		}
		/// <summary>
		/// Marks each item as 2D, clears its manual 3D type and requests a fresh thumbnail; the
		/// returned value is always false.
		/// </summary>
		private bool SetContentFrom3Dto2D(ThumbnailMgr thumbMgr, ArrayList list)
		{
			bool result = false;
			foreach (MediaFileProperty item in list)
			{
				if (item != null)
				{
					item.IsThumbnailVisible = true;
					item.IsSetTo3D = false;
					item.ManualSet3DType = string.Empty;
					thumbMgr.MaterialTrayGetThumbnail(item);
				}
			}
			return result;
		}
		public void EditMaterial(MediaFileProperty content, Window hostWindow)
		{
			if (content != null)
			{
				if (this.HostWindow != null)
				{
					MaterialTrayUI materialTrayUI = this.HostWindow as MaterialTrayUI;
					if (materialTrayUI != null && materialTrayUI.MaterialArea != null)
					{
						materialTrayUI.MaterialArea.AllowDrop = false;
					}
				}
				// Only video opens the editor; other types just toggle AllowDrop off and on.
				if (content.Type == FileType.VIDEO)
				{
					EditorUI editorUI = new EditorUI(content);
					// Owned by the hostWindow argument, which need not be the HostWindow property.
					editorUI.Owner = hostWindow;
					editorUI.OnePlaylistMaxDivisonNumber = MAX_CHAPTER;
					editorUI.AllPlaylistMaxDivisonNumber = 0;
					editorUI.EditorTemujinApp = this.TemujinAppInstance;
					// With 10 chapters the limit is 499 - 10 = 489; with none it is 500 - 0 = 500.
					if (content.ChapterList.Count != 0)
					{
						editorUI.Max_Division_Count = 499 - content.ChapterList.Count;
					}
					else
					{
						editorUI.Max_Division_Count = MAX_DIVISION - content.ChapterList.Count;
					}
					editorUI.ShowDialog();
					// Cut info is written back only when the editor reports a saved change.
					if (editorUI.SaveChange)
					{
						IContentsEditor contentsEditorInterface = this.TemujinAppInstance.GetContentsEditorInterface();
						if (contentsEditorInterface != null)
						{
							contentsEditorInterface.UpdateVideoCutInfo(content);
						}
					}
				}
				if (this.HostWindow != null)
				{
					MaterialTrayUI materialTrayUI = this.HostWindow as MaterialTrayUI;
					if (materialTrayUI != null && materialTrayUI.MaterialArea != null)
					{
						materialTrayUI.MaterialArea.AllowDrop = true;
					}
				}
			}
		}
		public void RotateMaterial(IEnumerable<MediaFileProperty> fileList, MaterialSourceMgr.RotateDirection direction)
		{
			int angle = 0;
			ArrayList arrayList = new ArrayList();
			if (fileList != null)
			{
				foreach (MediaFileProperty mediaFileProperty in fileList)
				{
					arrayList.Add(mediaFileProperty);
				}
			}
			switch (direction)
			{
			case MaterialSourceMgr.RotateDirection.TurnLeft:
				angle = -90;
				break;
			case MaterialSourceMgr.RotateDirection.TurnRight:
				angle = 90;
				break;
			case MaterialSourceMgr.RotateDirection.Unknown:
				break;
			}
			// An empty list, an Unknown direction or a missing editor leaves all items unrotated.
			if (arrayList.Count > 0 && angle != 0 && this.ContentsEditorInstance != null)
			{
				this.ContentsEditorInstance.PictureRotate(arrayList, angle, this._uiBindingPlayListData);
			}
		}
		private void playui_MoveToPrevious()
		{
			if (this.MoveToPrevious != null)
			{
				this.MoveToPrevious(this, new EventArgs());
			}
		}
		private void playui_MoveToNext()
		{
			if (this.MoveToNext != null)
			{
				this.MoveToNext(this, new EventArgs());
			}
		}
		private void m_dropManager_AddingFinished()
		{
			// Settings are aligned before AddFileFinished fires, so listeners see the unified
			// state.
			if (this.m_dropManager != null)
			{
				this.UnifySameContentsFor3D();
			}
			if (this.AddFileFinished != null)
			{
				this.AddFileFinished();
			}
		}
		private void UnifySameContentsFor3D()
		{
			// Applied both to the UI playlist's contents and to the contents editor's tray binding
			// data.
			this.UnifySameContentsFor3D(this.UIBindingContentsData);
			ObservableCollection<MediaFileProperty> trayBindingData = this.ContentsEditorInstance.GetTrayBindingData();
			this.UnifySameContentsFor3D(trayBindingData);
		}
		/// <summary>
		/// Compares each item with every other item of the same FileFullPath. If another copy is
		/// set to 3D and this one is not, this copy gets ManualSet3DType "SideBySide_Half" while
		/// IsSetTo3D stays unchanged. If this copy has no rotation and another has one, it takes
		/// that rotation; for example an unrotated copy of a file whose twin is turned right
		/// becomes turned right. The work is quadratic in the list size.
		/// </summary>
		private void UnifySameContentsFor3D(ObservableCollection<MediaFileProperty> propsGroup)
		{
			foreach (MediaFileProperty mediaFileProperty in propsGroup)
			{
				foreach (MediaFileProperty other in propsGroup)
				{
					if (mediaFileProperty != other && mediaFileProperty.FileFullPath == other.FileFullPath && other.IsSetTo3D && mediaFileProperty.IsSetTo3D != other.IsSetTo3D)
					{
						mediaFileProperty.ManualSet3DType = "SideBySide_Half";
						break;
					}
				}
				foreach (MediaFileProperty other in propsGroup)
				{
					if (mediaFileProperty != other && mediaFileProperty.FileFullPath == other.FileFullPath && other.Direction != Rotation.none && mediaFileProperty.Direction == Rotation.none && mediaFileProperty.Direction != other.Direction)
					{
						mediaFileProperty.Direction = other.Direction;
						break;
					}
				}
			}
		}
		public TemujinApp TemujinAppInstance
		{
			get
			{
				// Fetched and initialized on first access, with the disc type set to ALL; a null
				// result is retried on the next access.
				if (this._temujinApp == null)
				{
					this._temujinApp = TemujinEntrance.GetTJApp();
					if (this._temujinApp != null)
					{
						if (!this._temujinApp.IsInitialize())
						{
							this._temujinApp.Initialize();
						}
						this._temujinApp.SetDiscType(DISC_FORMAT.ALL);
					}
				}
				return this._temujinApp;
			}
		}
		public IContentsEditor ContentsEditorInstance
		{
			get
			{
				if (this.TemujinAppInstance != null)
				{
					return this.TemujinAppInstance.GetContentsEditorInterface();
				}
				return null;
			}
		}
		public PlaylistData UIBindingPlayListData
		{
			get
			{
				// Created only once; if no contents editor is available the field stays null and
				// creation is retried on the next read.
				if (this._uiBindingPlayListData == null && this.ContentsEditorInstance != null)
				{
					this._uiBindingPlayListData = this.ContentsEditorInstance.CreateMTreePlaylist();
				}
				return this._uiBindingPlayListData;
			}
		}
		public ObservableCollection<MediaFileProperty> UIBindingContentsData
		{
			get
			{
				if (this.UIBindingPlayListData != null)
				{
					return this.UIBindingPlayListData.ContentsData;
				}
				return null;
			}
		}
		public Window HostWindow
		{
			get;
			set;
		}
		/// <summary>
		/// Only the drop manager is released; the shared app and playlist are left alone.
		/// </summary>
		public void Dispose()
		{
			if (this.m_dropManager != null)
			{
				this.m_dropManager.AddingFinished -= new MaterialTrayDropManager.AddingFinishedEventHandler(this.m_dropManager_AddingFinished);
				this.m_dropManager.Dispose();
			}
		}
	}
}
