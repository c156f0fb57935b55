using Poolbar.DataSource.TemplateData;

namespace PbCore
{
    /// <summary>
    /// A template as the template lists show it: where it stands (category and place in it), or a
    /// splitter that opens a category in the theme view.
    /// </summary>
    public class TemplateAdvance
    {
        private Template m_Template;

        public TemplateAdvance(Template template, int categoryIndex, int templateIndex, bool isSplittor)
        {
            m_Template = template;
            CategoryIndex = categoryIndex;
            TemplateIndex = templateIndex;
            IsSplittor = isSplittor;
        }

        /// <summary>
        /// The list item that shows the template.
        /// </summary>
        public System.Windows.Controls.ListViewItem BindUIElement { get; set; }

        public Template Template
        {
            get { return m_Template; }
        }

        public int CategoryIndex { get; private set; }

        public int TemplateIndex { get; private set; }

        public bool IsSplittor { get; private set; }

        public string Id { get { return m_Template.Id; } }

        public string Uuid { get { return m_Template.Uuid; } }

        public string Name { get { return m_Template.Name; } }

        public string Description { get { return m_Template.Description; } }

        public string CategoryId { get { return m_Template.CategoryId; } }

        public string CategoryName { get { return m_Template.CategoryName; } }

        public string AudioFile { get { return m_Template.AudioFile; } }

        public string MovieFile { get { return m_Template.MovieFile; } }

        public string PictureFile { get { return m_Template.PictureFile; } }
    }
}
