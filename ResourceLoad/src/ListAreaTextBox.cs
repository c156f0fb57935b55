/*
 * A PListTextBoxBase subclass whose constructor only calls the base, adding nothing.
 */
namespace Bravenia.UI.ResourceLoad
{
    public class ListAreaTextBox : PListTextBoxBase
    {
        public ListAreaTextBox()
            : base()
        {

        }
    }
}
