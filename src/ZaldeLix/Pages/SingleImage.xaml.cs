/*
 * Converts one picked image into a one-page PDF in the shared output folder. Browsing requires
 * that folder to be set, previews the image and stores its path and PDF name in fields. Processing
 * hands those two values to a background worker as an argument array. The worker saves the PDF,
 * and the completion handler then shows an error, a success message or a prompt to pick an image.
 */
using FirstFloor.ModernUI.Windows.Controls;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ZaldeLix.Pages
{
    /// <summary>
    /// Interaction logic for SingleImage.xaml
    /// </summary>
    public partial class SingleImage : UserControl
    {
        // variables...
        readonly BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// Null until an image is chosen; a null path makes the worker skip conversion.
        /// </summary>
        string srcFile;
        string destFile;
        /// <summary>
        /// Set by the worker after saving; the completion handler shows the dialog only when it is
        /// true.
        /// </summary>
        bool success = false;
        public SingleImage()
        {
            InitializeComponent();

            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        private void btnBrowseImage_Click(object sender, RoutedEventArgs e)
        {
            // Null and empty both mean no output folder was chosen, so the file dialog is not
            // opened.
            if (Global.outputPath == "" || Global.outputPath == null)
            {
                txtStatus.Text = "Select Output Folder First";
                new ModernDialog
                {
                    Title = "Message",
                    Content = "Select Output Folder First",
                    MinHeight = 200,
                    MaxHeight = 200,
                    Height = 200
                }.ShowDialog();
            }
            else
            {
                txtStatus.Text = "Browsing Image to Convert...";
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = " Image files (*.bmp, *.jpg, *.jpeg, *.png, *.gif,*.tiff)|*.bmp;*.jpg; *.jpeg; *.png; *.gif; *.tiff";
                bool? result = dlg.ShowDialog();
                if (result == true)
                {
                    // Shows a preview of the picked file before any conversion.
                    SingleImageBox.Source = new BitmapImage(new Uri(dlg.FileName));
                    srcFile = dlg.FileName;
                    // For example, "C:\pics\cat.jpg" gives "cat.pdf", saved directly in the output
                    // folder.
                    destFile = System.IO.Path.GetFileNameWithoutExtension(srcFile) + ".pdf";
                    txtStatus.Text = srcFile + " Image Selected";
                }
            }
        }

        private void btnProcessImage_Click(object sender, RoutedEventArgs e)
        {
            // Calling RunWorkerAsync while busy would throw, so extra clicks are ignored.
            if (worker.IsBusy)
            {
                return;
            }
            txtStatus.Text = "Processing Image";
            success = false;
            // The values are placed in the array at click time, so browsing again during a run
            // does not change what is converted.
            worker.RunWorkerAsync(new string[] { srcFile, destFile });
            ImageProgressBar.Visibility = Visibility.Visible;
            txtStatus.Text = "Converting to PDF...";
        }
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Index 0 is the source path and index 1 the PDF name, in the order built by the click
            // handler.
            string src = (e.Argument as string[])[0];
            string dest = (e.Argument as string[])[1];
            // Without a selection src is null, nothing is written and success stays false, which
            // leads to the prompt in the completion handler.
            if (src != null)
            {
                PdfDocument document = new PdfDocument();
                document.Pages.Add(new PdfPage());
                XGraphics gfx = XGraphics.FromPdfPage(document.Pages[0]);
                XImage img = XImage.FromFile(src);
                // A picture larger than the page is scaled down to fit it, keeping its proportions.
                double scale = Math.Min(1, Math.Min(gfx.PageSize.Width / img.PointWidth, gfx.PageSize.Height / img.PointHeight));
                gfx.DrawImage(img, 0, 0, img.PointWidth * scale, img.PointHeight * scale);
                // A failure while loading or saving reaches the completion handler as e.Error.
                document.Save(Global.outputPath + "\\" + dest);
                document.Close();
                success = true;
            }
        }
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The progress bar is hidden in every case; the message is shown only when the file was
            // written, and the error is shown in the status bar when the conversion failed.
            ImageProgressBar.Visibility = Visibility.Hidden;
            if (e.Error != null)
            {
                txtStatus.Text = e.Error.Message;
            }
            else if (success)
            {
                txtStatus.Text = "Image Converted to PDF";
                new ModernDialog
                {
                    Title = "Message",
                    Content = "Conversion Completed Successfully",
                    MinHeight = 200,
                    MaxHeight = 200,
                    Height = 200
                }.ShowDialog();
            }
            else
            {
                txtStatus.Text = "Select Image to Convert to PDF";
            }
        }
    }
}
