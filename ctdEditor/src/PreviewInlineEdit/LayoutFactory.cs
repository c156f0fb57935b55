/*
 * Builds a layout by asking an ILayoutStrategy for controls and adding each one to a parent Grid.
 * It tears the layout down by clearing each control's operations and properties before removing it
 * from the grid. CreateLayout destroys any earlier layout first, so a rebuild replaces the
 * previous controls.
 */
namespace Bravenia.UI.Base.PreviewInlineEdit
{
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Collections.ObjectModel;
    using System.Windows;
    class LayoutFactory : ILayoutFactory
    {
        Collection<IDynamicControl> m_controlsCollection;
        ILayoutStrategy m_LayoutStrategy;
        //we use the grid to be the parent 
        Grid m_parent;
        public LayoutFactory(ILayoutStrategy layoutStrategy, Grid parent)
        {
            m_LayoutStrategy = layoutStrategy;
            m_parent = parent;
        }

        public void CreateLayout()
        {
            try
            {

                if (m_controlsCollection != null)
                {
                    DestoryLayout();
                }
                m_controlsCollection = m_LayoutStrategy.ProcessLayout();
                // A null result leaves none of these controls in the grid and the collection null.
                if (m_controlsCollection == null)
                    return;
                foreach (var control in m_controlsCollection)
                {
                    m_parent.Children.Add(control as UIElement);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing when no layout exists. Afterwards the collection is null, so a second call
        /// also returns at once. Exceptions here and in CreateLayout are caught and ignored.
        /// </summary>
        public void DestoryLayout()
        {
            try
            {

                if (m_controlsCollection == null)
                {
                    return;
                }
                foreach (var control in m_controlsCollection)
                {
                    control.ClearControlOperations();
                    control.ClearControlPropertys();
                    m_parent.Children.Remove(control as UIElement);
                }
                m_controlsCollection.Clear();
                m_controlsCollection = null;
            }
            catch
            {
            }
        }
    }
}
