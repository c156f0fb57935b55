/*
 * An ordered list of template items with no added behavior.
 */
using System.Collections.ObjectModel;

namespace PbCore
{
    public class TemplateAdvanceCollection : Collection<TemplateAdvance>
    {
    }
}
