using System.Windows.Controls;

namespace ZaldeLix.Pages
{
    /// <summary>
    /// Interaction logic for TestRoot.xaml
    /// </summary>
    public partial class TestRoot : UserControl
    {
        public TestRoot()
        {
            InitializeComponent();
        }
    }
}
