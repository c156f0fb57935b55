/*
 * Base for pool-bar views: Initialize and Uninitialize forward to the OnInit and OnUninit hooks,
 * which do nothing unless a view overrides them; nothing here ties them to Loaded or Unloaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace Briradex.PoolBar.View
{
    public abstract class BaseView: UserControl
    {
        //----------------------
        // Methods
        //----------------------

        /// <summary>
        /// Viewを初期化する
        /// </summary>
        public void Initialize()
        {
            OnInit();
        }

        /// <summary>
        /// Viewの終了処理
        /// 
        /// 明示的に呼び出さないと終了処理が呼ばれないことに注意
        /// </summary>
        public void Uninitialize()
        {
            OnUninit();
        }

        //----------------------
        // Virtual Methods
        //----------------------

        protected virtual void OnInit()
        {
        }

        protected virtual void OnUninit()
        {
        }
    }
}
