using System.Windows;
using System.Windows.Controls;

namespace ImageToPDFConversion.Pages
{
    /// <summary>
    /// Interaction logic for PageWebLink.xaml
    /// </summary>
    public partial class PageWebLink : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this page has no behaviour of its own.
        /// </summary>
        public PageWebLink()
        {
            InitializeComponent();
        }


    }
}
