/*
 * Converts a set of picked image files into one PDF each, written into the shared output folder.
 * Browsing requires that folder to be set. It then fills two parallel lists, source paths and PDF
 * names, and adds a name row and a progress bar for each file, all indexed from 0. Processing
 * starts a background worker that walks the source list, saves each PDF and sets the progress bar
 * with the same index to full on the UI thread. When the worker ends, the completion handler
 * reports either the error that stopped it or a finished message.
 */
using FirstFloor.ModernUI.Windows.Controls;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ZaldeLix.Pages
{
    /// <summary>
    /// Interaction logic for MultipleImages.xaml
    /// </summary>
    public partial class MultipleImages : UserControl
    {
        #region Variables...

        /// <summary>
        /// Runs the conversion off the UI thread; its two handlers are attached once in the
        /// constructor.
        /// </summary>
        readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Full paths of the selected images; element i pairs with lstDesti[i] and with the
        /// progress bar named "progressBar" + i.
        /// </summary>
        List<string> lstSource = new List<string>();
        List<string> lstDesti = new List<string>();
        string srcFile;
        /// <summary>
        /// Holds the last PDF name computed while browsing; the worker reads names from lstDesti
        /// instead.
        /// </summary>
        string destFile;
        /// <summary>
        /// Counts files added during browsing and gives each progress bar its numeric suffix.
        /// </summary>
        int count = 0;
        /// <summary>
        /// Index of the file being converted, shared by the worker loop, its PDF name lookup and
        /// the progress bar match.
        /// </summary>
        int process = 0;
        /// <summary>
        /// Set by the worker once a file is saved and read by the completion handler to decide on
        /// the success dialog.
        /// </summary>
        bool success = false;

        #endregion
        public MultipleImages()
        {
            InitializeComponent();

            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        #region Browse and Process...
        private void btnBrowseImages_Click(object sender, RoutedEventArgs e)
        {
            // Null and empty both mean no folder was chosen on the output folder page, so nothing
            // is browsed or cleared.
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


                txtStatus.Text = "Browsing Images to Convert...";
                // Lists, rows and counters are reset so a new selection starts again at index 0.
                lstSource.Clear();
                lstDesti.Clear();
                ImagesList.Children.Clear();
                ProgressBarList.Children.Clear();
                process = 0;
                count = 0;
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Multiselect = true;
                dlg.Filter = " Image files (*.bmp, *.jpg, *.jpeg, *.png, *.gif,*.tiff)|*.bmp;*.jpg; *.jpeg; *.png; *.gif; *.tiff";
                // The lists are already cleared at this point, so cancelling the dialog leaves an
                // empty selection rather than the previous one.
                bool? result = dlg.ShowDialog();
                if (result == true)
                {
                    MultipleImageBox.Visibility = Visibility.Hidden;
                    txtFileName.Visibility = Visibility.Visible;

                    foreach (var item in dlg.FileNames)
                    {
                        var imageName = new TextBlock();
                        imageName.Text = item;
                        imageName.Margin = new Thickness(1);
                        imageName.FontSize = 12;
                        ImagesList.Children.Add(imageName);

                        var pb = new ProgressBar();
                        pb.Visibility = Visibility.Visible;
                        // The name carries the index, e.g. the third file gets "progressBar2",
                        // which the worker later matches against.
                        pb.Name = "progressBar" + count;
                        pb.Width = 100;
                        pb.Margin = new Thickness(3.5);
                        pb.Height = 10;
                        pb.Value = 0;
                        pb.Maximum = 100;
                        pb.Minimum = 0;
                        ProgressBarList.Children.Add(pb);
                        count++;
                        srcFile = item;
                        lstSource.Add(item);
                        // Only the file name is kept, so "C:\pics\cat.png" becomes "cat.pdf",
                        // placed directly in the output folder.
                        destFile = System.IO.Path.GetFileNameWithoutExtension(srcFile) + ".pdf";
                        lstDesti.Add(destFile);
                    }
                    txtStatus.Text = "Multiple Images Selected";
                }
            }
        }

        private void btnProcessImages_Click(object sender, RoutedEventArgs e)
        {
            // Calling RunWorkerAsync again while the worker runs would throw, so further clicks
            // are ignored until it finishes.
            if (worker.IsBusy)
            {
                return;
            }
            // Reset so that a success from an earlier run cannot trigger the dialog for this one.
            success = false;
            ImagesProgressBar.Visibility = Visibility.Visible;
            txtProgressStatus.Visibility = Visibility.Visible;
            ProgressBarList.Visibility = Visibility.Visible;
            txtStatus.Text = "Processing Images";
            worker.RunWorkerAsync();
        }
        #endregion
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Restarted at 0 so the index lines up with lstDesti and the progress bar names on
            // every run.
            process = 0;
            foreach (var item in lstSource)
            {
                if (lstSource != null)
                {
                    PdfDocument document = new PdfDocument();
                    document.Pages.Add(new PdfPage());
                    // Each picture gets its own one-page document, drawn from the top-left corner
                    // at the image's own size, scaled down to fit the page when it is larger.
                    XGraphics gfx = XGraphics.FromPdfPage(document.Pages[0]);
                    XImage img = XImage.FromFile(item);
                    // The smaller ratio fits both sides: a 1200 by 600 point image on a 600 by 800
                    // page gives min(0.5, 1.33) = 0.5, while an image smaller than the page keeps
                    // scale 1.
                    double scale = Math.Min(1, Math.Min(gfx.PageSize.Width / img.PointWidth, gfx.PageSize.Height / img.PointHeight));
                    gfx.DrawImage(img, 0, 0, img.PointWidth * scale, img.PointHeight * scale);
                    document.Save(Global.outputPath + "\\" + lstDesti[process]);
                    document.Close();
                    success = true;
                    // Invoke waits for the UI thread, so the lambda reads process before the
                    // increment below changes it.
                    Dispatcher.Invoke(() =>   // this code is required to be run in UI thread.
                    {
                        foreach (ProgressBar element in ProgressBarList.Children)
                        {
                            if (element.Name == "progressBar" + process)
                            {
                                element.Value = 100;
                            }
                        }
                    });
                    process++;
                }
            }
        }
        /// <summary>
        /// Runs on the UI thread after the worker returns or throws, so it can touch the controls
        /// directly.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // success is set only after a file has been saved, so an empty selection ends without
            // a dialog; a failed file ends the run with its error in the status bar.
            ImagesProgressBar.Visibility = Visibility.Hidden;
            if (e.Error != null)
            {
                // Only the exception message is shown; PDFs saved before the failure stay in the
                // output folder.
                txtStatus.Text = e.Error.Message;
            }
            else if (success)
            {

                txtStatus.Text = "Images Converted to PDF";
                new ModernDialog
                {
                    Title = "Message",
                    Content = "Conversion Completed Successfully",
                    MinHeight = 200,
                    MaxHeight = 200,
                    Height = 200
                }.ShowDialog();
            }
        }
    }
}
