/*
 * Plain settable implementation of IPMBLabel; ChildLabelList nests labels and stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace Poolbar.DataSource.PMBData
{
    public class PMBLabel : IPMBLabel
    {
        public string LabelGUID { get; set; }

        public string LabelName { get; set; }

        public bool IsChecked { get; set; }

        public List<IPMBLabel> ChildLabelList { get; set; }
    }
}
