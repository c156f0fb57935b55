
/*
 * Command parameter that wraps the TempProjectParameterArgs given at construction and returns it,
 * typed as object, from CommandValue, so callers must cast it back.
 */
namespace PbApplication
{
    public class TempProjectParameter:ICommandLineParameter
    {

        public TempProjectParameter(TempProjectParameterArgs tmpProjectParameter)
        {
            m_Patameter = tmpProjectParameter;
        }
        #region ICommandLineParameter Members


        private TempProjectParameterArgs m_Patameter;
        public object CommandValue
        {
            get
            {
                return m_Patameter;
            }
        }

        #endregion
    }
}
