using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO;

// using for dictionary key

using PbCore;
using Briradex.PoolBar.State;

// using for multiple language 

using Poolbar.DataSource.TemplateData;
// For set to project
using Poolbar.DataSource.ProjectData;
using Poolbar.DataSource.MusicData;

namespace Briradex.PoolBar.Area.TemplateView
{
    /// <summary>
    /// TemplateListArea.xaml 的交互逻辑
    /// </summary>
    public partial class TemplateListArea : UserControl
    {
        #region Constants

        /// <summary>
        /// the first template and the first category
        /// </summary>
        private const int FIRST_TEMPLATE = 0;
        private const int FIRST_CATEGORY = 0;

        /// <summary>
        /// the default index of object and description
        /// </summary>
        private const int OBJECT_NONE = 0;
        private const int DESCREPTION_HEIGHT = 40;

        /// <summary>
        /// the non-select value of ListView
        /// </summary>
        private const int SELECT_NONE = -1;

        /// <summary>
        /// Timer value for change image to movie
        /// </summary>
        private const int STOP_TIMER_VALUE = 500;
        private const int START_TIMER_VALUE = 1000;

        /// <summary>
        /// the border's name of ListView's items 
        /// </summary>
        private const string IMAGE_BORDER = "ImageBorder";
        private const string MOVIE_BORDER = "MovieBorder";
        private const string TEXT_BORDER = "DescriptionText";

        /// <summary>
        /// Min value of Volume
        /// </summary>
        private const int MIN_VOLUME_VALUE = 0;
        private const int MAX_VOLUME_VALUE = 1;

        /// <summary>
        /// The Disc guid
        /// </summary>
        private const string DISC_GUID = "3D5413E3-EFC4-4c1c-84C4-B1A2B993342E";

        /// <summary>
        /// the value of need to disable Disc Tempaltes
        /// </summary>
        private const int DISC_DISPLAY = 0;

        #endregion

        #region PropertyChanged

        /// <summary>
        /// Property changed
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = null;

        /// <summary>
        /// The Event Of TemplateList double click
        /// </summary>
        public event EventHandler TemplateListDoubleClick = null;

        /// <summary>
        /// The event of TemplateList selection changed
        /// </summary>
        public event EventHandler TemplateListSingleClick = null;

        #endregion

        #region ListView Resource Initialization

        /// <summary>
        /// reource of ListView's template
        /// </summary>
        static public DataTemplate TempalteItem;

        /// <summary>
        /// resource 
        /// </summary>
        static public Style TemplateStyle;

        #endregion

        #region private member variable

        /// <summary>
        /// the index of current template of ListView
        /// </summary>
        private int m_TemplateSelectedIndex = SELECT_NONE;

        /// <summary>
        /// the index of Preview template of ListView
        /// </summary>
        private int m_TemplatePreviewIndex = 0;

        /// <summary>
        /// the index of current category of ComboBox
        /// </summary>
        private int m_CategorySelectedIndex = FIRST_CATEGORY;

        /// <summary>
        ///  Using when category changed to save tha TemplateIndex 
        ///  for find the same template
        /// </summary>
        private int m_CurrentCategorySelectedIndex;
        private int m_CurrentTemplateSelectedIndex;

        /// <summary>
        ///  record the layout loaded
        /// </summary>
        private int m_LayoutLoadedIndex = 0;

        /// <summary>
        /// collection of TemplateAdvance
        /// </summary>
        private TemplateAdvanceCollection m_TemplateCollection;
        
        /// <summary>
        /// Store the data item of the TemplateCollection
        /// </summary>
        private TemplateListList m_TemplateListList;

        /// <summary>
        /// temporary templateListList
        /// </summary>
        private TemplateListList m_TemplateListListTemp = new TemplateListList();

        /// <summary>
        /// Store the collection of image border
        /// </summary>
        private BorderCollection m_ImageObjectCollection = new BorderCollection();

        /// <summary>
        /// Store the collection of movie border
        /// </summary>
        private BorderCollection m_MovieObjectCollection = new BorderCollection();

        /// <summary>
        /// Store the collection of description text
        /// </summary>
        private BorderCollection m_TextObjectCollection = new BorderCollection();

        /// <summary>
        /// the index of current template of player (prepare to play)
        /// </summary>
        private int m_playingTemplateIndex = SELECT_NONE;

        /// <summary>
        /// whether be muted
        /// </summary>
        private bool m_IsMuted = false;

        /// <summary>
        /// the volume's value
        /// </summary>
        private double m_VolumnValue;

        /// <summary>
        /// The categoryID and the TemplateID have selected before
        /// </summary>
        private string m_TemplateIDTemp = string.Empty;
        private string m_CategoryIDTemp = string.Empty;

        /// <summary>
        /// the bool value for templateArea is loaded Compeleted
        /// </summary>
        private bool m_IsTemplateAreaLoaded = false;

