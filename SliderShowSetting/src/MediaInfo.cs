/*
 * Holds one media entry (number, title, file name, path and duration, all strings) plus four
 * Visibility flags for a WPF view. Every property setter raises PropertyChanged with its own name
 * so bound controls refresh. The constructor fills the fields directly and raises nothing.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Bravenia.UI.SliderShowSetting
{
    public class MediaInfo : INotifyPropertyChanged
    {
        private string filename;
        private string titlename;
        private string filepath;
        private string duration;
        private string no;

        public Visibility visi
        {
            get { return this.m_visi; }
            set
            {
                this.m_visi = value;
                NotifyPropertyChanged("visi");
            }
        }
        /// <summary>
        /// Starts Hidden, as do m_Frontvisi and m_TextBoxVisi.
        /// </summary>
        private Visibility m_visi = Visibility.Hidden;

        public Visibility Frontvisi
        {
            get { return this.m_Frontvisi; }
            set
            {
                this.m_Frontvisi = value;
                NotifyPropertyChanged("Frontvisi");
            }
        }
        private Visibility m_Frontvisi = Visibility.Hidden;

        public Visibility TextBlockVisi
        {
            get { return this.m_TextBlockVisi; }
            set
            {
                this.m_TextBlockVisi = value;
                NotifyPropertyChanged("TextBlockVisi");
            }
        }
        /// <summary>
        /// Has no initializer, so it starts at the enum's default value, Visible, while TextBoxVisi
        /// starts Hidden.
        /// </summary>
        private Visibility m_TextBlockVisi;

        public Visibility TextBoxVisi
        {
            get { return this.m_TextBoxVisi; }
            set
            {
                this.m_TextBoxVisi = value;
                NotifyPropertyChanged("TextBoxVisi");
            }
        }
        private Visibility m_TextBoxVisi = Visibility.Hidden;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns the backing fields rather than the properties, so no change notifications fire
        /// during construction; the visibility flags keep their initial values.
        /// </summary>
        public MediaInfo(string No, string Title, string FileName, string FilePath, string Duration)
        {
            no = No;
            titlename   = Title;
            filename    = FileName;
            filepath    = FilePath;
            duration    = Duration;
        }

        /// <summary>
        /// The string passed to NotifyPropertyChanged in each setter must match the property name
        /// exactly, or bindings on that property will not update after a change.
        /// </summary>
        public string No
        {
            set
            {
                this.no = value;
                NotifyPropertyChanged("No");
            }
            get { return this.no; }
        }

        public string TitleName
        {
            set
            {
                this.titlename = value;
                NotifyPropertyChanged("TitleName");
            }
            get { return this.titlename; }
        }

        public string FileName
        {
            set
            {
                this.filename = value;
                NotifyPropertyChanged("FileName");
            }
            get { return this.filename; }
        }

        public string FilePath
        {
            set
            {
                this.filepath = value;
                NotifyPropertyChanged("FilePath");
            }
            get { return this.filepath; }
        }

        public string Duration
        {
            set
            {
                this.duration = value;
                NotifyPropertyChanged("Duration");            
            }
            get { return this.duration; }
        }

        /// <summary>
        /// Skips raising when no handler is attached, as invoking a null delegate would throw.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
