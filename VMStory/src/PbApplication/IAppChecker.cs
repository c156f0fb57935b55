/*
 * Contract for a check that returns a Boolean result and reports its CheckerType.
 */
using System;
using PbResource;
using PbServiceCore;
using System.Windows.Forms;

namespace PbApplication
{
    public interface IAppChecker
    {
        Boolean Check();

        PbApplication.CheckerType CheckerType { get; }
    }
}
