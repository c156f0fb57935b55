using System ;
using System.Collections.Generic ;
using System.Windows;
using System.Windows.Controls;
using Temujin.Model;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
	/// <summary>
	/// Style selector of list view.
	/// </summary>
	internal class ListViewItemStyleSelector_101q : StyleSelector
	{
		#region Const

		private const string ThumbnailStyle_101q = "DiskThumbnailMode_101q" ;
		private const string ThumbnailStyle_Video_101q = "DiskThumbnailMode_Video_101q" ;

		#endregion

		#region Public Methods


		/// <summary>
		/// Select style.
		/// </summary>
		/// <param name="item">
		/// List item.
		/// </param>
		/// <param name="container">
		/// The base container.
		/// </param>
		/// <returns>
		/// Selected style or an empty style.
		/// </returns>
		public override Style SelectStyle( object item , DependencyObject container )
		{
			// Null when the container is not inside a ListView, which leaves the style name
			// unused.
			ListView element = ItemsControl.ItemsControlFromItemContainer( container ) as ListView;

			MediaFileProperty attachMedia = item as MediaFileProperty ;

			string selectedStyleName = string.Empty ;
			Style selectedStyle = null ;

			// Items that are not MediaFileProperty get no style name and fall through to an empty
			// style.
			if( attachMedia != null )
			{
				FileType kinds = attachMedia.Type ;
				if( kinds == FileType.Video )
				{
					selectedStyleName = ThumbnailStyle_Video_101q ;
				}
				else
				{
					selectedStyleName = ThumbnailStyle_101q ;
				}
			}
			
			if( element != null && !string.IsNullOrEmpty(selectedStyleName) )
			{
				// FindResource throws when the key is missing, so both style keys must exist in
				// the ListView's resource scope.
				selectedStyle = element.FindResource( selectedStyleName ) as Style ;
			}
			
			// Returns an empty Style rather than null when no resource was found or no name was
			// chosen.
			if( selectedStyle == null )
			{
				selectedStyle = new Style();
			}

			return( selectedStyle ) ;
		}

		#endregion
	}
}
