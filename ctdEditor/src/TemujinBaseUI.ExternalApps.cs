/*
 * Launches external exporter and importer programs for a disc-authoring window and feeds the
 * importer's results back into the content editor. StartImporter puts the main UI into a modal
 * state and starts the importer with an input path, an output file path, an owner window handle
 * and this window's centre. A background thread then waits for the importer to exit and re-enables
 * dialogs, while importProcess_Exited moves to the UI thread, reads the output XML and adds the
 * listed media. The rest loads localized strings, handles the window closing (save prompt, worker
 * teardown, resource release) and refreshes or closes the disc preview. It also sets menu item
 * states from any thread and forwards menu clicks to the content edit UI that matches the export
 * format.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using ASProxy;
using Microsoft.Win32;
using Temujin.Model;
using Bravenia.Logic.DiscPreview;
using Bravenia.Logic.DiscExportor;
using Bravenia.UI.ResourceLoad;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Utility;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
	public partial class TemujinBaseUI : Window, ITemujinBaseUI, IInitializeCallbackRef, IDeviceDetectCallbackRef, MediaFileAddInfo, IMediaInfoCallbackRef, IOnlineAlbumBDJContentEditUI, IComponentConnector
	{
		/// <summary>
		/// Returns true only when both paths are non-empty, both files exist and Process.Start
		/// reports a new process. The exporter runs with no window and is not waited on. Any
		/// exception gives false.
		/// </summary>
		private bool ReturnExporter(DISC_FORMAT currentFormat, string appName, string projectName)
		{
			bool result;
			try
			{
				// Every early exit returns this value while it is still false; only a successful
				// Start sets it to true.
				bool exporterStarted = false;
				if (!string.IsNullOrEmpty(appName) && !string.IsNullOrEmpty(projectName))
				{
					FileInfo fileInfo = new FileInfo(appName);
					if (fileInfo == null)
					{
						result = exporterStarted;
					}
					else if (!fileInfo.Exists)
					{
						result = exporterStarted;
					}
					else
					{
						fileInfo = new FileInfo(projectName);
						if (fileInfo == null)
						{
							result = exporterStarted;
						}
						else if (!fileInfo.Exists)
						{
							result = exporterStarted;
						}
						else
						{
							string commandLine = string.Empty;
							string arguments = string.Empty;
							// Maps the disc format to a start-mode argument. Formats not listed
							// fall back to the same argument as FORMAT_DVDVIDEO.
							switch (currentFormat)
							{
							case DISC_FORMAT.FORMAT_BDAV:
								arguments = START_ONIMUSHA_BY_BDAV;
								break;
							case DISC_FORMAT.FORMAT_BDJ:
								arguments = START_ONIMUSHA_BY_BDJ;
								break;
							case DISC_FORMAT.FORMAT_DVDVIDEO:
								arguments = START_ONIMUSHA_BY_DVDVIDEO;
								break;
							case DISC_FORMAT.FORMAT_DVDVR:
								arguments = START_ONIMUSHA_BY_DVDVR;
								break;
							case DISC_FORMAT.FORMAT_BDMV:
								arguments = START_ONIMUSHA_BY_BDMV;
								break;
							default:
								arguments = START_ONIMUSHA_BY_DVDVIDEO;
								break;
							}
							// The mode argument fills format item 0 and the project path fills
							// item 1 of PARAMETER_FORMAT_CTDE_TO_CALL_EXPORTER.
							commandLine = string.Format(PARAMETER_FORMAT_CTDE_TO_CALL_EXPORTER, arguments, projectName);
							// Redirecting standard output requires UseShellExecute to be false,
							// which is why both are set together.
							var process = new Process
							{
								StartInfo = 
								{
									FileName = appName,
									Arguments = commandLine,
									UseShellExecute = false,
									CreateNoWindow = true,
									RedirectStandardOutput = true
								}
							};
							if (process.Start())
							{
								exporterStarted = true;
							}
							result = exporterStarted;
						}
					}
				}
				else
				{
					result = exporterStarted;
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns true once the importer has started and reached input idle. The main UI enters
		/// the modal state before any lookup, and every failing path, including the catch, releases
		/// it again with SetMainUIStateWhenShowModel(false). On success the state stays set until
		/// importProcess_Exited releases it.
		/// </summary>
		private bool StartImporter(string inputfilePath)
		{
			bool result;
			try
			{
				FileInfo fileInfo = new FileInfo(inputfilePath);
				if (fileInfo == null)
				{
					result = false;
				}
				else if (!fileInfo.Exists)
				{
					result = false;
				}
				else
				{
					SetMainUIStateWhenShowModel(true);
					string importerPath = string.Empty;
					// The importer location is read from a value under a LocalMachine subkey
					// opened read-only. A missing value leaves the path empty and returns false.
					// If the subkey itself is absent, OpenSubKey returns null, GetValue throws,
					// and the catch resets the UI state and returns false.
					RegistryKey registryKey = Registry.LocalMachine;
					RegistryKey utilitiesKey = registryKey.OpenSubKey("Software\\Sony Corporation\\PELVOVAN VP Utilities", false);
					object value = utilitiesKey.GetValue(IMPORTER_REGISTER_KEY);
					if (value != null)
					{
						importerPath = value.ToString();
					}
					if (string.IsNullOrEmpty(importerPath))
					{
						SetMainUIStateWhenShowModel(false);
						result = false;
					}
					else
					{
						FileInfo importerFileInfo = new FileInfo(importerPath);
						if (importerFileInfo == null)
						{
							SetMainUIStateWhenShowModel(false);
							result = false;
						}
						else if (!importerFileInfo.Exists)
						{
							SetMainUIStateWhenShowModel(false);
							result = false;
						}
						else
						{
							string parameters = string.Empty;
							// The output path is kept in a field so the exit handler can read the
							// same file later. Path.GetTempPath ends with a separator, so plain
							// concatenation forms a valid path.
							m_ImporterOutPutFile = Path.GetTempPath() + OUTPUT_FILE_CALL_IMPORTER;
							string centreX = string.Empty;
							string centreY = string.Empty;
							// The handle of the main window's last popup is passed as a decimal
							// string. The centre is in screen units; for example, Left 100 and
							// ActualWidth 800 give a centreX of "500".
							IntPtr lastPopupWindow = ModelWindowOwnerUtility.GetLastPopupWindow(m_MainWindow);
							string ownerHandle = Convert.ToString(lastPopupWindow);
							centreX = Convert.ToString(base.Left + ActualWidth / 2.0);
							centreY = Convert.ToString(base.Top + ActualHeight / 2.0);
							// Format item order is: input path {0}, output file {1}, owner handle
							// {2}, centre X {3}, centre Y {4}, CTDE_APPLICATION {5}.
							parameters = string.Format(PARAMERTER_FORMAT_CALL_IMPORTER, new object[]
							{
								inputfilePath,
								m_ImporterOutPutFile,
								ownerHandle,
								centreX,
								centreY,
								CTDE_APPLICATION
							});
							m_ImportProcess = new Process();
							var startInfo = new ProcessStartInfo
							{
								FileName = importerPath,
								Arguments = parameters
							};
							m_ImportProcess.StartInfo = startInfo;
							// Exited is raised only when EnableRaisingEvents is true. The handler
							// is attached before Start so that an early exit is still reported.
							m_ImportProcess.EnableRaisingEvents = true;
							m_ImportProcess.Exited += importProcess_Exited;
							if (!m_ImportProcess.Start())
							{
								SetMainUIStateWhenShowModel(false);
								result = false;
							}
							else
							{
								// The waiter thread starts first because WaitForInputIdle then
								// blocks the calling thread until the importer's message loop is
								// idle.
								StartModalModeWait();
								m_ImportProcess.WaitForInputIdle();
								result = true;
							}
						}
					}
				}
			}
			catch
			{
				SetMainUIStateWhenShowModel(false);
				result = false;
			}
			return result;
		}

		/// <summary>
		/// The Process.Exited event is raised on a thread-pool thread by default. Off the UI
		/// thread, the method re-posts itself through the dispatcher at Send priority with the same
		/// sender and arguments, and does nothing else on that call.
		/// </summary>
		public void importProcess_Exited(object sender, EventArgs e)
		{
			if (Dispatcher.CheckAccess())
			{
				try
				{
					if (m_ImportProcess != null)
					{
						// Only exit code 1 leads to reading the output file. Any other code just
						// clears the process field and releases the modal state.
						if (m_ImportProcess.ExitCode == 1 && !string.IsNullOrEmpty(m_ImporterOutPutFile))
						{
							FileInfo fileInfo = new FileInfo(m_ImporterOutPutFile);
							if (fileInfo.Exists)
							{
								XmlFileReader xmlFileReader = new XmlFileReader();
								ArrayList arrayList = null;
								// As used here, element 0 of the list is an ArrayList of files to
								// add, and elements from index 1 on may be ImportedFileInfo
								// playlist entries.
								arrayList = xmlFileReader.GetFileList(m_ImporterOutPutFile);
								if (arrayList != null && arrayList.Count > 0)
								{
									SourceAddError sourceAddError = default(SourceAddError);
									// The current playlist name and type are cleared before the
									// add. RushDiscPreviewUITheadPro later passes these fields
									// into its preview update.
									m_CurPlayListName = string.Empty;
									m_CurPlayListType = FileType.cannotSupport;
									ArrayList addedFiles = null;
									int fileCount = 0;
									// If element 0 is not an ArrayList, the count stays 0 and
									// nothing is added. The try makes any failure during this read
									// count as 0 as well.
									try
									{
										addedFiles = arrayList[0] as ArrayList;
										if (addedFiles != null)
										{
											fileCount = addedFiles.Count;
										}
									}
									catch
									{
										fileCount = 0;
									}
									if (fileCount > 0)
									{
										FileType fileType = FileType.cannotSupport;
										if (arrayList.Count > 1)
										{
											// The entries from index 1 on are the playlists.
											// If they all share one type, that type is kept. Two
											// different types collapse to basicEditItem. With no
											// typed entries, the cannotSupport default also
											// becomes basicEditItem below.
											for (int i = 1; i < arrayList.Count; i++)
											{
												ImportedFileInfo importedFileInfo = arrayList[i] as ImportedFileInfo;
												if (importedFileInfo != null)
												{
													if (fileType == FileType.cannotSupport)
													{
														// Trace for entry types A, B, A: the first entry
														// sets A, the second differs and gives
														// basicEditItem, and the third also differs from
														// basicEditItem, so the result stays basicEditItem.
														fileType = importedFileInfo.Type;
													}
													else if (fileType != importedFileInfo.Type)
													{
														fileType = FileType.basicEditItem;
													}
												}
											}
										}
										if (fileType == FileType.cannotSupport)
										{
											fileType = FileType.basicEditItem;
										}
										SetFileCount(fileCount, fileType);
										// The flag is set before AddMediaSource and checked after
										// it. The progress dialog is shown only when the flag is
										// still true once the call returns.
										m_IsAddingFile = true;
										m_ContentsEditor.AddMediaSource(arrayList, null, true, false, ref sourceAddError);
										if (m_IsAddingFile)
										{
											DelegateShowProgressDialog(fileCount, fileType, ProgressType.AddFile);
										}
									}
								}
							}
						}
						// The field is cleared whether or not results were read, so the next
						// import builds a new process object.
						m_ImportProcess = null;
					}
					// This releases the modal state entered in StartImporter, on the success path
					// and, through the catch, on failure.
					SetMainUIStateWhenShowModel(false);
				}
				catch
				{
					SetMainUIStateWhenShowModel(false);
				}
			}
			else
			{
				Dispatcher.BeginInvoke(DispatcherPriority.Send, new TemujinBaseUI.UpdateimportProcess_Exited(importProcess_Exited), sender, new object[]
				{
					e
				});
			}
		}

		/// <summary>
		/// The new thread is a foreground thread, since IsBackground defaults to false. It
		/// therefore keeps the application process alive until WaitForExit returns.
		/// </summary>
		private void StartModalModeWait()
		{
			Thread thread = new Thread(WaitThreadFuncForModelMode);
			thread.Start();
		}

		private void WaitThreadFuncForModelMode()
		{
			if (m_ImportProcess != null)
			{
				m_ImportProcess.WaitForExit();
				// The wait runs on a worker thread, so re-enabling the dialogs must be posted back
				// to the dispatcher.
				Dispatcher.BeginInvoke(DispatcherPriority.Send, new TemujinBaseUI.dlForModelMode(FireForModelMode));
			}
		}

		private void FireForModelMode()
		{
			EnableDialog(true);
		}

		/// <summary>
		/// Returns true when the file is absent afterwards, whether it was deleted or never
		/// existed. Returns false only when an exception occurs, for example on a denied access or
		/// an invalid path.
		/// </summary>
		private bool DeleteFile(string fileFullPath)
		{
			bool result;
			try
			{
				FileInfo fileInfo = new FileInfo(fileFullPath);
				if (fileInfo.Exists)
				{
					fileInfo.Delete();
				}
				result = true;
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Fills the message and title string fields from m_StringLoader. Returns false when there
		/// is no loader or any lookup throws. In that case the fields read before the failing
		/// lookup keep their new values and the later ones keep their old values.
		/// </summary>
		private bool GetResources()
		{
			try
			{
				if (m_StringLoader != null)
				{
					_unLabeledPlaylistName = m_StringLoader.GetString(ID_UNLABEL_CONTENT_PLAYLIST_NAME);
					m_Request_To_Save_Project = m_StringLoader.GetString(ID_REQUEST_TO_SAVE_PROJECT);
					m_Request_To_Save_Project_New = m_StringLoader.GetString(ID_REQUEST_TO_SAVE_PROJECT_NEW);
					m_Content_Not_Login = m_StringLoader.GetString(ID_CONTENT_NOT_LOGIN);
					m_MarkOfNoDiscDriver = m_StringLoader.GetString(ID_CANNOT_FIND_DRIVER_RESOURCE);
					m_DiscChangeFromBDJ = m_StringLoader.GetString(ID_DISC_CHANGE_CONF_FROM_BDJ);
					m_DiscContentMove = m_StringLoader.GetString(ID_DISC_CONTENT_MOVE);
					m_DiscContentDeleteFromPlaylist = m_StringLoader.GetString(ID_DISC_CONTENT_DELETE_FROM_PLAYLIST);
					m_ApplicationTitle = m_StringLoader.GetString("DISC_COMMON_TITLEBAR_NAME");
					m_messageBoxTitle = m_StringLoader.GetString("DISC_COMMON_TITLEBAR_NAME");
					m_UnexpectedError = m_StringLoader.GetString(ID_UNEXPECTED_ERROR);
					m_UnexpectedErrorWithID = m_StringLoader.GetString(ID_UNEXPECTED_ERROR_WITH_ID);
					m_AdjustBitrate = m_StringLoader.GetString(ID_STARTFROMONIMUSHA_ADJUSTBITRATE);
					m_CancelAppendDriveChanged = m_StringLoader.GetString(ID_CANCELAPPEND_CHANGEDRIVE);
					m_ExportOverDiscSpace = m_StringLoader.GetString(ID_OVER_DISC_SPACE);
					m_DriverIsUsing = m_StringLoader.GetString(ID_DRIVER_ISUSING);
					m_DriverNotFind = m_StringLoader.GetString(ID_NO_DRIVER);
					m_LocalNoSpace = m_StringLoader.GetString(ID_LOCALSPACE_NOTENOUGH);
					m_CannotSaveProject = m_StringLoader.GetString(ID_CANNOT_SAVE_PROJECT);
					m_InvalidOpenProject = m_StringLoader.GetString(ID_INVALID_OPEN_PROJECT);
					// Passing string.Empty fills the resource's {0} placeholder with nothing. For
					// example, a pattern "Name {0}" would become "Name ".
					m_CommonPlaylistDefaultName = string.Format(m_StringLoader.GetString(ID_COMMON_PLAYLIST_DEFAULT_NAME), string.Empty);
					m_PicturePlaylistDefaultName = string.Format(m_StringLoader.GetString(ID_PICTURE_PLAYLIST_DEFAULT_NAME), string.Empty);
					m_AutoCreatePlayListFromOnimusha = m_StringLoader.GetString(ID_CREATE_PLAYLIST_FROMONIMUSHA);
					m_ContentOverFromProject = m_StringLoader.GetString(ID_CONTENT_OVER_FROMPROJECT);
					m_SaveProjectConfDiscChange = m_StringLoader.GetString(ID_SAVE_PROJECT_CONF_DISC_CHANGE);
					m_SaveProjectNotAccessFolder = m_StringLoader.GetString(ID_CANT_ACCESS_AND_WRITE_FOLDER);
					m_SaveProjectNotEnoughSpace = m_StringLoader.GetString(ID_NOT_ENOUGH_SPACE_FOR_PROJECT_FILE);
					m_CannotOpenProject = m_StringLoader.GetString(ID_CANT_OPEN_PROJECT_FILE);
					m_CannotFindFile = m_StringLoader.GetString(ID_CANT_FIND_FILES);
					m_OpenDifferentFormatProject = m_StringLoader.GetString(ID_DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN);
					m_AdjustBitrateConvert = m_StringLoader.GetString(ID_ADJUSTBITRATE_DOWNCONVERT);
					m_CantAddUpperPlayListNum = m_StringLoader.GetString("DISC_MSG_CANT_CREATE_NEW_PLAYLIST_OVER");
					m_CantAddUpperChaptersNum = m_StringLoader.GetString(ID_CANT_ADD_UPPER_CHAPTERS_NUMBER);
					m_CantAddUpperStillNum = m_StringLoader.GetString(ID_CANT_ADD_UPPER_STILL_NUMBER);
					m_BurnCheckModeToPAL = m_StringLoader.GetString(DISC_MSG_CONFIRM_START_CONV_NTSC_TO_PAL);
					m_BurnCheckModeToNTSC = m_StringLoader.GetString(DISC_MSG_CONFIRM_START_CONV_PAL_TO_NTSC);
					m_BurnCheckAmend = m_StringLoader.GetString(DISC_MSG_CONFIRM_START_CONV_AVCHD_TO_MPEG);
					// Because the default title is empty, CheckAndUpdateDiscTitle sends any
					// non-empty old title to the disc editor manager.
					m_defaultTitle = string.Empty;
					m_discIsNotCorrect = m_StringLoader.GetString(ID_NOT_CORRECT_DISC);
					m_noMovieStoryMsg = m_StringLoader.GetString(ID_NO_MOVIESTORY_MSG);
					m_noBGMovieErrorMsg = m_StringLoader.GetString(ID_COMMON_SPECIFIED_FILE_NOT_FOUND);
				}
				else
				{
					return false;
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Has an effect only when MainWindow is a TemujinMainUI; any other window type is ignored.
		/// </summary>
		private void SetDiscPreviewUI()
		{
			if (MainWindow != null)
			{
				TemujinMainUI temujinMainUI = MainWindow as TemujinMainUI;
				if (temujinMainUI != null)
				{
					temujinMainUI.ChangeUI(ViewModeEnum.DiscPreviewMode);
				}
			}
		}

		/// <summary>
		/// Shuts down the editor, saves the window position, and cancels a pending preview-details
		/// request only when the BDJ preview UI exists. It then destroys the exporter and its
		/// detector, revokes the autoplay wrapper, and restores screen and timer power settings.
		/// PowerManager.FreeInstance comes last, after the calls that use the instance. An
		/// exception skips the remaining steps silently.
		/// </summary>
		public void OnClosed(object sender, EventArgs e)
		{
			try
			{
				m_ContentsEditor.SystemShutdown();
				SetWindowPosition();
				if (m_DiscPreviewManager != null && m_BDJDiscPreviewUI != null)
				{
					uint id = 0u;
					DiscPreviewErrorType discPreviewErrorType = default(DiscPreviewErrorType);
					m_DiscPreviewManager.CancelGetDetailsFileAsyc(ref id, ref discPreviewErrorType);
				}
				if (m_DiscExport != null)
				{
					m_DiscExport.Destroy();
					m_DiscExport.DestroyDetector();
				}
				if (m_QueryCancelAutoPlayWrapper != null)
				{
					m_QueryCancelAutoPlayWrapper.Revoke();
				}
				PowerManager powermanager = PowerManager.GetPowermanager();
				if (powermanager != null)
				{
					powermanager.AllowScreen();
					powermanager.AllowTimerPower(true);
				}
				SetCurrentDriverItem();
				JudgeMidFileSpace();
				PowerManager.FreeInstance();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Shows a Yes/No/Cancel prompt whose text depends on whether the project is new, and
		/// returns the user's choice.
		/// </summary>
		private MessageBoxResult CheckProject()
		{
			string messageBoxText = string.Empty;
			if (m_IsNewProject)
			{
				messageBoxText = m_Request_To_Save_Project_New;
			}
			else
			{
				messageBoxText = m_Request_To_Save_Project;
			}
			return ShowMessageBox(this, messageBoxText, m_messageBoxTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
		}

		/// <summary>
		/// While the author server is still initializing, closing is cancelled, the window is
		/// disabled and the request is remembered in m_isClickCloseBtnOnIni. Otherwise, with
		/// unsaved changes: Cancel stops the close and hands any pending next-project request to
		/// OpenFromNextProject; Yes saves and stops the close if saving fails; No continues. After
		/// that, the preview layout is destroyed and the worker threads are stopped.
		/// </summary>
		public void OnClosing(object sender, CancelEventArgs e)
		{
			try
			{
				if (m_BDJContentEditUI != null)
				{
					m_BDJContentEditUI.CancelDownLoadCurrentAlbum();
				}
				// A pending disc-title edit is committed first, so the change check below sees it.
				SetDiscTitleChange();
				if (!m_IsInitiallingAuthorServer)
				{
					// The closing flag is set before the prompt and reset on every path that
					// cancels the close, including the catch.
					m_AppIsClosing = true;
					if (m_StateManager.GetProjectChange())
					{
						MessageBoxResult messageBoxResult = CheckProject();
						if (messageBoxResult == MessageBoxResult.Cancel)
						{
							m_AppIsClosing = false;
							if (m_isStartNextProject)
							{
								m_isStartNextProject = false;
								OpenFromNextProject();
							}
							e.Cancel = true;
							return;
						}
						if (messageBoxResult == MessageBoxResult.Yes)
						{
							if (!SaveProject())
							{
								m_AppIsClosing = false;
								e.Cancel = true;
								return;
							}
						}
					}
					DestoryPreviewLayout(PreviewAreaBkType.PreviewArea_PreviewImage);
					// Each worker is aborted and then joined, so this UI thread blocks until that
					// worker has ended before moving on.
					if (GetMediaInfoThead != null)
					{
						GetMediaInfoThead.Abort();
						GetMediaInfoThead.Join();
					}
					if (UpdateDVDEjectThrd != null)
					{
						UpdateDVDEjectThrd.Abort();
						UpdateDVDEjectThrd.Join();
					}
					if (AddContentsFromPMBThrd != null)
					{
						AddContentsFromPMBThrd.Abort();
						AddContentsFromPMBThrd.Join();
					}
					if (m_sourceErrorMsgShowThrd != null)
					{
						m_sourceErrorMsgShowThrd.Abort();
						m_sourceErrorMsgShowThrd.Join();
					}
				}
				else
				{
					m_isClickCloseBtnOnIni = true;
					IsEnabled = false;
					e.Cancel = true;
				}
			}
			catch
			{
				m_AppIsClosing = false;
			}
		}

		public void ContentEditMenuItemStatus()
		{
		}

		public bool DiscPreviewDlgShowing
		{
			get
			{
				return m_DiscPreviewDialogIsShowing;
			}
		}

		/// <summary>
		/// When preview data changed and CheckAllContents passes, the flags are stored and
		/// RushDiscPreviewUITheadPro is queued, and the dialog is left open for that work. A failed
		/// content check updates the UI and returns without closing the dialog. In every other case
		/// the dialog is closed; prompt layouts are also removed when _isNeedRush is true.
		/// _isNeedRush is reset to null only after wrapper initialization has completed.
		/// </summary>
		public void RushDiscPreviewUI(bool needKeepTreeState, bool isReadFromProject, bool isToTopMenu)
		{
			EnableDialog(true);
			bool rebuildQueued = false;
			if (m_DiscWrapperInitialCompleted && m_StateManager != null)
			{
				if (m_StateManager.GePreviewChange())
				{
					if (!CheckAllContents())
					{
						UpdateUIAfterAddOrRemoveFile(false, true);
						return;
					}
					m_isToTopMenu = isToTopMenu;
					m_isReadFromProject = isReadFromProject;
					m_KeepTreeState = needKeepTreeState;
					m_DiscPreviewControler.AddNewWork(new ThreadStart(RushDiscPreviewUITheadPro));
					rebuildQueued = true;
				}
				else if (_isNeedRush != null && _isNeedRush.Value)
				{
					if (m_BDJDiscPreviewUI != null)
					{
						m_BDJDiscPreviewUI.DestroyLayout(PreviewAreaBkType.PreviewArea_PromptMes);
					}
					if (m_DiscPreviewUI != null)
					{
						m_DiscPreviewUI.DestroyLayout(PreviewAreaBkType.PreviewArea_PromptMes);
					}
				}
				if (_isNeedRush != null)
				{
					_isNeedRush = null;
				}
			}
			if (!rebuildQueued)
			{
				CloseDiscPreviewDialog();
			}
		}

		/// <summary>
		/// The showing flag is cleared only when the preview UI for the current format exists. If
		/// that UI is null, the flag remains true.
		/// </summary>
		private void CloseDiscPreviewDialog()
		{
			if (m_DiscPreviewDialogIsShowing)
			{
				if (m_ExportFormat == DISC_FORMAT.FORMAT_BDJ)
				{
					if (m_BDJDiscPreviewUI != null)
					{
						m_BDJDiscPreviewUI.CloseDiscDialog();
						m_DiscPreviewDialogIsShowing = false;
					}
				}
				else if (m_DiscPreviewUI != null)
				{
					m_DiscPreviewUI.CloseDiscDialog();
					m_DiscPreviewDialogIsShowing = false;
				}
			}
		}

		public bool KeeyTreeState
		{
			get
			{
				return m_KeepTreeState;
			}
		}

		public bool IsReadFromProject
		{
			get
			{
				return m_isReadFromProject;
			}
			set
			{
				m_isReadFromProject = value;
			}
		}

		public bool IsToTopMenu
		{
			get
			{
				return m_isToTopMenu;
			}
			set
			{
				m_isToTopMenu = value;
			}
		}

		/// <summary>
		/// Runs on the preview controller's worker. It first waits on m_AddFileProcessEvent and
		/// then re-checks the change flag, because an earlier queued run may already have cleared
		/// it. When SetProjectDataToAuthor succeeds, it waits on m_DiscPreviewEvent, updates the
		/// preview UI for the current format and clears the current playlist and dialog flag. The
		/// change flag is cleared even when SetProjectDataToAuthor fails.
		/// </summary>
		private void RushDiscPreviewUITheadPro()
		{
			m_AddFileProcessEvent.WaitOne();
			if (m_StateManager.GePreviewChange())
			{
				if (SetProjectDataToAuthor())
				{
					DiscPreviewUpdateInfo updateInfo = new DiscPreviewUpdateInfo(HaveDataToExport(), m_CurPlayListName, m_CurPlayListType, m_KeepTreeState, m_DiscPreviewDialogIsShowing, m_isReadFromProject, m_isToTopMenu);
					if (m_ExportFormat == DISC_FORMAT.FORMAT_BDJ)
					{
						if (m_BDJDiscPreviewUI != null)
						{
							m_DiscPreviewEvent.WaitOne();
							m_BDJDiscPreviewUI.Update(updateInfo);
							m_CurPlayListName = string.Empty;
							m_CurPlayListType = FileType.cannotSupport;
							m_DiscPreviewDialogIsShowing = false;
						}
					}
					else if (m_DiscPreviewUI != null)
					{
						m_DiscPreviewEvent.WaitOne();
						m_DiscPreviewUI.Update(updateInfo);
						m_CurPlayListName = string.Empty;
						m_CurPlayListType = FileType.cannotSupport;
						m_DiscPreviewDialogIsShowing = false;
					}
				}
				m_StateManager.SetPreviewChange(false);
			}
			else
			{
				CloseDiscPreviewDialog();
			}
		}

		private void SetDiscTitleFocus()
		{
			try
			{
				txtDiscTitle.Focus();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Calls from a non-UI thread are re-posted at Send priority, and exceptions are swallowed.
		/// Item types not listed in the switch are ignored.
		/// </summary>
		public void SetMenuItemEnable(TemujinMenuItemType targetMenuItem, bool enable)
		{
			try
			{
				if (Dispatcher.CheckAccess())
				{
					switch (targetMenuItem)
					{
					case TemujinMenuItemType.Undo:
						// Undo goes through the IsUndoEnable property, unlike the other items,
						// which set a menu control directly.
						IsUndoEnable = enable;
						break;
					case TemujinMenuItemType.Redo:
						miRedo.IsEnabled = enable;
						break;
					case TemujinMenuItemType.Cut:
						miCut.IsEnabled = enable;
						break;
					case TemujinMenuItemType.Copy:
						miCopy.IsEnabled = enable;
						break;
					case TemujinMenuItemType.Paste:
						miPaste.IsEnabled = enable;
						break;
					case TemujinMenuItemType.SelectAll:
						miSelectAll.IsEnabled = enable;
						break;
					case TemujinMenuItemType.DiscPreview:
						miDiscPreview.IsEnabled = enable;
						break;
					case TemujinMenuItemType.ContentEdit:
						miContentEdit.IsEnabled = enable;
						break;
					case TemujinMenuItemType.ThumbnailDisplay:
						miThumbnailShow.IsEnabled = enable;
						break;
					case TemujinMenuItemType.PlayByExplorer:
						miPlayTray.IsEnabled = enable;
						break;
					case TemujinMenuItemType.RollToLeft:
						miRollToLeft.IsEnabled = enable;
						break;
					case TemujinMenuItemType.RollToRight:
						miRollToRight.IsEnabled = enable;
						break;
					case TemujinMenuItemType.DeleteContent:
						miDeleteContent.IsEnabled = enable;
						break;
					case TemujinMenuItemType.MenuPlay:
						miMenuPlay.IsEnabled = enable;
						break;
					case TemujinMenuItemType.PlaylistPlay:
						miPlaylistPlay.IsEnabled = enable;
						break;
					case TemujinMenuItemType.OrderByParent:
						miOrderParent.IsEnabled = enable;
						break;
					case TemujinMenuItemType.OrderByRecordDate:
						miOrderByRecordDate.IsEnabled = enable;
						break;
					case TemujinMenuItemType.OrderByChangeDate:
						miOrderByChangeDate.IsEnabled = enable;
						break;
					case TemujinMenuItemType.ChangeRecordDate:
						miChangeRecordDate.IsEnabled = enable;
						break;
					case TemujinMenuItemType.CreatePlaylist:
						miCreatePlaylist.IsEnabled = enable;
						break;
					case TemujinMenuItemType.AutoCreatePlaylist:
						// For BDJ, only the general auto-create item follows enable and the video
						// and still variants are forced off. For other formats it is the reverse.
						// For example, with a DVD format and enable true, this item ends up
						// disabled.
						if (m_ExportFormat == DISC_FORMAT.FORMAT_BDJ)
						{
							miAutoCreatePlaylist.IsEnabled = enable;
						}
						else
						{
							miAutoCreatePlaylist.IsEnabled = false;
						}
						break;
					case TemujinMenuItemType.AutoCreateVideoPlaylist:
						if (m_ExportFormat == DISC_FORMAT.FORMAT_BDJ)
						{
							miAutoCreateVideoPlaylist.IsEnabled = false;
						}
						else
						{
							miAutoCreateVideoPlaylist.IsEnabled = enable;
						}
						break;
					case TemujinMenuItemType.AutoCreateStillPlaylist:
						if (m_ExportFormat == DISC_FORMAT.FORMAT_BDJ)
						{
							miAutoCreateStillPlaylist.IsEnabled = false;
						}
						else
						{
							miAutoCreateStillPlaylist.IsEnabled = enable;
						}
						break;
					case TemujinMenuItemType.CreateMoviePlaylist:
						miCreateMoviePlaylist.IsEnabled = enable;
						break;
					case TemujinMenuItemType.CreateStillPlaylist:
						miCreateStillPlaylist.IsEnabled = enable;
						break;
					case TemujinMenuItemType.RenamePlaylist:
						miRenamePlaylist.IsEnabled = enable;
						break;
					case TemujinMenuItemType.DeletePlaylist:
						miDeletePlaylist.IsEnabled = enable;
						break;
					case TemujinMenuItemType.DetailDisplay:
						miDetailShow.IsEnabled = enable;
						break;
					case TemujinMenuItemType.OnlineAlbum:
						miOnlineAlbum.IsEnabled = enable;
						// The online album state is applied to both the menu item and its toolbar
						// button.
						btnmiOnlineAlbum.IsEnabled = enable;
						break;
					case TemujinMenuItemType.LoadAlbum:
						miReLoadAlbum.IsEnabled = enable;
						break;
					case TemujinMenuItemType.EditVideo:
						miEditVideo.IsEnabled = enable;
						break;
					}
				}
				else
				{
					Dispatcher.BeginInvoke(DispatcherPriority.Send, new TemujinBaseUI.SetMenuItemEnableDel(SetMenuItemEnable), targetMenuItem, new object[]
					{
						enable
					});
				}
			}
			catch
			{
			}
		}

		private void SetExportEnableState()
		{
			try
			{
				// The export menu item and the export button always change together.
				if (m_DataIsExist)
				{
					miExport.IsEnabled = true;
					btnStartExport.IsEnabled = true;
				}
				else
				{
					miExport.IsEnabled = false;
					btnStartExport.IsEnabled = false;
				}
			}
			catch
			{
			}
		}

		private void SetDiscTitleChange()
		{
			try
			{
				// Works only when the title was marked as changed. The flag is cleared afterwards
				// so that a second call does not send the title again.
				if (m_DiscTitleChanged)
				{
					CheckTitleIsEmpty();
					CheckAndUpdateDiscTitle();
					m_DiscTitleChanged = false;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sends m_OldDiscTitle, not the current text box text, and skips it when it equals the
		/// empty default. The original title is recorded only while the text box is enabled.
		/// </summary>
		private void CheckAndUpdateDiscTitle()
		{
			if (m_DiscEditorManager != null)
			{
				if (m_OldDiscTitle != m_defaultTitle)
				{
					m_DiscEditorManager.SetDiscTitle(m_OldDiscTitle);
				}
				if (txtDiscTitle.IsEnabled)
				{
					m_originalDiscTitle = m_OldDiscTitle;
				}
			}
		}

		/// <summary>
		/// Assigns an empty string when Text is null or empty; any other text is left unchanged.
		/// </summary>
		private void CheckTitleIsEmpty()
		{
			if (string.IsNullOrEmpty(txtDiscTitle.Text))
			{
				txtDiscTitle.Text = "";
			}
		}

		private void OnClickbtnAddFile(object sender, RoutedEventArgs e)
		{
			try
			{
				// The open state is tracked in m_btnmiAddFileIsOpen rather than read back from
				// IsSubmenuOpen, and each click flips both the submenu and the flag.
				if (m_btnmiAddFileIsOpen)
				{
					btnmiAddFile.IsSubmenuOpen = false;
					m_btnmiAddFileIsOpen = false;
				}
				else
				{
					btnmiAddFile.IsSubmenuOpen = true;
					m_btnmiAddFileIsOpen = true;
				}
			}
			catch
			{
			}
		}

		private void OnbtnmiAddFileClosed(object sender, RoutedEventArgs e)
		{
			// When the submenu closes while the pointer is on the button, the flag stays true. The
			// click that caused the close then toggles the submenu to closed instead of reopening
			// it.
			if (!m_MouseIsOnMenuButton)
			{
				m_btnmiAddFileIsOpen = false;
			}
		}

		private void OnMouseEnterbtnAddFile(object sender, RoutedEventArgs e)
		{
			m_MouseIsOnMenuButton = true;
		}

		private void OnMouseLeavebtnAddFile(object sender, RoutedEventArgs e)
		{
			m_MouseIsOnMenuButton = false;
		}

		private void OnClickPlaylistPlay(object sender, RoutedEventArgs e)
		{
			try
			{
				// Works only in editor window mode and passes null sender and arguments to the
				// handler of the content edit UI for the current format.
				if (m_IsEditorWin)
				{
					if (m_ExportFormat == DISC_FORMAT.FORMAT_BDJ)
					{
						if (m_BDJContentEditUI != null)
						{
							m_BDJContentEditUI.OnPlayListPlay(null, null);
						}
					}
					else if (m_ContentEditUI != null)
					{
						m_ContentEditUI.OnPlayListPlay(null, null);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Passing true clusters video and false clusters stills, as the handler below shows. Only
		/// the non-BDJ content edit UI is used, matching SetMenuItemEnable, which keeps these items
		/// off for BDJ.
		/// </summary>
		private void OnClickAutoCreateVideoPlaylist(object sender, EventArgs e)
		{
			if (m_IsEditorWin && m_ContentEditUI != null)
			{
				m_ContentEditUI.EventClustering(true);
			}
		}

		private void OnClickAutoCreateStillPlaylist(object sender, EventArgs e)
		{
			if (m_IsEditorWin && m_ContentEditUI != null)
			{
				m_ContentEditUI.EventClustering(false);
			}
		}

		private void OnClickCreateMoviePlaylist(object sender, RoutedEventArgs e)
		{
			try
			{
					// Like the other create handlers, this works only in editor window mode and
					// swallows any exception.
					if (m_IsEditorWin && m_ContentEditUI != null)
					{
						m_ContentEditUI.OnVideoPlayListAdd(null, null);
					}
			}
			catch
			{
			}
		}

		private void OnClickCreateStillPlaylist(object sender, RoutedEventArgs e)
		{
			try
			{
				if (m_IsEditorWin && m_ContentEditUI != null)
				{
					m_ContentEditUI.OnPicturePlayListAdd(null, null);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Chooses the BDJ or the standard content edit UI by export format, in the same way as
		/// OnClickPlaylistPlay.
		/// </summary>
		public void HiddenPlayListBox()
		{
			try
			{
				if (m_IsEditorWin)
				{
					if (m_ExportFormat == DISC_FORMAT.FORMAT_BDJ)
					{
						if (m_BDJContentEditUI != null)
						{
							m_BDJContentEditUI.HiddenPlayListBox();
						}
					}
					else if (m_ContentEditUI != null)
					{
						m_ContentEditUI.HiddenPlayListBox();
					}
				}
			}
			catch
			{
			}
		}
	}
}
