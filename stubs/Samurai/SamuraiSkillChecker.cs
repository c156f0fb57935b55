// Stands in for the check of the analysis engine ("Samurai") for one of its skills (bad shot
// detection, analysis of videos from other makers). The engine is not installed here, so no
// skill is available.
using PbControls;

namespace PbCore
{
    public static class SamuraiSkillChecker
    {
        public static bool CheckSkill(SamuraiElementEnum element)
        {
            return false;
        }
    }
}
