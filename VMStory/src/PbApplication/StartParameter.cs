/*
 * Holds what the program was started with: a temporary-project parameter, plus lists of material
 * files, user folders, project paths and video inputs. The lists are auto-properties with no
 * initial value, so each stays null until assigned.
 */
namespace PbApplication
{
    ///<summary>スタートパラメタクラスです。主にコマンドライン情報を取得して提供します。</summary>
    public class StartParameter
    {
        ///<summary>テンポラリ情報を提供します</summary>
        public TempProjectParameter TempProjectParameter
        {
            get { return m_TempProjectParameter; }
            set { m_TempProjectParameter = value; }
        }

        ///<summary>素材ファイル用パスを提供します</summary>
        public PbCore.MaterialArrayList Materials
        {
            get;
            set;
        }


        ///<summary>フォルダパスを提供します</summary>
        public PbCore.MaterialArrayList UserDirectories
        {
            get;
            set;
        }
        ///<summary>プロジェクトのファイルパスを提供します</summary>
        public System.Collections.Generic.List<string> Projects
        {
            get;
            set;
        }

        ///<summary>ビデオ素材ファイルのパスを提供します</summary>
        public System.Collections.Generic.List<string> Inputs
        {
            get;
            set;
        }

        ///<summary>テンポラリプロジェクト情報を持っているかを提供します</summary>
        public bool HasTempProjectInfo
        {
            get
            {
                // True exactly when a non-null TempProjectParameter has been set; setting the
                // property back to null makes it false again.
                if (null != m_TempProjectParameter)
                {
                    return true;
                }
                return false;
            }
        }


        private TempProjectParameter m_TempProjectParameter;
    }
}
