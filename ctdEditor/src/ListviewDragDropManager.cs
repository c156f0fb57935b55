/*
 * Builds the translucent drag image shown while list items are dragged: a rounded backing
 * rectangle, stacked thumbnails each offset by 4 pixels, a count badge when more than one item is
 * dragged, and an optional copy-state icon. Callers set the sizes with SetImageHeightAndWidth and
 * the icon state with DragAdornerCopy before calling InitializeDragAdornerOnListview, which reads
 * those fields. That method returns the same VisualBrush instance on every call and only replaces
 * its Visual, so anyone holding an earlier result sees the newest content.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// This class manages the draggingVisual in ContentsList
    /// </summary>
    class ListviewDragDropManager
    {
        /// <summary>
        /// Pack URIs of the two icons; InitializeDragAdornerOnListview loads the first when
        /// m_canCopy is 1 and the second when it is 2.
        /// </summary>
        private const String CanCopy_URISOURCE = "pack://application:,,,/res/icon-select-exclusive.png";
        private const String DonotCopy_URISOURCE = "pack://application:,,,/res/no_disc_space_icon.png";

        /// <summary>
        /// Read only when the drag visual is built, so a change made through DragAdornerCopy shows
        /// up on the next InitializeDragAdornerOnListview call, not on a visual already built.
        /// </summary>
        private int m_canCopy = 0; //0:none; 1:can copy; 2:donot copy;
        private double m_imageHeight;
        private double m_imageWidth;
        private double m_borderValue;
        /// <summary>
        /// A single brush created once per manager; each build assigns a new Grid to its Visual
        /// rather than creating a new brush.
        /// </summary>
        private VisualBrush visualBrush = new VisualBrush();   //contents will display in this brush

        private BrushConverter bc = new BrushConverter();
        private ThicknessConverter tc = new ThicknessConverter();
        /// <summary>
        /// Kept as a field, so each build overwrites the Image objects from the previous one at the
        /// same indices.
        /// </summary>
        private Image[] image = new Image[4];   //supoort four images

        public ListviewDragDropManager()
        {

        }

        /// <summary>
        /// Whether display sybol in the dragvisual
        /// </summary>
        /// <param name="canCopy">0:none; 1:can copy; 2:donot copy</param>
        public void DragAdornerCopy(int canCopy)
        {
            // Stores the value without checking it; any value other than 0 makes the builder add
            // the icon border.
            m_canCopy = canCopy;
        }
        /// <summary>
        /// Sets the height and width of each image in dragvisual
        /// </summary>
        /// <param name="height"></param>
        /// <param name="width"></param>
        /// <param name="value"></param>
        public void SetImageHeightAndWidth(double height, double width, double value)
        {
            // These three values feed every size in the built visual, so they must be set before
            // InitializeDragAdornerOnListview; until then they are 0.
            m_imageHeight = height;
            m_imageWidth = width;
            m_borderValue = value;
        }
        /// <summary>
        /// To initialize the dragvisual while the contents selected in ContentsList
        /// </summary>
        /// <param name="bitmapSource"></param>
        /// <param name="imageNum"></param>
        /// <returns></returns>
        public VisualBrush InitializeDragAdornerOnListview(BitmapSource[] bitmapSource, String imageNum)
        {
            //to display the selected contents
            Grid content = new Grid();
            // The grid is the brush's visual; its children are stacked in the order added, so
            // later children draw on top of earlier ones.
            content.Background = Brushes.Transparent;
            content.HorizontalAlignment = HorizontalAlignment.Center;
            content.VerticalAlignment = VerticalAlignment.Center;

            // An invisible square m_borderValue wide and high, so the grid is at least that large
            // even when the thumbnails are smaller.
            Rectangle borderFillingRect = new Rectangle();
            borderFillingRect.Fill = Brushes.Transparent;
            borderFillingRect.Width = m_borderValue;
            borderFillingRect.Height = m_borderValue;

            Rectangle contentsBorder = new Rectangle();
            contentsBorder.Width = m_borderValue;
            contentsBorder.Fill = bc.ConvertFromInvariantString("#809dd5f3") as SolidColorBrush;//brush is translucent
            contentsBorder.RadiusX = 4;
            contentsBorder.RadiusY = 4;
            contentsBorder.VerticalAlignment = VerticalAlignment.Top;
            // The backing rectangle is 10 pixels taller than one full-size thumbnail, for example
            // 70 for a 60-pixel image height.
            contentsBorder.Height = m_imageHeight + 10;

            content.Children.Add(borderFillingRect);
            content.Children.Add(contentsBorder);

            //to display the image
            int imageNumInt = 0;
            // The text is parsed twice; text that is not a number makes Convert.ToInt32 throw a
            // FormatException, and counts above 4 are treated as 4 when sizing the thumbnails.
            imageNumInt = Convert.ToInt32(imageNum) > 4 ? 4 : Convert.ToInt32(imageNum);
            // Thumbnails are added in array order and the loop stops at the first null entry, so
            // entries after a null are ignored.
            for (int i = 0; i < bitmapSource.Length; i++)
            {
                if (bitmapSource[i] == null)
                {
                    break;
                }

                image[i] = new Image();
                image[i].Source = bitmapSource[i];
                // Each extra item shrinks every thumbnail by 4 pixels so the stack fits: with
                // imageNum "3" and an image width of 60, each thumbnail is 60 - 2 * 4 = 52 wide.
                image[i].Width = m_imageWidth - (imageNumInt - 1) * 4;
                image[i].Height = m_imageHeight - (imageNumInt - 1) * 4;

                Border imageBorder = new Border();
                imageBorder.Background = Brushes.Transparent;

                imageBorder.BorderThickness = (Thickness)tc.ConvertFromInvariantString("1,1,0,0");
                Thickness thickness = new Thickness();
                // Item i is shifted 4 pixels right and down per index, starting 7 pixels from the
                // top, giving top margins of 7, 11 and 15 for three items.
                thickness.Left = i * 4;
                thickness.Top = i * 4 + 7;
                thickness.Bottom = 0;
                thickness.Right = 0;
                imageBorder.VerticalAlignment = VerticalAlignment.Top;
                imageBorder.Margin = thickness;

                imageBorder.Width = m_imageWidth - (imageNumInt - 1) * 4;
                imageBorder.Height = m_imageHeight - (imageNumInt - 1) * 4;
                imageBorder.Child = image[i];

                // Each image border is added after the backing rectangles, so thumbnails draw
                // above them and each later thumbnail draws over the earlier ones.
                content.Children.Add(imageBorder);
            }

            //to display the total seleceted contents on the right corner
            if (imageNumInt > 1)
            {
                // The badge shows the caller's original text, not the clamped count, so "7" is
                // still displayed even though sizing used 4.
                TextBlock textImageNum = new TextBlock();
                textImageNum.HorizontalAlignment = HorizontalAlignment.Center;
                textImageNum.VerticalAlignment = VerticalAlignment.Center;
                textImageNum.TextAlignment = TextAlignment.Center;
                textImageNum.Background = Brushes.Transparent;
                textImageNum.Foreground = bc.ConvertFromInvariantString("White") as SolidColorBrush;
                textImageNum.Text = imageNum;

                Border numBackground = new Border();
                numBackground.Background = bc.ConvertFromInvariantString("Blue") as SolidColorBrush;
                numBackground.Child = textImageNum;

                Border numBorder = new Border();
                numBorder.Width = 24;
                numBorder.Height = 24;
                numBorder.Background = Brushes.Transparent;
                numBorder.BorderBrush = bc.ConvertFromInvariantString("#FFF0F0F0") as SolidColorBrush;
                numBorder.BorderThickness = (Thickness)tc.ConvertFromInvariantString("2");
                numBorder.Margin = (Thickness)tc.ConvertFromInvariantString("0,0,0,0");
                numBorder.Child = numBackground;

                content.Children.Add(numBorder);
            }

            //to dispaly symbol
            if (m_canCopy != 0)
            {
                // The icon sits below the backing rectangle and two thirds across it: with
                // m_borderValue 90 and an image height of 60, its margin is left 60 and top 70 +
                // 10 = 80.
                Border copyOrNotBorder = new Border();
                copyOrNotBorder.Background = Brushes.Transparent;
                copyOrNotBorder.Width = 24;
                copyOrNotBorder.Height = 24;
                Thickness copyOrNotThickness = new Thickness();
                copyOrNotThickness.Left = (contentsBorder.Width) / 3 * 2;
                copyOrNotThickness.Top = contentsBorder.Height + 10;
                copyOrNotThickness.Bottom = 0;
                copyOrNotThickness.Right = 0;
                copyOrNotBorder.Margin = copyOrNotThickness;

                Image copyOrNotImage = new Image();
                copyOrNotImage = new Image();
                BitmapImage bitmapImage = new BitmapImage();

                // The UriSource is set between BeginInit and EndInit because BitmapImage only
                // loads its source when initialization ends.
                bitmapImage.BeginInit();
                if (m_canCopy == 1)
                {
                    bitmapImage.UriSource = new Uri(CanCopy_URISOURCE);
                }
                else if (m_canCopy == 2)
                {
                    bitmapImage.UriSource = new Uri(DonotCopy_URISOURCE);
                }
                bitmapImage.EndInit();

                copyOrNotImage.Stretch = Stretch.Fill;
                copyOrNotImage.Source = bitmapImage;
                copyOrNotBorder.Child = copyOrNotImage;
                content.Children.Add(copyOrNotBorder);
            }

            //display the brush
            visualBrush.Visual = content;

            return visualBrush;
        }
    }
}
