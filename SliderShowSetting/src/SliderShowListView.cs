/*
 * A ListView that creates SliderShowListViewItem containers and re-raises their mouse and drag
 * events as its own events, so subscribers get the item container as sender. It also steps the
 * selection for playback: setting IsShufflePlay either moves to the next item, wrapping to the
 * first, or marks the current container as played and picks a random unplayed item. When the
 * property value actually changes, the played marks on all generated containers are cleared first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace Bravenia.UI.SliderShowSetting
{
	public delegate void ContainerItemPreviewMouseLeftButtonDownEventHandler(object sender, RoutedEventArgs e);

	public delegate void ContainerItemMouseLeftButtonUpEventHandler(object sender, RoutedEventArgs e);

	public delegate void ContainerItemMouseDoubleClickEventHandler(object sender, RoutedEventArgs e);

	public delegate void ContainerItemDragOverEventHandler(object sender, DragEventArgs e);

	public delegate void ContainerItemDropEventHandler(object sender, DragEventArgs e);

	public delegate void ContainerItemPreviewMouseMoveEventHandler(object sender, RoutedEventArgs e);

	public class SliderShowListView : ListView
	{
		public event ContainerItemPreviewMouseLeftButtonDownEventHandler? ContainerItemPreviewMouseLeftButtonDown;

		public event ContainerItemMouseLeftButtonUpEventHandler? ContainerItemMouseLeftButtonUp;

		public event ContainerItemMouseDoubleClickEventHandler? ContainerItemMouseDoubleClick;        

		public event ContainerItemDragOverEventHandler? ContainerItemDragOver;

		public event ContainerItemDropEventHandler? ContainerItemDrop;

		public event ContainerItemPreviewMouseMoveEventHandler? ContainerItemPreviewMouseMove;

		/// <summary>
		/// Each new container is wired to the forwarding handlers below before it is returned, so
		/// every generated item reports through the list's events.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride()
		{
			SliderShowListViewItem item = new SliderShowListViewItem();
			item.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.item_PreviewMouseLeftButtonDown);
			item.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.item_MouseDoubleClick);
			item.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.item_MouseLeftButtonUp);
			item.DragOver += new DragEventHandler(this.item_DragOver);
			item.Drop += new DragEventHandler(this.item_Drop);
			item.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.item_PreviewMouseMove);
			return item;
		}

		private void item_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{     
			ContainerItemPreviewMouseMove?.Invoke(sender, e);
		}

		private void item_Drop(object sender, System.Windows.DragEventArgs e)
		{
			ContainerItemDrop?.Invoke(sender, e);
		}

		private void item_DragOver(object sender, System.Windows.DragEventArgs e)
		{
			ContainerItemDragOver?.Invoke(sender, e);
		}

		private void item_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{			
			ContainerItemMouseLeftButtonUp?.Invoke(sender, e);
		}

		private void item_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{			
			ContainerItemMouseDoubleClick?.Invoke(sender, e);
		}

		private void item_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{			
			ContainerItemPreviewMouseLeftButtonDown?.Invoke(sender, e);
		}

		/// <summary>
		/// Defaults to true. The callback runs only when the stored value changes, and then resets
		/// every played mark.
		/// </summary>
		public static readonly DependencyProperty IsShufflePlayProperty = DependencyProperty.Register("IsShufflePlay", typeof(bool), typeof(SliderShowListView),
			new FrameworkPropertyMetadata(true, new PropertyChangedCallback(SelectNextPlayItemPropertyChangedCallback)));

		public bool IsShufflePlay
		{
			get { return (bool)GetValue(IsShufflePlayProperty); }
			set
			{
				SetValue(IsShufflePlayProperty, value);
				// Runs after SetValue, so if the value changed the marks are cleared before the
				// current item is marked. Assigning the same value again therefore acts as a plain
				// advance to the next item.
				SelectNextPlayItemFromListView(value);
			}
		}

		private static void SelectNextPlayItemPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
		{
			if(sender != null && sender is SliderShowListView)
			{
				if((sender as SliderShowListView) is SliderShowListView sliderShowListView)
				{
					sliderShowListView.ClearItemsIsPlayedCheck();
				}
			}
		}
		private void SelectNextPlayItemFromListView(bool isShuffle)
		{
			if(isShuffle)
			{
				// ContainerFromIndex gives null when SelectedIndex is -1 or no container has been
				// generated for it, and then nothing is selected.
				if ((this.ItemContainerGenerator.ContainerFromIndex(this.SelectedIndex) as SliderShowListViewItem) is not SliderShowListViewItem sliderShowListViewItem)
				{
					return;
				}

				// リストのアイテム数が1の場合は、再生済チェックを行わない。
				if (this.Items.Count != 1)
				{
					sliderShowListViewItem.IsPlayedCheck = true;
				}

				// シャッフル再生リストを作成
				GetShufflePlayList();
			}
			else
			{
				// With 3 items, index 0 becomes 1, and index 2 wraps back to 0. An index of -1
				// becomes 0.
				if (this.SelectedIndex < this.Items.Count - 1)
				{
					this.SelectedIndex++;
				}
				else
				{
					this.SelectedIndex = 0;
				}
			}
		}

		// 項目の再生済チェックステータスをクリア
		private void ClearItemsIsPlayedCheck()
		{
			// Only items that currently have a container are reset; others are skipped.
			for (int itemCount = 0; itemCount < this.Items.Count; itemCount++)
			{
				if((this.ItemContainerGenerator.ContainerFromIndex(itemCount) as SliderShowListViewItem) is SliderShowListViewItem sliderShowListViewItem)
				{
					sliderShowListViewItem.IsPlayedCheck = false;
				}
			}
		}

		// シャッフル再生リスト作成
		private void GetShufflePlayList()
		{
			// Holds the data items, not containers, whose container exists and is not yet marked
			// as played.
			List<Object> ShufflePlayList = new List<Object>();
			for(int itemCount = 0; itemCount < this.Items.Count;itemCount++)
			{
				if((this.ItemContainerGenerator.ContainerFromIndex(itemCount) as SliderShowListViewItem) is SliderShowListViewItem sliderShowListViewItem)
				{
					if (!sliderShowListViewItem.IsPlayedCheck)
					{
						ShufflePlayList.Add(this.Items[itemCount]);
					}
				}
			}

			// Every candidate has been played, so the marks are cleared and the method starts
			// again. The repeated call re-marks the current item, so the new round leaves it out
			// when there is more than one item.
			if(ShufflePlayList.Count == 0)
			{
				this.ClearItemsIsPlayedCheck();
				this.SelectNextPlayItemFromListView(true);
				return;
			}

			GetShuffleItemFromPlayList(ShufflePlayList);
		}

		// シャッフル再生リストから再生アイテムを選択
		private void GetShuffleItemFromPlayList(List<Object> ShufflePlayList)
		{                      
			// Next(0, Count) returns 0 to Count - 1, so with 3 candidates the index is 0, 1 or 2.
			Random randam = new Random();			
			this.SelectedItem = ShufflePlayList[randam.Next(minValue: 0, ShufflePlayList.Count)];
		}
	}
}