        /// <summary>
        /// the bool value for templateArea is loaded Compeleted
        /// </summary>
        private bool m_IsLayoutLoaded = false;

        /// <summary>
        /// The bool value for changing the category
        /// </summary>
        private bool m_IsCategoryChanging = false;

        /// <summary>
        /// The bool value for the previousIndex doesn't existed
        /// </summary>
        private bool m_IsPreviousIndexWrong = false;

        /// <summary>
        /// The bool value for the template collection got
        /// </summary>
        private bool m_IsTemplateCollectionGotten = false;

        #endregion

        #region contructor
        public TemplateListArea()
        {
            InitTemplateIndex();
            PrepareTemplateAdvanceCollection();

            // The list is built before InitializeComponent so the ListView binding finds items
            // from the start.
            m_TemplateListList = GetTemplateCollectionByID();
            
            InitializeComponent();
            
            // Initialization of the Resources
            TempalteItem = this.Resources["templateItem"] as DataTemplate;
            // These statics share the latest instance's resources among all instances of this
            // control.
            TemplateStyle = this.Resources["TemplateStyle"] as Style;

            // setting the highlight settings
            listview.SelectedIndex = 0;
        }

        #endregion

        #region Properties
        /// <summary>
        /// TemplateDataCollection
        /// The property of get and set the TemplateDataCollection
        /// </summary>
        public TemplateListList TemplateDataCollection
        {
            get 
            {
                return m_TemplateListList;
            }
            set
            {
                if (value != m_TemplateListList)
                {
                    m_TemplateListList = value;
                    OnPropertyChanged("TemplateDataCollection");
                }
            }
        }

        /// <summary>
        /// TemplatePreviewListIndex
        /// The property of get and set the TemplatePreviewListIndex
        /// </summary>
        public int TemplatePreviewListIndex
        {
            get 
            {
                return m_TemplatePreviewIndex;
            }
            set 
            {
                m_TemplatePreviewIndex = value;
            }
        }

        /// <summary>
        /// IsTemplateAreaLoaded
        /// The property of get determines the TemplateArea is loaded
        /// </summary>
        public bool IsTemplateAreaLoaded
        {
            get
            {
                return m_IsTemplateAreaLoaded;
            }
        }

        #endregion

        #region TempaleletListView Selection Changed

        /// <summary>
        /// Selection Changed Event 
        /// </summary>
        private void OnLsvTemplateAdvanceSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The three branches track the list position to preview. When the selection is cleared
            // (-1), m_IsPreviousIndexWrong is set and the playback switch below is skipped. This
            // avoids indexing the list with -1.
            if ((SELECT_NONE != listview.SelectedIndex) && (m_playingTemplateIndex != listview.SelectedIndex))
            {
                m_IsPreviousIndexWrong = false;
                m_playingTemplateIndex = listview.SelectedIndex;
            }
            else if(SELECT_NONE == listview.SelectedIndex)
            {
                m_IsPreviousIndexWrong = true;
            }
            else
            {
                m_playingTemplateIndex = listview.SelectedIndex;
            }
            
            // when the TemplateArea has loaded completed
            // Start to stop and play
            if(m_IsTemplateAreaLoaded && !m_IsPreviousIndexWrong)
            {
                // The old player is stopped and its handlers are removed before the new one
                // subscribes. Otherwise both players would react to MediaOpened and MediaEnded.
                StopMovie(SELECT_NONE != m_TemplateSelectedIndex ? m_TemplatePreviewIndex : SELECT_NONE);
                StartNextMoviePlay();
            }

            // Update the Template
            if ( null != TemplateListSingleClick && 
                (Briradex.PoolBar.State.AppState.asUpdateTemplate == Briradex.PoolBar.State.StateManager.CurrentState))
            {
                TemplateListSingleClick(this, null);
            }
        }

        /// <summary>
        /// Stop The movie
        /// </summary>
        /// <param name="templateIndex"> templateIndex</param>
        private void StopMovie(int templateIndex)
        {
            // The guard covers -1 and an empty list. templateIndex is used as a list position, so
            // it must be below Count.
            if (SELECT_NONE != templateIndex && m_TemplateListList.Count != 0)
            { 
                m_TemplateListList[templateIndex].TemplatePlayer.Stop();
                m_TemplateListList[templateIndex].TemplatePlayer.Close();

                // release the event
                m_TemplateListList[templateIndex].TemplatePlayer.MediaOpened -= new EventHandler(_player_MediaOpened);
                m_TemplateListList[templateIndex].TemplatePlayer.MediaEnded -= new EventHandler(_player_MediaEnded);
            }
        }

