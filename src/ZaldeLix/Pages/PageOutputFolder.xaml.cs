/*
 * Lets the user pick the output folder and stores it in the shared static path, which the
 * conversion pages check before they allow browsing.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZaldeLix.Pages
{
    /// <summary>
    /// Interaction logic for PageOutputFolder.xaml
    /// </summary>
    public partial class PageOutputFolder : UserControl
    {
        public PageOutputFolder()
        {
            InitializeComponent();
        }

        private void btnBrowseFolders_Click(object sender, RoutedEventArgs e)
        {
            txtStatus.Text = "Browsing Folder";
            System.Windows.Forms.FolderBrowserDialog fdb = new System.Windows.Forms.FolderBrowserDialog();
            var result = fdb.ShowDialog();
            // On cancel, the earlier value of Global.outputPath is kept unchanged.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                txtOutputPath.Text = fdb.SelectedPath;
                txtStatus.Text = "Output Path=" + fdb.SelectedPath;
                Global.outputPath = fdb.SelectedPath;
            }
        }




    }
}
