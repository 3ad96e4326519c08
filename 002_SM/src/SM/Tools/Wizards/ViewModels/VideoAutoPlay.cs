/*
 * Holds the state of a video autoplay option for binding: a two-entry selection where index 0
 * means on and any other index means off, the value kept as the original, a localized text for
 * that original value, and installed and supported flags. Setters go through SetProperty, so bound
 * views get change notices. The original text is announced again whenever the original value is
 * set.
 */
using talnenia.Resources.Resources;
using SMCommon;
using System.Runtime.CompilerServices;

namespace SM.Tools.Wizards.ViewModels
{
    /// <summary>
    /// ViewModel class for video autoplay settings
    /// </summary>
    public class VideoAutoPlay : BindableBase
    {
        #region Variables
        /// <summary>
        /// Backing index for the selection. 0 stands for enabled and any other value for disabled.
        /// </summary>
        private int m_SelectedIndex;

        private bool m_EnabledOriginal;

        private bool m_Installed;

        private bool m_Supported;
        #endregion Variables

        #region Properties
        public int SelectedIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_SelectedIndex; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(ref m_SelectedIndex, value); }
        }

        public bool Enabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return SelectedIndex == 0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SelectedIndex = value ? 0 : 1; }
        }

        public bool EnabledOriginal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_EnabledOriginal; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetProperty(ref m_EnabledOriginal, value);
                // EnabledOriginalText is computed and has no field, so its change is raised here
                // to refresh bound text.
                OnPropertyChanged(() => EnabledOriginalText);
            }
        }

        public string EnabledOriginalText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // When not installed, the text is empty whatever the original value is.
                if (!Installed)
                    return "";
                return m_EnabledOriginal ? Resources.NB_Enabled : Resources.NB_Disabled;
            }
        }

        public bool Installed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Installed; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(ref m_Installed, value); }
        }

        public bool Supported
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Supported; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(ref m_Supported, value); }
        }
        #endregion Properties
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VideoAutoPlay()
        {
            // Both flags start true, so the original text shows a state until Installed is set to
            // false.
            m_Installed = true;
            m_Supported = true;
        }
    }
}
