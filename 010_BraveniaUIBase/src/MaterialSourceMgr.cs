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
	/// <summary>
	/// Wraps the contents editor and drop manager behind the material tray: adding, deleting,
	/// previewing, editing, rotating and 2D/3D switching of tray items. Dispose detaches the
	/// AddingFinished handler before disposing the drop manager.
	/// </summary>
	internal class MaterialSourceMgr : IDisposable
	{
		public enum RotateDirection
		{
			TurnLeft,
			TurnRight,
			Unknown
		}
		private const int MAX_DIVISION = 500;
		private const int MAX_CHAPTER = 2000;
		private const string CFSTR_CONTENTINFOXML = "ContentInfoXML";
		private TemujinApp _temujinApp;
		private PlaylistData _uiBindingPlayListData;
		private MaterialTrayDropManager m_dropManager;
		public event MaterialTrayDropManager.AddingFinishedEventHandler AddFileFinished;
		public event EventHandler MoveToPrevious;
		public event EventHandler MoveToNext;
		public MaterialSourceMgr(TemujinApp temujinApp, Window hostWindow)
		{
			// The drop manager is built through ContentsEditorInstance and UIBindingPlayListData,
			// which lazily create the app and playlist, so both exist before HostWindow is set
			// here.
			this.m_dropManager = new MaterialTrayDropManager(this.ContentsEditorInstance, temujinApp.GetProjectManagerInterface(), this.UIBindingPlayListData, hostWindow);
			this.m_dropManager.AddingFinished += new MaterialTrayDropManager.AddingFinishedEventHandler(this.m_dropManager_AddingFinished);
			this.HostWindow = hostWindow;
		}
		public void AnalysisPMBxml(object param)
		{
			if (param != null)
			{
				this.m_dropManager.PmbXmlAnalysis.AnalysisPMBXml(param);
			}
		}
		public ArrayList GetPMBcontents()
		{
			return this.m_dropManager.PmbXmlAnalysis.GetPMBContents();
		}
		/// <summary>
		/// Copies fileList into an ArrayList for the drop manager. Returns false when fileList or
		/// the drop manager is null, or when adding throws, since the exception is swallowed.
		/// </summary>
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
				// For every type except VEC, tray dropping is turned off while adding runs and
				// turned back on in finally, so a failed add never leaves the tray unable to take
				// drops.
				bool flag = sourceType != MaterialTypeEnum.VEC;
				if (flag && this.HostWindow != null)
				{
					MaterialTrayUI materialTrayUI = this.HostWindow as MaterialTrayUI;
					if (materialTrayUI != null && materialTrayUI.MaterialArea != null)
					{
						materialTrayUI.MaterialArea.AllowDrop = false;
					}
				}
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
					if (flag && this.HostWindow != null)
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
		/// <summary>
		/// A null fileList still calls DeleteMediaSource with an empty list.
		/// </summary>
		public void DeleteMaterial(IEnumerable<MediaFileProperty> fileList)
		{
			bool flag = false;
			ArrayList arrayList = new ArrayList();
			if (fileList != null)
			{
				foreach (MediaFileProperty mediaFileProperty in fileList)
				{
					arrayList.Add(mediaFileProperty);
					bool flag2 = mediaFileProperty.FType == MediaFileType.OpenningMovie;
					if (flag2)
					{
						flag = true;
					}
				}
			}
			this.ContentsEditorInstance.DeleteMediaSource(arrayList);
			// When an OpenningMovie item was among those deleted, every remaining tray item has
			// IsVMPContents cleared.
			bool flag3 = flag;
			if (flag3)
			{
				foreach (MediaFileProperty mediaFileProperty2 in this.UIBindingContentsData)
				{
					mediaFileProperty2.IsVMPContents = false;
				}
			}
		}
		/// <summary>
		/// Opens a modal player over a snapshot of the tray, starting at the index of content. A
		/// content that is not in the tray gives IndexOf -1. Nothing happens when the tray data is
		/// null.
		/// </summary>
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
					PlayUI playUI = new PlayUI(arrayList, this.UIBindingContentsData.IndexOf(content));
					playUI.Owner = this.HostWindow;
					playUI.SetLogicInterface(this.ContentsEditorInstance, this.TemujinAppInstance.GetPlayerInterface(), null);
					playUI.PlayUITemujinApp = this.TemujinAppInstance;
					playUI.StartFlag = true;
					playUI.AllPlaylistMaxDivisonNumber = 0;
					playUI.OnePlaylistMaxDivisonNumber = MAX_CHAPTER;
					playUI.ShowInTaskbar = false;
					bool flag = this.HostWindow != null;
					if (flag)
					{
						bool flag2 = this.HostWindow != null;
						if (flag2)
						{
							MaterialTrayUI materialTrayUI = this.HostWindow as MaterialTrayUI;
							if (materialTrayUI != null && materialTrayUI.MaterialArea != null)
							{
								materialTrayUI.MaterialArea.AllowDrop = false;
							}
						}
						// The next/previous handlers are attached only while the dialog is open
						// and removed after ShowDialog returns, so a closed PlayUI holds no
						// reference to this manager.
						playUI.MoveToNext += new IsMoveToNext(this.playui_MoveToNext);
						playUI.MoveToPrevious += new IsMoveToPrevious(this.playui_MoveToPrevious);
					}
					playUI.ShowDialog();
					bool flag3 = this.HostWindow != null;
					if (flag3)
					{
						playUI.MoveToNext -= new IsMoveToNext(this.playui_MoveToNext);
						playUI.MoveToPrevious -= new IsMoveToPrevious(this.playui_MoveToPrevious);
						bool flag2 = this.HostWindow != null;
						if (flag2)
						{
							MaterialTrayUI materialTrayUI = this.HostWindow as MaterialTrayUI;
							if (materialTrayUI != null && materialTrayUI.MaterialArea != null)
							{
								materialTrayUI.MaterialArea.AllowDrop = true;
							}
						}
					}
				}
			}
		}
		public bool CheckFileIsVMP(string fileName)
		{
			bool result = false;
			bool flag = this.ContentsEditorInstance != null;
			if (flag)
			{
				result = this.ContentsEditorInstance.CheckFileIsVMP(fileName);
			}
			return result;
		}
		/// <summary>
		/// bIstoSetSbS true turns the items to 3D. False asks the editor which of them should go
		/// back to 2D, then resets only those and refreshes their thumbnails.
		/// </summary>
		public void SetContent2D3D(ThumbnailMgr thumbMgr, IEnumerable<MediaFileProperty> fileList, bool bIstoSetSbS)
		{
			bool flag = this.ContentsEditorInstance != null && thumbMgr != null;
			if (flag)
			{
				ArrayList arrayList = new ArrayList();
				bool flag2 = fileList != null;
				if (flag2)
				{
					foreach (MediaFileProperty mediaFileProperty in fileList)
					{
						arrayList.Add(mediaFileProperty);
					}
				}
				bool flag3 = arrayList != null && arrayList.Count > 0;
				if (flag3)
				{
					bool flag4 = bIstoSetSbS;
					if (flag4)
					{
						this.ContentsEditorInstance.SetContentFrom2Dto3D(arrayList);
					}
					else
					{
						ArrayList arrayList2 = new ArrayList();
						this.ContentsEditorInstance.GetContentTo2DorTo3DList(arrayList, arrayList2, false);
						this.SetContentFrom3Dto2D(thumbMgr, arrayList2);
					}
				}
			}
		}
		/// <summary>
		/// Always returns false; callers ignore the value.
		/// </summary>
		private bool SetContentFrom3Dto2D(ThumbnailMgr thumbMgr, ArrayList list)
		{
			bool result = false;
			foreach (MediaFileProperty item in list)
			{
				bool flag = item != null;
				if (flag)
				{
					item.IsThumbnailVisible = true;
					item.IsSetTo3D = false;
					item.ManualSet3DType = string.Empty;
					thumbMgr.MaterialTrayGetThumbnail(item);
				}
			}
			return result;
		}
		/// <summary>
		/// Only VIDEO items open the editor, but dropping is disabled and re-enabled for any
		/// non-null content. Cut info is pushed back only when the editor reports SaveChange.
		/// </summary>
		public void EditMaterial(MediaFileProperty content, Window hostWindow)
		{
			bool flag = content != null;
			if (flag)
			{
				bool flag2 = this.HostWindow != null;
				if (flag2)
				{
					bool flag3 = this.HostWindow != null;
					if (flag3)
					{
						MaterialTrayUI materialTrayUI = this.HostWindow as MaterialTrayUI;
						if (materialTrayUI != null && materialTrayUI.MaterialArea != null)
						{
							materialTrayUI.MaterialArea.AllowDrop = false;
						}
					}
				}
				bool flag4 = content.Type == FileType.VIDEO;
				if (flag4)
				{
					EditorUI editorUI = new EditorUI(content);
					editorUI.Owner = hostWindow;
					editorUI.OnePlaylistMaxDivisonNumber = MAX_CHAPTER;
					editorUI.AllPlaylistMaxDivisonNumber = 0;
					editorUI.EditorTemujinApp = this.TemujinAppInstance;
					// Divisions left under MAX_DIVISION (500). With existing chapters one more is
					// reserved, e.g. 10 chapters give 499 - 10 = 489; with none the limit is 500.
					bool flag5 = content.ChapterList.Count != 0;
					if (flag5)
					{
						editorUI.Max_Division_Count = 499 - content.ChapterList.Count;
					}
					else
					{
						editorUI.Max_Division_Count = MAX_DIVISION - content.ChapterList.Count;
					}
					editorUI.ShowDialog();
					bool saveChange = editorUI.SaveChange;
					if (saveChange)
					{
						IContentsEditor contentsEditorInterface = this.TemujinAppInstance.GetContentsEditorInterface();
						if (contentsEditorInterface != null)
						{
							contentsEditorInterface.UpdateVideoCutInfo(content);
						}
					}
				}
				bool flag6 = this.HostWindow != null;
				if (flag6)
				{
					bool flag7 = this.HostWindow != null;
					if (flag7)
					{
						MaterialTrayUI materialTrayUI = this.HostWindow as MaterialTrayUI;
						if (materialTrayUI != null && materialTrayUI.MaterialArea != null)
						{
							materialTrayUI.MaterialArea.AllowDrop = true;
						}
					}
				}
			}
		}
		/// <summary>
		/// Rotates by -90 for TurnLeft or +90 for TurnRight. Unknown leaves the angle at 0, and the
		/// editor is not called at all in that case or when the list is empty.
		/// </summary>
		public void RotateMaterial(IEnumerable<MediaFileProperty> fileList, MaterialSourceMgr.RotateDirection direction)
		{
			int num = 0;
			ArrayList arrayList = new ArrayList();
			bool flag = fileList != null;
			if (flag)
			{
				foreach (MediaFileProperty mediaFileProperty in fileList)
				{
					arrayList.Add(mediaFileProperty);
				}
			}
			switch (direction)
			{
			case MaterialSourceMgr.RotateDirection.TurnLeft:
				num = -90;
				break;
			case MaterialSourceMgr.RotateDirection.TurnRight:
				num = 90;
				break;
			case MaterialSourceMgr.RotateDirection.Unknown:
				break;
			}
			bool flag2 = arrayList.Count > 0 && num != 0 && this.ContentsEditorInstance != null;
			if (flag2)
			{
				this.ContentsEditorInstance.PictureRotate(arrayList, num, this._uiBindingPlayListData);
			}
		}
		private void playui_MoveToPrevious()
		{
			bool flag = this.MoveToPrevious != null;
			if (flag)
			{
				this.MoveToPrevious(this, new EventArgs());
			}
		}
		private void playui_MoveToNext()
		{
			bool flag = this.MoveToNext != null;
			if (flag)
			{
				this.MoveToNext(this, new EventArgs());
			}
		}
		/// <summary>
		/// Files added by the drop manager may duplicate paths already in the tray, so 3D and
		/// rotation settings are unified before listeners hear AddFileFinished.
		/// </summary>
		private void m_dropManager_AddingFinished()
		{
			bool flag = this.m_dropManager != null;
			if (flag)
			{
				this.UnifySameContentsFor3D();
			}
			bool flag2 = this.AddFileFinished != null;
			if (flag2)
			{
				this.AddFileFinished();
			}
		}
		/// <summary>
		/// Unifies the UI-bound playlist contents first, then the editor's own tray binding data,
		/// each group on its own.
		/// </summary>
		private void UnifySameContentsFor3D()
		{
			this.UnifySameContentsFor3D(this.UIBindingContentsData);
			ObservableCollection<MediaFileProperty> observableCollection = new ObservableCollection<MediaFileProperty>();
			observableCollection = this.ContentsEditorInstance.GetTrayBindingData();
			this.UnifySameContentsFor3D(observableCollection);
		}
		/// <summary>
		/// For each item, when another entry with the same FileFullPath is set to 3D and this one
		/// is not, this one gets SideBySide_Half. Likewise, a non-rotated item copies the Direction
		/// of a rotated twin. The first match wins. This is O(n²) over the group.
		/// </summary>
		private void UnifySameContentsFor3D(ObservableCollection<MediaFileProperty> propsGroup)
		{
			foreach (MediaFileProperty mediaFileProperty in propsGroup)
			{
				foreach (MediaFileProperty mediaFileProperty2 in propsGroup)
				{
					bool flag = mediaFileProperty != mediaFileProperty2 && mediaFileProperty.FileFullPath == mediaFileProperty2.FileFullPath && mediaFileProperty2.IsSetTo3D && mediaFileProperty.IsSetTo3D != mediaFileProperty2.IsSetTo3D;
					if (flag)
					{
						mediaFileProperty.ManualSet3DType = "SideBySide_Half";
						break;
					}
				}
				foreach (MediaFileProperty mediaFileProperty3 in propsGroup)
				{
					bool flag2 = mediaFileProperty != mediaFileProperty3 && mediaFileProperty.FileFullPath == mediaFileProperty3.FileFullPath && mediaFileProperty3.Direction != Rotation.none && mediaFileProperty.Direction == Rotation.none && mediaFileProperty.Direction != mediaFileProperty3.Direction;
					if (flag2)
					{
						mediaFileProperty.Direction = mediaFileProperty3.Direction;
						break;
					}
				}
			}
		}
		/// <summary>
		/// Fetches the shared app on first use, initializes it if needed and sets the disc type to
		/// ALL. A null app is retried on each get.
		/// </summary>
		public TemujinApp TemujinAppInstance
		{
			get
			{
				bool flag = this._temujinApp == null;
				if (flag)
				{
					this._temujinApp = TemujinEntrance.GetTJApp();
					bool flag2 = this._temujinApp != null;
					if (flag2)
					{
						bool flag3 = !this._temujinApp.IsInitialize();
						if (flag3)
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
				bool flag = this.TemujinAppInstance != null;
				if (flag)
				{
					return this.TemujinAppInstance.GetContentsEditorInterface();
				}
				return null;
			}
		}
		/// <summary>
		/// The playlist is created once and then cached; it stays null, and is retried, while no
		/// contents editor is available.
		/// </summary>
		public PlaylistData UIBindingPlayListData
		{
			get
			{
				bool flag = this._uiBindingPlayListData == null && this.ContentsEditorInstance != null;
				if (flag)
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
				bool flag = this.UIBindingPlayListData != null;
				if (flag)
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
		public void Dispose()
		{
			bool flag = this.m_dropManager != null;
			if (flag)
			{
				this.m_dropManager.AddingFinished -= new MaterialTrayDropManager.AddingFinishedEventHandler(this.m_dropManager_AddingFinished);
				this.m_dropManager.Dispose();
			}
		}
	}
}
