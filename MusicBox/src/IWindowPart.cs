using System;

namespace Bravenia.UI.MusicBox
{
    /// <summary>
    /// The music box's window as its parts see it.
    /// </summary>
    public interface IWindowPart
    {
        IBodyPart BodyPart { get; }

        IFootPart FootPart { get; }

        MusicBoxWaitHook WaitHook { get; }

        IntPtr Hwnd { get; }
    }
}
