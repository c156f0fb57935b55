/*
 * Reads the template library once and keeps it in static fields, numbering each template by
 * category and by its place in that category. Picking a template by those two numbers stores it,
 * and the lists draw from the same cache. The theme view adds a splitter entry ahead of each
 * category. Copying and restoring titles act on the picked template, which is used as a list of
 * titles, so a pick must come before the copy is worth anything.
 */
using System.Collections.Generic;
using System.IO;
using Poolbar.DataSource.TemplateData;
using Poolbar.EngineFacade;

namespace PbCore
{
    /// <summary>
    /// The templates of the template library, the one picked, and how the lists show them.
    /// </summary>
    public static class PbTemplateMgr
    {
        private static TemplateAdvanceCollection m_Templates;
        /// <summary>
        /// Until SetDataViewMode is called, the lists show the plain category view with no
        /// splitters.
        /// </summary>
        private static DataViewMode m_DataViewMode = DataViewMode.Category;
        private static Template m_CurrentTemplate;

        public static int CurrentCategoryIndex { get; private set; }

        public static int CurrentTemplateIndex { get; private set; }

        /// <summary>
        /// Every template, numbered by category (in the library's order) and by place in its
        /// category.
        /// </summary>
        public static TemplateAdvanceCollection GetTemplateCollection()
        {
            // The catalogue is read only on the first call. Later calls return the same
            // collection, since no method here resets it.
            if (null == m_Templates)
            {
                m_Templates = new TemplateAdvanceCollection();
                List<string> categories = new List<string>();
                int templateIndex = 0;
                foreach (Template template in TemplateCatalogue.Read())
                {
                    // A category's number is the order in which it first appears. For example, the
                    // catalogue order A, A, B gives (0,0), (0,1), (1,0).
                    int categoryIndex = categories.IndexOf(template.CategoryId);
                    if (categoryIndex < 0)
                    {
                        categories.Add(template.CategoryId);
                        categoryIndex = categories.Count - 1;
                        // The place count restarts only when a category is seen for the first
                        // time.
                        templateIndex = 0;
                    }
                    m_Templates.Add(new TemplateAdvance(template, categoryIndex, templateIndex++, false));
                }
            }
            return m_Templates;
        }

        /// <summary>
        /// True when every file the templates name can be found.
        /// </summary>
        public static bool IsTemplateAccessed()
        {
            foreach (TemplateAdvance template in GetTemplateCollection())
            {
                // One missing file in any template makes the whole library count as not accessed.
                if (!IsThere(template.AudioFile) || !IsThere(template.MovieFile) || !IsThere(template.PictureFile))
                {
                    return false;
                }
            }
            return true;
        }

        public static void SetDataViewMode(DataViewMode mode)
        {
            m_DataViewMode = mode;
        }

        /// <summary>
        /// The templates as the lists show them: in the theme view each category is opened by a
        /// splitter.
        /// </summary>
        public static TemplateAdvanceCollection GetDataViewCollection()
        {
            TemplateAdvanceCollection view = new TemplateAdvanceCollection();
            int lastCategory = -1;
            foreach (TemplateAdvance template in GetTemplateCollection())
            {
                if (DataViewMode.Theme == m_DataViewMode && template.CategoryIndex != lastCategory)
                {
                    // The splitter reuses the category's first template, takes template index -1
                    // so no pick can match it, and is flagged true.
                    view.Add(new TemplateAdvance(template.Template, template.CategoryIndex, -1, true));
                    lastCategory = template.CategoryIndex;
                }
                view.Add(template);
            }
            return view;
        }

        public static void SetCurrentTemplate(int categoryIndex, int templateIndex)
        {
            foreach (TemplateAdvance template in GetTemplateCollection())
            {
                // If no template has this pair of numbers, the earlier pick and its indices stay
                // as they were.
                if (template.CategoryIndex == categoryIndex && template.TemplateIndex == templateIndex)
                {
                    m_CurrentTemplate = template.Template;
                    CurrentCategoryIndex = categoryIndex;
                    CurrentTemplateIndex = templateIndex;
                    return;
                }
            }
        }

        /// <summary>
        /// The template picked; null until one is.
        /// </summary>
        public static Template GetCurrentTemplate()
        {
            return m_CurrentTemplate;
        }

        /// <summary>
        /// Picks the template of the opened project.
        /// </summary>
        public static void SetOldProjectTemplateIndex()
        {
            TemplateAdvance template = FindTemplateAdvance(PbProjectMgr.CurrentProject.TemplateObject.Uuid);
            // If the project's template is not in the library, the pick is left unchanged.
            if (null != template)
            {
                SetCurrentTemplate(template.CategoryIndex, template.TemplateIndex);
            }
        }

        public static Template FindTemplate(string uuid)
        {
            TemplateAdvance template = FindTemplateAdvance(uuid);
            return (null == template) ? null : template.Template;
        }

        /// <summary>
        /// Copies the picked template's titles, so that UndoTitleCollection can put them back.
        /// </summary>
        public static void CloneTitleCollection(ref List<ITitle> titles)
        {
            // The caller's list is replaced by a new list that holds the same title objects, not
            // copies of them. With no pick, the list is empty.
            titles = (null == m_CurrentTemplate) ? new List<ITitle>() : new List<ITitle>(m_CurrentTemplate);
        }

        public static void UndoTitleCollection(List<ITitle> titles)
        {
            if (null != m_CurrentTemplate && null != titles)
            {
                // The picked template's titles are emptied and refilled from the saved list. If
                // there is no pick or no list, nothing changes.
                m_CurrentTemplate.Clear();
                m_CurrentTemplate.AddRange(titles);
            }
        }

        private static TemplateAdvance FindTemplateAdvance(string uuid)
        {
            foreach (TemplateAdvance template in GetTemplateCollection())
            {
                // The first template whose uuid matches is returned.
                if (template.Uuid == uuid)
                {
                    return template;
                }
            }
            return null;
        }

        private static bool IsThere(string file)
        {
            // A null or empty name counts as found, so templates without that kind of file still
            // pass.
            return string.IsNullOrEmpty(file) || File.Exists(file);
        }
    }
}
