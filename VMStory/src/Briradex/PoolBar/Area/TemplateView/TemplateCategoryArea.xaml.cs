/*
 * Builds and shows the list of template categories a user can switch between, and raises
 * CategoryChangeEvent when the selection changes. The constructor first resolves the current
 * template and category IDs, then scans the theme view of the template manager once, both to build
 * the category list and to work out which CategoryIndex to select at start; the Loaded handler
 * turns that CategoryIndex into a list position. A category, or a start choice, counts only when
 * one of its entries has its audio, movie and picture files on disk. Category names wider than a
 * fixed width are cut with an ellipsis, and only those keep their tooltip.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using Poolbar.DataSource.TemplateData;
using Briradex.PoolBar.State;

using PbControls;
using PbCore;
using System.IO;
using Poolbar.DataSource;

namespace Briradex.PoolBar.Area.TemplateView
{
    /// <summary>
    /// 新的Template滑入Area
    /// </summary>
    public partial class TemplateCategoryArea : UserControl
    {
        /// <summary>
        /// Used both as the empty-count test and as the CategoryIndex returned when no usable entry
        /// exists.
        /// </summary>
        private const int OBJECT_NONE = 0;
        /// <summary>
        /// Width above which a category name is fixed to this width and ends in an ellipsis.
        /// </summary>
        private const int CATEGORY_NAME_WIDTH  = 135;
        private const int FIRST_CATEGORY = 0;
        /// <summary>
        /// Means no list selection; -1 is also the SelectedIndex value that clears a selection.
        /// </summary>
        private const int SELECT_NONE = -1;
        private const string TEXT_BORDER = "CategoryText";
        /// <summary>
        /// Category ID left out of the list, and not used as the start category, when
        /// PBEnvironment.DisableDiscTemplate differs from DISC_DISPLAY.
        /// </summary>
        private const string DISC_GUID = "3D5413E3-EFC4-4c1c-84C4-B1A2B993342E";
        private const int DISC_DISPLAY = 0;

        /// <summary>
        /// TemplateCategory包含的範本類別DataTemplate
        /// </summary>
        public static DataTemplate CategoryNameColumn;
        /// <summary>
        /// TemplateCategory包含的範本類別Style
        /// </summary>
        public static Style TemplateCategoryStyle;

        /// <summary>
        /// Scratch list of the elements named CategoryText, rebuilt on every TextBlock load.
        /// </summary>
        BorderCollection m_TextObjectCollection = new BorderCollection();

        /// <summary>
        /// Holds a CategoryIndex, not a list position; set while the list is built, read on Loaded
        /// and updated on each handled selection change.
        /// </summary>
        private int m_InitCategoryIndex;
        /// <summary>
        /// IDs of the template to preselect, filled by InitCategoryIndex; both stay empty when no
        /// template is found.
        /// </summary>
        private string m_TemplateIDTemp = string.Empty;
        private string m_CategoryIDTemp = string.Empty;
        private TemplateCategoryList m_TemplateCategoryList;

        /// <summary>
        /// 類別選擇發生changes的事件
        /// </summary>
        public event PTemplateCategoryAreaHandler CategoryChangeEvent;

        /// <summary>
        /// 初始化TemplateView滑入Area
        /// </summary>
        public TemplateCategoryArea()
        {
            // Order matters: the saved IDs must be set before the list is built, because the build
            // compares each entry against them; both run before InitializeComponent so the list
            // already exists when the XAML content is created.
            InitCategoryIndex();
            m_TemplateCategoryList = GetCategryCollection();

            InitializeComponent();
            
            // These statics are shared by every instance: each new instance overwrites them and
            // Dispose clears them for all.
            CategoryNameColumn =  Resources["categoryNameColumn"] as DataTemplate;
            TemplateCategoryStyle = Resources["TemplateCategoryStyle"] as Style;
        }

        /// <summary>
        /// 取得包含所有類別範本的List
        /// </summary>
        public TemplateCategoryList CategryCollection
        {
            get
            {
                return m_TemplateCategoryList;
            }
        }

        /// <summary>
        /// 取得或設定目前索引位置
        /// </summary>
        public int CategoryListIndex
        {
            // Returns a CategoryIndex value, not a position in categorylistview;
            // templateCategoryArea_Loaded shows how one is turned into the other.
            get
            {
                return m_InitCategoryIndex;
            }
            set
            {
                m_InitCategoryIndex = value;
            }
        }

        private void InitCategoryIndex()
        {
            // Outside the template-selection state, or on arriving there from the BGM-selection
            // state, the template manager's current template is used; otherwise IDs saved in
            // PBEnvironment win, with the current template as fallback.
            if (AppState.asSelectTemplate != StateManager.CurrentState
                || (AppState.asSelectTemplate == StateManager.CurrentState && AppState.asSelectBGM == StateManager.PreviousState))
            {
                Template template = PbTemplateMgr.GetCurrentTemplate();
                if (template != null)
                {
                    m_TemplateIDTemp = template.Id;
                    m_CategoryIDTemp = template.CategoryId;
                }
            }
            else
            {
                string templateId = PBEnvironment.TemplateID;
                string categoryId = PBEnvironment.CategoryID;
                // Both IDs are needed; one empty ID falls back to the current template.
                if (!string.IsNullOrEmpty(templateId) && !string.IsNullOrEmpty(categoryId))
                {
                    m_TemplateIDTemp = templateId;
                    m_CategoryIDTemp = categoryId;
                }
                else
                {
                    Template template = PbTemplateMgr.GetCurrentTemplate();
                    if (template != null)
                    {
                        m_TemplateIDTemp = template.Id;
                        m_CategoryIDTemp = template.CategoryId;
                    }
                }
            }
        }

        private TemplateCategoryList GetCategryCollection()
        {
            TemplateCategoryList pTemplateCategoryList = new TemplateCategoryList();
            int indexTemp = SELECT_NONE;
            // The view mode is set before the collection is fetched, so the entries come from the
            // theme view.
            PbTemplateMgr.SetDataViewMode(DataViewMode.Theme);
            TemplateAdvanceCollection templateAdvanceCollection = PbTemplateMgr.GetDataViewCollection();

            TemplateCategoryListItem item = null;
            foreach (TemplateAdvance templateAdvance in templateAdvanceCollection)
            {
                // For the entry matching the saved template, its own category is chosen only if
                // that category has a usable entry and is not the hidden disc category; otherwise
                // the category of the first usable entry is taken.
                if (templateAdvance.Id == m_TemplateIDTemp && templateAdvance.CategoryId == m_CategoryIDTemp)
                {
                    //Disable Disc Template 
                    if (PBEnvironment.DisableDiscTemplate != DISC_DISPLAY && DISC_GUID == templateAdvance.CategoryId)
                    {
                        m_InitCategoryIndex = GetInitIndex(FIRST_CATEGORY, templateAdvanceCollection);
                    }
                    else
                    {
                        if (CheckCategoryHaveItem(templateAdvance.CategoryIndex, templateAdvanceCollection))
                        {
                            m_InitCategoryIndex = templateAdvance.CategoryIndex;
                        }
                        else
                        {
                            m_InitCategoryIndex = GetInitIndex(FIRST_CATEGORY, templateAdvanceCollection);
                        }
                    }
                }

                // A new list item starts only when CategoryIndex differs from the previous entry,
                // so the entries of one category must be adjacent or that category is listed
                // again. For indexes 0,0,1,2,2 only the first, third and fourth entries are
                // checked, giving up to three items.
                if (indexTemp != templateAdvance.CategoryIndex)
                {
                    // Categories with no entry whose three files exist are left out of the list.
                    if (CheckCategoryHaveItem(templateAdvance.CategoryIndex, templateAdvanceCollection))
                    {
                        item = new TemplateCategoryListItem(templateAdvance.CategoryName, templateAdvance.CategoryIndex);
                        if (PBEnvironment.DisableDiscTemplate == DISC_DISPLAY)
                        {
                            pTemplateCategoryList.Add(item);
                        }
                        else//Disable Disc Template 
                        {
                            if (DISC_GUID != templateAdvance.CategoryId)
                            {
                                pTemplateCategoryList.Add(item);
                            }
                        }
                    }
                    // Updated even for skipped categories, so their later adjacent entries are not
                    // checked again.
                    indexTemp = templateAdvance.CategoryIndex;
                }
            }

            // Without both saved IDs no entry can match above, so the start category is the first
            // usable one.
            if (string.IsNullOrEmpty(m_TemplateIDTemp) || string.IsNullOrEmpty(m_CategoryIDTemp))
            {
                m_InitCategoryIndex = GetInitIndex(FIRST_CATEGORY, templateAdvanceCollection);
            }
            return pTemplateCategoryList;
        }

        /// <summary>
        /// Returns the CategoryIndex of the first entry from firstIndex on whose audio, movie and
        /// picture files all exist; File.Exists is false for null or empty paths. With no such
        /// entry it returns 0, the same value as a real category 0.
        /// </summary>
        private int GetInitIndex(int firstIndex, TemplateAdvanceCollection templateAdvanceCollection)
        {
            int categoryIndex = OBJECT_NONE;
            for (int i = firstIndex; i < templateAdvanceCollection.Count; i++)
            {
                if (File.Exists(templateAdvanceCollection[i].AudioFile) &&
                    File.Exists(templateAdvanceCollection[i].MovieFile) &&
                    File.Exists(templateAdvanceCollection[i].PictureFile))
                {
                    categoryIndex = templateAdvanceCollection[i].CategoryIndex;
                    break;
                }
            }
            return categoryIndex;
        }

        /// <summary>
        /// True as soon as one entry of the given category has all three files on disk; the whole
        /// collection is scanned, so entry order does not matter here.
        /// </summary>
        private bool CheckCategoryHaveItem(int categoryIndex, TemplateAdvanceCollection templateAdvanceCollection)
        {
            bool haveItem = false;
            foreach (TemplateAdvance templateAdvance in templateAdvanceCollection)
            {
                if (templateAdvance.CategoryIndex == categoryIndex &&
                    File.Exists(templateAdvance.AudioFile) &&
                    File.Exists(templateAdvance.MovieFile) &&
                    File.Exists(templateAdvance.PictureFile))
                {
                    haveItem = true;
                    break;
                }
            }
            return haveItem;
        }

        private void templateCategoryArea_Loaded(object sender, RoutedEventArgs e)
        {
            // The initial index holds a CategoryIndex, so the list position of the item with
            // that CategoryIndex is selected.
            int position = SELECT_NONE;
            for (int i = 0; i < categorylistview.Items.Count; i++)
            {
                TemplateCategoryListItem listItem = categorylistview.Items[i] as TemplateCategoryListItem;
                if (listItem != null && listItem.CategoryIndex == m_InitCategoryIndex)
                {
                    position = i;
                    break;
                }
            }
            // -1 leaves nothing selected when no listed category carries the start CategoryIndex.
            categorylistview.SelectedIndex = position;

            // Keyboard focus moves to the selected row only in the template-selection state; the
            // container is null when that row has not been generated yet, and then nothing is
            // focused.
            if (AppState.asSelectTemplate == StateManager.CurrentState && SELECT_NONE < categorylistview.SelectedIndex)
            {
                ListViewItem lvi = categorylistview.ItemContainerGenerator.ContainerFromIndex(categorylistview.SelectedIndex) as ListViewItem;
                if (lvi != null)
                {
                    lvi.Focus();
                }
            }
        }

        /// <summary>
        /// CategoryNameColumn的TextBlock Loaded事件, 用來計算TextBlock顯示的文字長度
        /// 決定是否要加上tooltip
        /// </summary>
        /// <param name="sender">trigger Loaded event object</param>
        /// <param name="e">Event data for the event</param>
        void TextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            //存放CategoryNameColumn之所有CategoryText Border Collection(包含Hidden border)
            m_TextObjectCollection.Clear();
            // Each TextBlock load rescans the whole list, so rows loaded earlier are checked
            // again; a name already fixed to 135 stays trimmed.
            GetBorder();

            foreach (object Border in m_TextObjectCollection)
            {
                // Only TextBlocks are handled; other elements with the same name are skipped.
                TextBlock textBlock = Border as TextBlock;
                if (textBlock != null)
                {
                    // ActualWidth is read at load; for example a 160-wide name is set to 135 with
                    // an ellipsis, while a 120-wide one keeps no trimming and loses its tooltip.
                    if (CATEGORY_NAME_WIDTH < textBlock.ActualWidth)
                    {
                        textBlock.Width = CATEGORY_NAME_WIDTH;
                        textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                    }

                    // A trimmed name keeps its tooltip so the full text can still be read.
                    if (TextTrimming.None == textBlock.TextTrimming)
                    {
                        textBlock.ToolTip = null;
                    }
                }
            }
        }

        private void GetBorder()
        {
            GetBorderToCollectionByName(m_TextObjectCollection, TEXT_BORDER);
        }

        private void GetBorderToCollectionByName(BorderCollection borderCollection, string BorderName)
        {
            // clear old objects
            if (borderCollection.Count != OBJECT_NONE)
            {
                borderCollection.Clear();
            }
            // The search root is CategroyListViewBorder, so only names inside that border are
            // found.
            FindChildElementByNameToCollection(this.CategroyListViewBorder, BorderName, borderCollection);
        }

        /// <summary>
        /// 用加入 visual tree的名稱做搜尋，找到之後就加入Collection
        /// </summary>
        /// <param name="obj">Visual tree之Parent</param>
        /// <param name="name">要搜尋的名字</param>
        /// <param name="borderCollection">存放找到的物件</param>
        private void FindChildElementByNameToCollection(DependencyObject obj, string name, BorderCollection borderCollection)
        {
            // Reading the Name property through GetValue works on any DependencyObject, not just a
            // FrameworkElement.
            object o = obj.GetValue(FrameworkElement.NameProperty);
            if (o != null &&
               o.ToString().Equals(name))
            {
                borderCollection.Add(obj);
            }

            // Depth-first, parent before children, and the search goes on below a match, so nested
            // elements with the same name are also added.
            int count = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < count; i++)
            {
                FindChildElementByNameToCollection(VisualTreeHelper.GetChild(obj, i), name, borderCollection);
            }
        }

        /// <summary>
        /// 切換類別
        /// </summary>
        /// <param name="sender">trigger changed event object</param>
        /// <param name="e">Event data for the event</param>
        void OnLsvCategoryNameSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TemplateCategoryListItem item = this.categorylistview.SelectedItem as TemplateCategoryListItem;
            // With no subscriber nothing happens, and m_InitCategoryIndex is not updated either.
            if (item != null && CategoryChangeEvent != null)
            {
                TemplateCategoryAreaEventArgs categoryEventArgs = new TemplateCategoryAreaEventArgs();
                // The event carries the category's CategoryIndex, not its list position.
                categoryEventArgs.SelectedCategoryIndex = item.CategoryIndex;
                m_InitCategoryIndex = item.CategoryIndex;
                CategoryChangeEvent(this, categoryEventArgs);
            }
        }

        /// <summary>
        /// Clears only the shared static template and style; the event subscribers and the category
        /// list are left as they are.
        /// </summary>
        public void Dispose()
        {
            CategoryNameColumn = null;
            TemplateCategoryStyle = null;
        }
    }
}
