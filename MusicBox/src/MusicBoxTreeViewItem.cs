/*
 * A tree view item that generates children of its own type, passes its Host down to them, and
 * stores each child's bound data item, calling OnDataChanged for subclasses.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Bravenia.UI.MusicBox
{
	public class MusicBoxTreeViewItem : TreeViewItem
	{
		private object m_dataItem;

		private MusicBoxTreeView m_host;

		/// <summary>
		/// -1 until assigned.
		/// </summary>
		private int m_index = -1;

		public object DataItem
		{
			get
			{
				return this.m_dataItem;
			}
			set
			{
				this.m_dataItem = value;
				this.OnDataChanged(value);
			}
		}

		internal int Index
		{
			get
			{
				return this.m_index;
			}
			set
			{
				this.m_index = value;
			}
		}

		internal MusicBoxTreeView Host
		{
			get
			{
				return this.m_host;
			}
			set
			{
				this.m_host = value;
			}
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			MusicBoxTreeViewItem musicBoxTreeViewItem = new MusicBoxTreeViewItem
			{
				Host = this.Host
			};
			SelectChanger.InsertItem(musicBoxTreeViewItem);
			return musicBoxTreeViewItem;
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			MusicBoxTreeViewItem musicBoxTreeViewItem = element as MusicBoxTreeViewItem;
			// DataItem is set before the base preparation runs, so OnDataChanged sees the item
			// before the base class applies it.
			musicBoxTreeViewItem.DataItem = item;
			base.PrepareContainerForItemOverride(element, item);
		}

		protected virtual void OnDataChanged(object value)
		{
		}
	}
}
