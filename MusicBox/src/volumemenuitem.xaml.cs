/*
 * A menu item that hosts a volume slider from its template and exposes the slider's value as
 * Value. The slider is found by name when the template applies, registered with the shared volume
 * control, and focused once the item loads. Without a slider, Value falls back on the muting flag.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Bravenia.UI.MusicBox
{
	[DefaultEvent("ValueChanged"), DefaultProperty("Value"), TemplatePart(Name = "PART_SLIDER", Type = typeof(Slider))]
	public class VolumeMenuItem : MenuItem, IComponentConnector
	{
		private const string PART_SLIDER = "PART_SLIDER";

		public static readonly RoutedEvent ValueChangedEvent = RangeBase.ValueChangedEvent.AddOwner(typeof(VolumeMenuItem));

		public static readonly DependencyProperty ValueProperty = RangeBase.ValueProperty.AddOwner(typeof(VolumeMenuItem));

		public static readonly DependencyProperty IsMutingProperty = DependencyProperty.Register("IsMuting", typeof(bool), typeof(VolumeMenuItem), new PropertyMetadata(false));

		private Slider m_slider;

		private bool _contentLoaded;

		public VolumeMenuItem()
		{
			this.InitializeComponent();
			this.Loaded += new RoutedEventHandler(this.VolumeMenuItem_Loaded);
		}

		private void VolumeMenuItem_Loaded(object sender, RoutedEventArgs e)
		{
			if (this.m_slider != null)
			{
				this.m_slider.Focus();
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			if (this.m_slider == null)
			{
				// The lookup runs only while no slider is held, so the first slider found is kept.
				this.m_slider = (this.Template.FindName("PART_SLIDER", this) as Slider);
			}
			if (this.m_slider != null)
			{
				VolumeControl.Instance.RegisteVolumeObserver(null, this.m_slider);
			}
		}

		public event RoutedPropertyChangedEventHandler<double> ValueChanged
		{
			add
			{
				base.AddHandler(VolumeMenuItem.ValueChangedEvent, value);
			}
			remove
			{
				base.RemoveHandler(VolumeMenuItem.ValueChangedEvent, value);
			}
		}

		public double Value
		{
			get
			{
				// With no slider the value reflects mute only: IsMuting true gives 0 and false
				// gives 100. The setter ignores values in that state.
				if (this.m_slider == null)
				{
					if (this.IsMuting)
					{
						return 0.0;
					}
					return 100.0;
				}
				else
				{
					return (double)this.m_slider.GetValue(RangeBase.ValueProperty);
				}
			}
			set
			{
				if (this.m_slider != null)
				{
					this.m_slider.SetValue(RangeBase.ValueProperty, value);
				}
			}
		}

		public bool IsMuting
		{
			get
			{
				return (bool)base.GetValue(VolumeMenuItem.IsMutingProperty);
			}
			set
			{
				base.SetValue(VolumeMenuItem.IsMutingProperty, value);
			}
		}

		public Slider VolumeSilder
		{
			get
			{
				return this.m_slider;
			}
		}

		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (this._contentLoaded)
			{
				return;
			}
			this._contentLoaded = true;
			Application.LoadComponent(this, new Uri("/MusicBox;component/musicboxcontrol/volumemenuitem/volumemenuitem.xaml", UriKind.Relative));
		}

		[DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			// Every id only marks the content as loaded; no fields or handlers are wired from
			// markup.
			this._contentLoaded = true;
		}
	}
}
