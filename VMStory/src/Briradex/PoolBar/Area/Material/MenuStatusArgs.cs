/*
 * Routed event arguments carrying seven independent flags, each telling a receiver whether one
 * menu action should be enabled: preview, expanding or closing the extra menu, showing the
 * extended menu, the two rotations, and deleting a material. The class only stores values and
 * holds no logic.
 */
using System.Windows;

namespace Briradex.PoolBar.Area.Material
{
    ///<summary>メニューの有効状態を通知するイベント引数です</summary>
    public class MenuStatusArgs : RoutedEventArgs
    {
        #region private member
        private bool previewEnable;
        private bool extendMoreMenuEnable;
        private bool closeMoreMenuEnable;
        private bool menuExtendShowEnable;
        private bool rotateEnable;
        private bool rotateMinusEnable;
        private bool deleteMaterialEnable;
        #endregion

        /// <summary>
        /// No flag is set here, so each starts false, and a receiver sees a disabled action unless
        /// the sender sets it to true.
        /// </summary>
        public MenuStatusArgs()
        {
        }

        public bool PreviewEnable
        {
            get { return previewEnable; }
            set { previewEnable = value; }
        }

        public bool ExtendMoreMenuEnable
        {
            get { return extendMoreMenuEnable; }
            set { extendMoreMenuEnable = value; }
        }

        public bool CloseMoreMenuEnable
        {
            get { return closeMoreMenuEnable; }
            set { closeMoreMenuEnable = value; }
        }

        public bool MenuExtendShowEnable
        {
            get { return menuExtendShowEnable; }
            set { menuExtendShowEnable = value; }
        }

        public bool RotateEnable
        {
            get { return rotateEnable; }
            set { rotateEnable = value; }
        }

        public bool RotateMinusEnable
        {
            get { return rotateMinusEnable; }
            set { rotateMinusEnable = value; }
        }

        public bool DeleteMaterialEnable
        {
            get { return deleteMaterialEnable; }
            set { deleteMaterialEnable = value; }
        }
    }
}