        /// <summary>
        /// Start a next movie playing
        /// </summary>
        public void StartNextMoviePlay()
        {   
            if (m_TemplateListList.Count != 0)    
            {  
                // avoid the problem that change template when movie is preparing
                if (m_ImageObjectCollection.Count != 0 && m_MovieObjectCollection.Count != 0)
                {
                    if (SELECT_NONE != m_TemplateSelectedIndex)
                    {
                        // The previous preview is faded back to its picture. It uses
                        // m_TemplatePreviewIndex, which still holds the old list position because
                        // it is overwritten only on the next lines.
                        ImageAppear(m_TemplatePreviewIndex);
                    }

                    m_TemplatePreviewIndex = m_playingTemplateIndex;
                    m_TemplateSelectedIndex = m_playingTemplateIndex;

                    // when layout is not loaded or category is not changing, pass the MovieApper
                    if (!m_IsLayoutLoaded && !m_IsCategoryChanging)
                    {
                        MovieAppear(m_playingTemplateIndex);
                    }
                }

                // Subscribing before Open matters: MediaOpened drives Play and, on first load or a
                // category change, the fade to the movie. Without the handler the preview never
                // starts.
                m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.MediaOpened += new EventHandler(_player_MediaOpened);
                m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.MediaEnded += new EventHandler(_player_MediaEnded);

                // From here m_TemplateSelectedIndex holds the template's TemplateIndex, not the
                // list position. SetSelectedTemplate and CheckTemplateFile match on it against
                // TemplateAdvance.TemplateIndex.
                m_TemplateSelectedIndex = m_TemplateListList[m_playingTemplateIndex].TemplateIndex;
                
                // A missing movie file leaves the player unopened, so MediaOpened never fires and
                // the picture stays shown.
                if (File.Exists(m_TemplateListList[m_playingTemplateIndex].MovieFile))
                {
                    m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.Open(m_TemplateListList[m_playingTemplateIndex].UriMovieFile);
                }
            } 
            else
            {
                PbMessageBox.ShowUnKnownErrorInfo((IMessageBoxParent)Window.GetWindow(this));
            }
        }

        /// <summary>
        /// _player_MediaOpened
        /// </summary>
        private void _player_MediaOpened(object sender, EventArgs e)
        {
            // The player starts only once the borders are gathered, so playback never runs before
            // the item visuals exist.
            if (m_ImageObjectCollection.Count != 0 && m_MovieObjectCollection.Count != 0)
            {
                m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.Volume = m_VolumnValue;
                m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.IsMuted = m_IsMuted;
                m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.Play();

                // This is the deferred fade-in for first load or a category change. Both flags are
                // cleared here, so later selections take the immediate fade path in
                // StartNextMoviePlay.
                if (m_IsLayoutLoaded || m_IsCategoryChanging)
                {
                    MovieAppear(m_playingTemplateIndex);
                    m_IsLayoutLoaded = false;
                    m_IsCategoryChanging = false;
                }
            }
        }

        /// <summary>
        /// _player_MediaEnded
        /// </summary>
        private void _player_MediaEnded(object sender, EventArgs e)
        {
            // The preview loops: at its end the player is rewound by Stop and started again.
            // Volume and mute are applied again to match the current panel settings.
            m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.Stop();
            m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.Volume = m_VolumnValue;
            m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.IsMuted = m_IsMuted;
            m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.Play();
        }

        /// <summary>
        /// ImageAppear
        /// change image border to appear and movie border to disappear 
        /// </summary>
        private void ImageAppear(int templateIndex)
        {
            if (SELECT_NONE != templateIndex)
            {

                Border imageBorder = m_ImageObjectCollection[templateIndex] as Border;
                // The picture fades in over 500 ms and the movie fades out over the same 500 ms.
                // SnapshotAndReplace starts from the current opacity, so a fade cut off midway
                // does not jump.
                DoubleAnimation imageAnimationIn = new DoubleAnimation(1, TimeSpan.FromMilliseconds(STOP_TIMER_VALUE));

                if (null != imageBorder)
                {
                    imageBorder.BeginAnimation(Border.OpacityProperty, imageAnimationIn, HandoffBehavior.SnapshotAndReplace);
                }

                Border movieBorder = m_MovieObjectCollection[templateIndex] as Border;
                DoubleAnimation movieAnimationIn = new DoubleAnimation(OBJECT_NONE, TimeSpan.FromMilliseconds(STOP_TIMER_VALUE));

                if (null != movieBorder)
                {
                    movieBorder.BeginAnimation(Border.OpacityProperty, movieAnimationIn, HandoffBehavior.SnapshotAndReplace);
                }
            }
        }

