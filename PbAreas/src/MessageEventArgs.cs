/*
 * Carries the kind of material expand change that MessagerManager sends to each registered
 * listener.
 */
using System;

namespace PbAreas
{
    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(MaterialExpandChangedType expandChangedType)
        {
            ExpandChangedType = expandChangedType;
        }

        public MaterialExpandChangedType ExpandChangedType { get; private set; }
    }
}
