/*
 * Event data pairing a material list with a storyboard list view item; both are set once in the
 * constructor and exposed only through read-only properties.
 */
using System;
using System.Windows.Forms;

using PbControls;
using PbCore;

namespace Briradex.PoolBar.Area.Preview{
	/// <summary>
	/// 素材クラスと素材リストビューのアイテムクラスが格納されている
	/// </summary>
	public class AddMaterialEventArgs : EventArgs{
		private MaterialArrayList _materialList;
		private StoryBoardListViewItem _listItem;

		/// <summary>
		/// Stores both arguments as passed, without validation; with no setters, handlers cannot
		/// replace them afterwards.
		/// </summary>
		public AddMaterialEventArgs(MaterialArrayList materialList, StoryBoardListViewItem listItem){
			this._materialList = materialList;
			this._listItem = listItem;
		}
		
		/// <summary>
		/// リストビューで選択されている素材のリスト
		/// </summary>
		public MaterialArrayList MaterialList{
			get{
				return this._materialList;
			}
		}
		
		/// <summary>
		/// 素材の情報が入っているリストビューの格納クラス
		/// </summary>
		public StoryBoardListViewItem ListItem{
			get{
				return this._listItem;
			}
		}
	}
}