        /// <summary>
        /// MovieAppear
        /// change movie border to appear and image border to disappear
        /// </summary>
        private void MovieAppear(int templateIndex)
        {
            if (SELECT_NONE != templateIndex)
            {

                Border movieBorder = m_MovieObjectCollection[templateIndex] as Border;
                // The movie fades in over 1000 ms, twice as long as the fade back to the picture.
                DoubleAnimation movieAnimationOut = new DoubleAnimation(1, TimeSpan.FromMilliseconds(START_TIMER_VALUE));
                
                if (null != movieBorder)
                {
                    movieBorder.BeginAnimation(Border.OpacityProperty, movieAnimationOut, HandoffBehavior.SnapshotAndReplace);
                }

                Border imageBorder = m_ImageObjectCollection[templateIndex] as Border;
                DoubleAnimation imageAnimationOut = new DoubleAnimation(OBJECT_NONE, TimeSpan.FromMilliseconds(START_TIMER_VALUE));
                
                if (null != imageBorder)
                {
                    imageBorder.BeginAnimation(Border.OpacityProperty, imageAnimationOut, HandoffBehavior.SnapshotAndReplace);
                }
            }
        }

        #endregion

        #region TemplateArea refresh

        /// <summary>
        /// TemplateCategoryChanged
        /// When the templateArea's category changed 
        /// Refresh and clear the resources
        /// </summary>
        /// <param name="selectedCategoryIndex">selectedCategoryIndex</param>
        public void TemplateCategoryChanged(int selectedCategoryIndex)
        {
            // Before the area has loaded, a category change is ignored. The list built in the
            // constructor stays in use, and the empty check below is skipped because
            // m_IsTemplateCollectionGotten is still false.
            if (m_IsTemplateAreaLoaded)
            {
                // clear the old template's resource
                if(m_TemplateListList.Count!=0)
                {
                    // Every player is stopped, closed, unhooked and released before the list is
                    // rebuilt. GetTemplateCollectionByCategory clears and refills this same list
                    // object.
                    foreach (TemplateListItem item in m_TemplateListList)
                    {
                        item.TemplatePlayer.Stop();
                        item.TemplatePlayer.Close();

                        // release the event
                        item.TemplatePlayer.MediaOpened -= new EventHandler(_player_MediaOpened);
                        item.TemplatePlayer.MediaEnded -= new EventHandler(_player_MediaEnded);

                        item.TemplateItemRelease();
                    }
                }

            
                // Setting this flag makes the next StartNextMoviePlay defer the movie fade to
                // MediaOpened.
                m_IsCategoryChanging = true;

                // With both indexes reset to -1, the next selection change counts as new and
                // ImageAppear is skipped for the stale index.
                m_TemplateSelectedIndex = SELECT_NONE;

                m_playingTemplateIndex = SELECT_NONE;
                
                m_IsTemplateCollectionGotten = false;

                m_CategorySelectedIndex = selectedCategoryIndex;

                // TemplateDataCollection returns the same m_TemplateListListTemp instance it
                // already holds. Its setter sees no change and raises no PropertyChanged.
                TemplateDataCollection = GetTemplateCollectionByCategory(m_CategorySelectedIndex);

                m_IsTemplateCollectionGotten = true;

                // Every item in the new category list has all three files, so the first position
                // is selected.
                listview.SelectedIndex = FIRST_TEMPLATE;
            }

            // An error is shown if the category gave no template with all three files present.
            if (m_IsTemplateCollectionGotten && (m_TemplateListList.Count == 0))
            {
                PbMessageBox.ShowUnKnownErrorInfo((IMessageBoxParent)Window.GetWindow(this));
            }
        }

