using System.Collections;

namespace PbCore
{
    /// <summary>
    /// A list of material file paths waiting to be added.
    /// </summary>
    public class MaterialArrayList : ArrayList
    {
    }
}
