/*
 * Exposes, as a bindable Visibility, whether the shuffle option is shown: Visible only for the
 * PMW_SDVD disc format, Collapsed for every other format.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Bravenia.UI.SliderShowSetting
{
    public class ShowShufCheckBox : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private Model.DISC_FORMAT m_currentFormat = Model.DISC_FORMAT.NONE;
        private Visibility m_shufvisi = Visibility.Collapsed;

        /// <summary>
        /// Sets shufvisi through its property, which raises PropertyChanged, though no handler can
        /// be attached yet during construction.
        /// </summary>
        public ShowShufCheckBox(Model.DISC_FORMAT discFormat)
        {
            m_currentFormat = discFormat;
            if (m_currentFormat == Model.DISC_FORMAT.PMW_SDVD)
            {
                shufvisi = Visibility.Visible;
            }
        }

        public Visibility shufvisi
        {
            set
            {
                this.m_shufvisi = value;
                NotifyPropertyChanged("shufvisi");
            }
            get { return this.m_shufvisi; }
        }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
