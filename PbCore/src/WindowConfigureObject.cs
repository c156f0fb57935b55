namespace PbCore
{
    /// <summary>
    /// Names the place where a window's size and state are kept.
    /// </summary>
    public abstract class WindowConfigureObject
    {
        public virtual string Name
        {
            get { return GetType().Name; }
        }
    }

    public class MaterialDlgWindowConfigureObject : WindowConfigureObject
    {
    }

    public class TemplateWindowConfigureObject : WindowConfigureObject
    {
    }

    public class PreveiwDlgWindowConfigureObject : WindowConfigureObject
    {
    }

    public class DtxtWindowConfigureObject : WindowConfigureObject
    {
    }

    public class TLineDlgConfigureObject : WindowConfigureObject
    {
    }
}