        /// <summary>
        /// GetInitIndex
        /// </summary>
        /// <returns>int</returns>
        private int GetInitIndex(int firstIndex)
        {
            int index = FIRST_TEMPLATE;

            // The scan starts at firstIndex and returns the first template whose audio, movie and
            // picture files all exist. If none qualifies, the result is FIRST_TEMPLATE (0).
            for (int i = firstIndex; i < m_TemplateCollection.Count; i++)
            {
                if (CheckTemplateFileSafe(m_TemplateCollection[i]))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// CheckTemplateFileSafe
        /// </summary>
        private bool CheckTemplateFileSafe(TemplateAdvance templateAdvance)
        {
            bool fileExist = false;
            if (File.Exists(templateAdvance.AudioFile) &&
                File.Exists(templateAdvance.MovieFile) &&
                File.Exists(templateAdvance.PictureFile))
            {
                fileExist = true;
            }
            return fileExist;
        }

        #endregion

        #region Template collection initialization

        /// <summary>
        /// Get the template id and category id which have been selected before
        /// </summary>
        private void InitTemplateIndex()
        {
            // The stored template from PbTemplateMgr is used unless the app is in the
            // select-template state. The exception is arriving there from the select-BGM state.
            // Otherwise the IDs kept in PBEnvironment are preferred, falling back to the current
            // template when either ID is empty.
            if (Briradex.PoolBar.State.AppState.asSelectTemplate != Briradex.PoolBar.State.StateManager.CurrentState ||
                (Briradex.PoolBar.State.AppState.asSelectTemplate == Briradex.PoolBar.State.StateManager.CurrentState &&
                 Briradex.PoolBar.State.AppState.asSelectBGM == Briradex.PoolBar.State.StateManager.PreviousState))
            {
                Template currentTemplate = PbTemplateMgr.GetCurrentTemplate();
                if (null != currentTemplate)
                {
                    m_TemplateIDTemp = currentTemplate.Id;
                    m_CategoryIDTemp = currentTemplate.CategoryId;
                }
            }
            else
            {
                string templateID = PBEnvironment.TemplateID;
                string categoryID = PBEnvironment.CategoryID;

                if (!string.IsNullOrEmpty(templateID) && !string.IsNullOrEmpty(categoryID))
                {
                    m_TemplateIDTemp = templateID;
                    m_CategoryIDTemp = categoryID;
                }
                else
                {
                    Template currentTemplate = PbTemplateMgr.GetCurrentTemplate();
                    if (null != currentTemplate)
                    {
                        m_TemplateIDTemp = currentTemplate.Id;
                        m_CategoryIDTemp = currentTemplate.CategoryId;
                    }
                }
            }
        }

        /// <summary>
        /// Prepare the collection of TemplateAdvance
        /// </summary>
        private void PrepareTemplateAdvanceCollection()
        {
            PbTemplateMgr.SetDataViewMode(DataViewMode.Category);
            m_TemplateCollection = PbTemplateMgr.GetDataViewCollection();
        }

        /// <summary>
        /// Get the templates of the category selected before
        /// </summary>
        /// <returns>the list of template items</returns>
        private TemplateListList GetTemplateCollectionByID()
        {
            TemplateListItem templateListItem = null;
            string templateIdTemp = string.Empty;
            // This can redirect to the first usable template of another category. That happens
            // when the saved category is the disc category while disc templates are disabled, or
            // when the saved category has no usable template.
            string categoryIdTemp = GetInitCategoryId(m_CategoryIDTemp, out templateIdTemp);

            // The template ID is replaced only when the category changed, so a valid saved
            // template in a still-usable category stays selected.
            if (!string.IsNullOrEmpty(templateIdTemp) && categoryIdTemp != m_CategoryIDTemp)
            {
                m_TemplateIDTemp = templateIdTemp;
            }

            if (!string.IsNullOrEmpty(categoryIdTemp) && categoryIdTemp != m_CategoryIDTemp)
            {
                m_CategoryIDTemp = categoryIdTemp;
            }

            foreach (TemplateAdvance templateAdvance in m_TemplateCollection)
            {
                if (CheckTemplateFileSafe(templateAdvance) && templateAdvance.CategoryId == m_CategoryIDTemp)
                {
                    // the disc templates are only listed when they are not disabled
                    if (DISC_DISPLAY == PBEnvironment.DisableDiscTemplate || DISC_GUID != templateAdvance.CategoryId)
                    {
                        templateListItem = new TemplateListItem(templateAdvance.Name,
                                                                templateAdvance.Description,
                                                                templateAdvance.MovieFile,
                                                                templateAdvance.PictureFile,
                                                                templateAdvance.TemplateIndex);
                        m_TemplateListListTemp.Add(templateListItem);
                    }

                    // A matching template sets both the category index and the preview index the
                    // list opens on. Without a match the category index stays at FIRST_CATEGORY
                    // and the preview stays at 0.
                    if (templateAdvance.Id == m_TemplateIDTemp)
                    {
                        m_CurrentCategorySelectedIndex = templateAdvance.CategoryIndex;
                        m_CategorySelectedIndex = m_CurrentCategorySelectedIndex;
                        m_CurrentTemplateSelectedIndex = templateAdvance.TemplateIndex;
                        m_TemplatePreviewIndex = m_TemplateListListTemp.Count - 1;
                    }
                }
            }

            return m_TemplateListListTemp;
        }

        /// <summary>
        /// Get the category id to show at first
        /// </summary>
        /// <param name="categoryIdTemp">the category id selected before</param>
        /// <param name="templateIdTemp">the template id to show at first</param>
        /// <returns>the category id</returns>
        private string GetInitCategoryId(string categoryIdTemp, out string templateIdTemp)
        {
            string templateId = string.Empty;
            string categoryId = string.Empty;

            // When DisableDiscTemplate is nonzero and the saved category is the disc category, the
            // first usable template outside the disc category decides the category.
            if (DISC_DISPLAY != PBEnvironment.DisableDiscTemplate && DISC_GUID == categoryIdTemp)
            {
                foreach (TemplateAdvance templateAdvance in m_TemplateCollection)
                {
                    if (DISC_GUID != templateAdvance.CategoryId && CheckTemplateFileSafe(templateAdvance))
                    {
                        templateId = templateAdvance.Id;
                        categoryId = templateAdvance.CategoryId;
                        break;
                    }
                }
            }
            else if (CheckCategoryHaveItem(categoryIdTemp, m_TemplateCollection))
            {
                // Only the template ID is wanted here; the returned category is discarded so the
                // saved category stays.
                GetInitIdForCategory(FIRST_TEMPLATE, m_TemplateCollection, out templateId);
                categoryId = categoryIdTemp;
            }
            else
            {
                categoryId = GetInitIdForCategory(FIRST_TEMPLATE, m_TemplateCollection, out templateId);
            }

            templateIdTemp = templateId;
            return categoryId;
        }

        /// <summary>
        /// Get the ids of the first template whose files exist
        /// </summary>
        /// <param name="firstIndex">the index to start from</param>
        /// <param name="templateAdvanceCollection">the templates</param>
        /// <param name="templateIdTemp">the template id found</param>
        /// <returns>the category id found</returns>
        private string GetInitIdForCategory(int firstIndex, TemplateAdvanceCollection templateAdvanceCollection, out string templateIdTemp)
        {
            string templateId = string.Empty;
            string categoryId = string.Empty;

            // Empty strings are returned when no template has all its files. In that case
            // GetTemplateCollectionByID lists nothing.
            for (int i = firstIndex; i < templateAdvanceCollection.Count; i++)
            {
                if (CheckTemplateFileSafe(templateAdvanceCollection[i]))
                {
                    templateId = templateAdvanceCollection[i].Id;
                    categoryId = templateAdvanceCollection[i].CategoryId;
                    break;
                }
            }

            templateIdTemp = templateId;
            return categoryId;
        }

        /// <summary>
        /// Check whether the category has a template whose files exist
        /// </summary>
        /// <param name="categoryId">the category id</param>
        /// <param name="templateAdvanceCollection">the templates</param>
        private bool CheckCategoryHaveItem(string categoryId, TemplateAdvanceCollection templateAdvanceCollection)
        {
            bool isHaveItem = false;

            foreach (TemplateAdvance templateAdvance in templateAdvanceCollection)
            {
                if (templateAdvance.CategoryId == categoryId && CheckTemplateFileSafe(templateAdvance))
                {
                    isHaveItem = true;
                    break;
                }
            }

            return isHaveItem;
        }

        /// <summary>
        /// Get the templates of the category
        /// </summary>
        /// <param name="iCategoryIndex">the category index</param>
        /// <returns>the list of template items</returns>
        private TemplateListList GetTemplateCollectionByCategory(int iCategoryIndex)
        {
            // The same list instance is cleared and refilled. Anything that holds
            // TemplateDataCollection sees the new category's items.
            if (null != m_TemplateListListTemp)
            {
                m_TemplateListListTemp.Clear();
            }

            TemplateListItem templateListItem = null;

            foreach (TemplateAdvance templateAdvance in m_TemplateCollection)
            {
                if (CheckTemplateFileSafe(templateAdvance) && templateAdvance.CategoryIndex == iCategoryIndex)
                {
                    templateListItem = new TemplateListItem(templateAdvance.Name,
                                                            templateAdvance.Description,
                                                            templateAdvance.MovieFile,
                                                            templateAdvance.PictureFile,
                                                            templateAdvance.TemplateIndex);
                    m_TemplateListListTemp.Add(templateListItem);
                }
            }

            return m_TemplateListListTemp;
        }

        #endregion

        #region Check Function

        /// <summary>
        /// CheckTemplateChanged
        /// </summary>
        public bool CheckTemplateChanged()
        {
            bool isTemplateChanged = false;

            // m_CurrentCategorySelectedIndex and m_CurrentTemplateSelectedIndex hold the last
            // applied selection. They are updated only by the parameterless SetSelectedTemplate.
            if (m_CurrentCategorySelectedIndex != m_CategorySelectedIndex ||
                m_CurrentTemplateSelectedIndex != m_TemplateSelectedIndex )
            {
                isTemplateChanged = true;
            }

            return isTemplateChanged;
        }

        /// <summary>
        /// CheckTemplateListContainItem
        /// </summary>
        public bool CheckTemplateListContainItem()
        {
            bool isContainItem = false;

            if (m_TemplateListList.Count != 0)
            {
                isContainItem = true;
            }

            return isContainItem;
        }

        /// <summary>
        /// Check the file of the new Template
        /// </summary>
        public bool CheckTemplateFile()
        {
            bool isExist = false;
            foreach(TemplateAdvance item in m_TemplateCollection)
            {
                // Only the first template with matching indexes is checked; the loop stops there
                // whether or not its files exist.
                if (item.TemplateIndex == m_TemplateSelectedIndex && item.CategoryIndex == m_CategorySelectedIndex)
                {
                    if (File.Exists(item.AudioFile) &&
                        File.Exists(item.MovieFile)&&
                        File.Exists(item.PictureFile))
                    {
                        isExist = true;
                    }
                    break;
                }
            }
            return isExist;
        }

        #endregion

        #region Get SelectedTemplate Function （This will course changing of Timeline）

        /// <summary>
        /// boolean for whether change BGM
        /// </summary>
        /// <param name="isChangeBGM"></param>
        public void SetSelectedTemplate(bool isChangeBGM)
        {
            // The timeline is destroyed before the template is switched, so it can be rebuilt for
            // the new template.
            if(PbProjectMgr.IsTimelineMaked)
            {
                PbProjectMgr.DestroyTimeline();
            }

            PbTemplateMgr.SetCurrentTemplate(m_CategorySelectedIndex, m_TemplateSelectedIndex);

            foreach (TemplateAdvance templateAdvance in m_TemplateCollection)
            {
                if (templateAdvance.TemplateIndex == m_TemplateSelectedIndex &&
                    templateAdvance.CategoryIndex == m_CategorySelectedIndex)
                {
                    PbChannelMgr.ChangeCurrentChannelEx(templateAdvance);

                    // change background music of project to current template
                    if (isChangeBGM)
                    {
                        // The template's music replaces the project audio only when the project
                        // already uses template audio or has no audio file. Music the user chose
                        // is kept.
                        if (PbProjectMgr.CurrentProject.AudioType == UserAudioType.Template ||
                            string.IsNullOrEmpty(PbProjectMgr.CurrentProject.AudioFile))
                        {
                            PbProjectMgr.CurrentProject.AudioFile = templateAdvance.AudioFile;
                            PbProjectMgr.CurrentProject.AudioType = UserAudioType.Template;
                        }
                    }

                    // maintain the PBEnvironment
                    PBEnvironment.CategoryID = templateAdvance.CategoryId;
                    PBEnvironment.TemplateID = templateAdvance.Id;

                    break;
                }
            }

        }

        /// <summary>
        /// Set the selected template for main page
        /// When be called, the BGM will be changed
        /// </summary>
        public void SetSelectedTemplate()
        {
         
            // when next is clicked destroy the current timeline
            if (PbProjectMgr.IsTimelineMaked)
            {
                PbProjectMgr.DestroyTimeline();
            }

            // set ahead 
            PbTemplateMgr.SetCurrentTemplate(m_CategorySelectedIndex, m_TemplateSelectedIndex);

            // prepare the new current template
            m_CurrentCategorySelectedIndex = m_CategorySelectedIndex;
            m_CurrentTemplateSelectedIndex = m_TemplateSelectedIndex;
            
            foreach (TemplateAdvance templateAdvance in m_TemplateCollection)
            {
                if (templateAdvance.TemplateIndex == m_TemplateSelectedIndex &&
                    templateAdvance.CategoryIndex == m_CategorySelectedIndex)
                {
                    PbChannelMgr.ChangeCurrentChannelEx(templateAdvance);

                    // change background music of project to current template
                    PbProjectMgr.CurrentProject.AudioFile = templateAdvance.AudioFile;
                    PbProjectMgr.CurrentProject.AudioType = UserAudioType.Template;
                     
                    // maintain the PBEnvironment
                    PBEnvironment.CategoryID = templateAdvance.CategoryId;
                    PBEnvironment.TemplateID = templateAdvance.Id;

                    break;
                }
            }
        }

        #endregion

        #region StopTemplate & Preview Volume

        /// <summary>
        /// Stop template area's working
        /// </summary>
        public void StopTemplateAreaWorking()
        {
            StopMovie(m_playingTemplateIndex);
        }

        /// <summary>
        /// change mute , preview's voloume
        /// </summary>
        /// <param name="isMute">whether mute</param>
        /// <param name="isVelueChange">whether voloume value changed</param>
        /// <param name="NewValue">the new value of voloume</param>
        public void ChangePreviewVolume(bool isMute,bool isVelueChange,double NewValue)
        {
            if (isVelueChange)
            {
                // The volume is clamped to 0..1, so 1.5 becomes 1 and -0.2 becomes 0. The value is
                // stored even when no player is set, and MediaOpened applies it later.
                if (MIN_VOLUME_VALUE > NewValue)
                {
                    NewValue = MIN_VOLUME_VALUE;
                }
                else if (MAX_VOLUME_VALUE < NewValue)
                {
                    NewValue = MAX_VOLUME_VALUE;
                }

                if (m_TemplateListList.Count != 0 && SELECT_NONE != m_playingTemplateIndex)
                {
                    // The player is updated only when m_playingTemplateIndex is a valid position.
                    m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.Volume = NewValue;
                }
                m_VolumnValue = NewValue;
            }
            else
            {
                if (m_TemplateListList.Count != 0 && SELECT_NONE != m_playingTemplateIndex)
                {
                    m_TemplateListList[m_playingTemplateIndex].TemplatePlayer.IsMuted = isMute;
                }
                m_IsMuted = isMute;
            }
        }

        #endregion

        #region Loaded
        
        /// <summary>
        /// templateListArea Loaded
        /// </summary>
        private void templateListArea_Loaded(object sender, RoutedEventArgs e)
        {
            // The saved preview position is selected before loading ends. m_IsTemplateAreaLoaded
            // is still false, so the selection handler does not start playback; the explicit call
            // below does.
            listview.SelectedIndex = m_TemplatePreviewIndex;
            m_playingTemplateIndex = m_TemplatePreviewIndex;

            if (Briradex.PoolBar.State.AppState.asUpdateTemplate == Briradex.PoolBar.State.StateManager.CurrentState &&
                SELECT_NONE < listview.SelectedIndex)
            {
                ListViewItem item = listview.ItemContainerGenerator.ContainerFromIndex(listview.SelectedIndex) as ListViewItem;
                
                if (null != item)
                {
                    item.Focus();
                }
            }
            
            // Setting m_IsLayoutLoaded makes the first movie fade wait for MediaOpened.
            m_IsLayoutLoaded = true;
            StartNextMoviePlay();
            m_IsTemplateAreaLoaded = true;
        }

        #endregion

        /// <summary>
        /// layoutRoot loaded
        /// </summary>
        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            // The counter counts item containers as they load. When it reaches the item count, the
            // borders are collected once and the counter resets for the next batch, such as after
            // a category change.
            m_LayoutLoadedIndex++;

            // Only when all templateItem loaded complete ,execute
            if (m_LayoutLoadedIndex == m_TemplateListList.Count)
            {
                GetBorder();

                // set the tooltip of description 
                foreach (var item in m_TextObjectCollection)
	            {
                    TextBlock textBlock = item as TextBlock;
                    if (null != textBlock)
                    {
                        // A description taller than 40 is cut to 40 with an ellipsis. Descriptions
                        // that fit lose their tooltip, so only trimmed text shows the full
                        // description on hover.
                        if (DESCREPTION_HEIGHT < textBlock.ActualHeight)
                        {
                            textBlock.Height = DESCREPTION_HEIGHT;
                            textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                        }

                        if(TextTrimming.None == textBlock.TextTrimming)
                        {
                            textBlock.ToolTip = null;
                        }
                    }
	            }
                m_LayoutLoadedIndex = 0;
            }
        }

        #region get border function

        /// <summary>
        /// Get ListView's border
        /// </summary>
        private void GetBorder()
        {
            GetBorderToCollectionByName(m_ImageObjectCollection, IMAGE_BORDER);

            GetBorderToCollectionByName(m_MovieObjectCollection, MOVIE_BORDER);

            GetBorderToCollectionByName(m_TextObjectCollection, TEXT_BORDER);
        }

        /// <summary>
        /// get the border to collection by border name
        /// </summary>
        /// <param name="borderCollection">borderCollection</param>
        /// <param name="borderName">border name</param>
        private void GetBorderToCollectionByName(BorderCollection borderCollection, string borderName)
        {
            if (borderCollection.Count != 0)
            {
                // The collection is cleared and refilled from the visual tree in order, so entry i
                // lines up with item i only if the containers keep list order.
                borderCollection.Clear();
            }

            FindChildElementByNameToCollection(TemplateListViewBorder, borderName, borderCollection);
        }

        /// <summary>
        /// find the special border-name elements of Listview and add it into dictionary
        /// </summary>
        private void FindChildElementByNameToCollection(DependencyObject obj, string name,BorderCollection borderCollection)
        {
            // Name matching covers any element in the visual tree, not just borders; the
            // TextBlocks are collected here too.
            object objTemp = obj.GetValue(FrameworkElement.NameProperty);
            
            if (null != objTemp)
            {
                if(objTemp.ToString().Equals(name))
                {
                    borderCollection.Add(obj);
                }
            }

            for (int i = 0; i != VisualTreeHelper.GetChildrenCount(obj); ++i)
            {
                FindChildElementByNameToCollection(VisualTreeHelper.GetChild(obj, i), name, borderCollection);
            }
        }

        #endregion

        #region Double Click

        /// <summary>
        /// when listview has double clicked, do the continued work
        /// </summary>
        private void listView_DoubleClick(object sender, EventArgs args)
        {
            if (null != TemplateListDoubleClick)
            {
                TemplateListDoubleClick(this, args);
            }
        }

        #endregion

        public void Dispose()
        {
            // Only the static resource references are cleared; players and borders are left as
            // they are.
            TempalteItem = null;

            TemplateStyle = null;
        }
    }
}
