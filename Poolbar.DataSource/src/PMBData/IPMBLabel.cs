using System.Collections.Generic;

namespace Poolbar.DataSource.PMBData
{
    /// <summary>
    /// A label (folder) of the photo manager, with its child labels.
    /// </summary>
    public interface IPMBLabel
    {
        string LabelGUID { get; set; }

        string LabelName { get; set; }

        bool IsChecked { get; set; }

        List<IPMBLabel> ChildLabelList { get; set; }
    }
}
