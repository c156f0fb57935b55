/*
 * A tab item that animates its width between a collapsed 32 and an expanded maximum as it is
 * selected or unselected. The animation and storyboard are built on first use and then reused. The
 * storyboard targets this item by name within its own name scope. When it completes, the
 * storyboard is removed and the final width is set directly. Any failure falls back to setting the
 * width with no animation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace Bravenia.UI.MusicBox
{
	public class MusicBoxTabItem : TabItem
	{
		private DoubleAnimation m_animation;

		private Storyboard m_storyBoard;

		/// <summary>
		/// Shared by every tab item and reset to 240 each time one is constructed. The setter
		/// clamps into 240–442, so 500 becomes 442.
		/// </summary>
		private static double m_AnimationMaxWidth = 240.0;

		internal static double AnimationMaxWidth
		{
			get
			{
				return MusicBoxTabItem.m_AnimationMaxWidth;
			}
			set
			{
				MusicBoxTabItem.m_AnimationMaxWidth = MusicBoxTabItem.VerifyAnimationMaxWidth(value);
			}
		}

		public MusicBoxTabItem()
		{
			MusicBoxTabItem.m_AnimationMaxWidth = 240.0;
		}

		internal static void ChangeTabItemWidth(double newValue, MusicBoxTabItem item)
		{
			item.Width = MusicBoxTabItem.VerifySelectedItemWidth(newValue);
		}

		/// <summary>
		/// Clamps into 240–442: 100 becomes 240 and 300 stays 300.
		/// </summary>
		private static double VerifySelectedItemWidth(double newValue)
		{
			if (newValue < 240.0)
			{
				return 240.0;
			}
			if (newValue > 442.0)
			{
				return 442.0;
			}
			return newValue;
		}

		private static double VerifyAnimationMaxWidth(double newValue)
		{
			if (newValue < 240.0)
			{
				return 240.0;
			}
			if (newValue > 442.0)
			{
				return 442.0;
			}
			return newValue;
		}

		protected override void OnSelected(RoutedEventArgs e)
		{
			// Before load no animation runs and Width is left unchanged.
			if (base.IsLoaded)
			{
				try
				{
					this.MakeAnimation();
					this.m_animation.From = new double?(32.0);
					this.m_animation.To = new double?(MusicBoxTabItem.AnimationMaxWidth);
					this.MakeStoryBoard();
					this.m_storyBoard.Begin(this, true);
				}
				catch
				{
					base.Width = MusicBoxTabItem.AnimationMaxWidth;
				}
			}
			base.OnSelected(e);
		}

		protected override void OnUnselected(RoutedEventArgs e)
		{
			if (base.IsLoaded)
			{
				try
				{
					this.MakeAnimation();
					this.m_animation.From = new double?(MusicBoxTabItem.AnimationMaxWidth);
					this.m_animation.To = new double?(32.0);
					this.MakeStoryBoard();
					this.m_storyBoard.Begin(this, true);
				}
				catch
				{
					base.Width = 32.0;
				}
			}
			base.OnUnselected(e);
		}

		private void MakeAnimation()
		{
			if (this.m_animation == null)
			{
				try
				{
					this.m_animation = new DoubleAnimation();
					this.m_animation.Duration = new Duration(TimeSpan.FromMilliseconds(300.0));
					this.m_animation.AccelerationRatio = 0.2;
					Storyboard.SetTargetName(this.m_animation, base.Name);
					Storyboard.SetTargetProperty(this.m_animation, new PropertyPath(FrameworkElement.WidthProperty));
				}
				catch
				{
				}
			}
		}

		private void MakeStoryBoard()
		{
			if (this.m_storyBoard == null)
			{
				try
				{
					// The storyboard finds its target by name, so the item gets its own name scope
					// and registers under Name. If that throws, the storyboard stays null, Begin
					// fails in the caller, and the caller's catch sets the width directly.
					NameScope.SetNameScope(this, new NameScope());
					base.RegisterName(base.Name, this);
					this.m_storyBoard = new Storyboard();
					this.m_storyBoard.Children.Add(this.m_animation);
					this.m_storyBoard.Completed += new EventHandler(this.m_storyBoard_Completed);
				}
				catch
				{
				}
			}
		}

		private void m_storyBoard_Completed(object sender, EventArgs e)
		{
			try
			{
				if (this.m_storyBoard != null)
				{
					// Removing the storyboard releases the animated Width, so the direct
					// assignment below takes effect.
					this.m_storyBoard.Remove(this);
				}
				base.Width = base.IsSelected ? MusicBoxTabItem.AnimationMaxWidth : 32.0;
			}
			catch
			{
			}
		}
	}
}
