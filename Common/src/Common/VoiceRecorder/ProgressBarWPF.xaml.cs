using System.Windows.Controls;

namespace AltaNex.NET.VoiceRecorder
{
    /// <summary>
    /// VU meter of the recording panel: Vu.Value is the input level in percent.
    /// </summary>
    public partial class ProgressBarWPF : UserControl
    {
        public ProgressBarWPF()
        {
            InitializeComponent();
        }
    }
}
