using System;
using Poolbar.EngineFacade;

namespace PbCore
{
    /// <summary>
    /// An engine error, with the engine's code.
    /// </summary>
    public class FacadeException : Exception
    {
        public FacadeException(ErrorId errorId)
            : base(errorId.ToString())
        {
            ErrorID = errorId;
        }

        public ErrorId ErrorID { get; private set; }
    }
}
