/*
 * When a state change lands on asMaterial, asPreview or asSelectBGM, this filter starts a
 * VcmMgrControl and disposes it right after Start. It then fills every channel from the template
 * collection and calls UnInstall. Changes to other states do nothing, and OnStateChanging never
 * cancels.
 */
using System.Windows;
using Briradex.PoolBar.State;
using PbCore;

namespace Briradex.PoolBar.State.StateFilters
{
    class VcmControlFilter : FilterBase
    {
        protected override void OnStateChanging(object sender, StateChangeEventArgs e)
        {
           
        }

        protected override void OnStateChange(object sender, StateChangeEventArgs e)
        {
            if (e.NewState == AppState.asMaterial 
                || e.NewState == AppState.asPreview 
                || e.NewState == AppState.asSelectBGM)
            {
                using (PbApplication.VcmMgrControl vmc = new PbApplication.VcmMgrControl())
                {
                    vmc.Start();
                }

                PbCore.PbChannelMgr.FillAllTemplate(PbCore.PbTemplateMgr.GetTemplateCollection());

                UnInstall();
            }
        }       
    }
}
