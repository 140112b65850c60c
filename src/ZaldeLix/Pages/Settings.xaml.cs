using System.Windows.Controls;

namespace ZaldeLix.Pages
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this page has no behaviour of its own.
        /// </summary>
        public Settings()
        {
            InitializeComponent();
        }
    }
}
