/*
 * Converts every image found directly in a chosen folder into one PDF per image. The PDFs go into
 * a subfolder of the shared output folder named after the chosen folder. Browsing needs the output
 * folder set, then lists the files with a known image extension, keeping file names and matching
 * PDF names in two parallel lists and showing them in panels. Processing sizes the overall
 * progress bar to the file count and starts a background worker, which rebuilds each full path,
 * saves the PDF and advances the bar by one on the UI thread. An empty list is reported from
 * inside the worker; errors and success are reported by the completion handler.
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
    /// Interaction logic for SingleFolder.xaml
    /// </summary>
    public partial class SingleFolder : UserControl
    {
        // Variables....

        readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// File names only, without the folder; the worker joins each with folderName, and element
        /// i pairs with lstDestiFileNames[i].
        /// </summary>
        List<string> lstFileNames = new List<string>();
        List<string> lstDestiFileNames = new List<string>();
        /// <summary>
        /// Last segment of the chosen path, e.g. "C:\Pics\Holiday" gives "Holiday", used as the
        /// output subfolder name.
        /// </summary>
        string rootFolder;
        string desti;
        /// <summary>
        /// Full path of the chosen folder, read by the worker to locate each image.
        /// </summary>
        string folderName;
        bool success = false;
        /// <summary>
        /// Index of the current file in the worker loop, used to pick the matching PDF name.
        /// </summary>
        int process = 0;


        public SingleFolder()
        {
            InitializeComponent();


            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        private void btnBrowseFolder_Click(object sender, RoutedEventArgs e)
        {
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
                // Old rows are hidden, not removed, so they stay as children of the panels; this
                // runs only when the previous folder gave at least one image.
                if (lstFileNames.Count != 0)
                {
                    lstFileNames.Clear();
                    lstDestiFileNames.Clear();
                    foreach (TextBlock item in folderPanel.Children)
                    {
                        item.Visibility = Visibility.Hidden;
                    }
                    foreach (TextBlock item in filesPanel.Children)
                    {
                        item.Visibility = Visibility.Hidden;
                    }
                }

                txtStatus.Text = "Browsing Folder";

                System.Windows.Forms.FolderBrowserDialog fdb = new System.Windows.Forms.FolderBrowserDialog();
                var result = fdb.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    ImageBoxFolder.Visibility = Visibility.Hidden;
                    folderName = fdb.SelectedPath;
                    GridPanel.Visibility = Visibility.Visible;
                    var textBlock = new TextBlock();
                    textBlock.Text = folderName;
                    textBlock.Margin = new Thickness(1);
                    textBlock.FontSize = 12;
                    folderPanel.Children.Add(textBlock);
                    rootFolder = new DirectoryInfo(folderName).Name;
                    txtStatus.Text = rootFolder + " Folder Selected";
                    DirectoryInfo dir = new DirectoryInfo(folderName);
                    // GetFiles lists only the files directly in the folder, so images in
                    // subfolders are not included.
                    foreach (FileInfo file in dir.GetFiles())
                    {
                        // The comparison ignores case, so "photo.JPG" is read, but "scan.tif" is
                        // skipped.
                        string extension = file.Extension.ToLowerInvariant();
                        if (
                            extension == ".jpeg" ||
                            extension == ".png" ||
                            extension == ".jpg" ||
                            extension == ".gif" ||
                            extension == ".bmp" ||
                            extension == ".tiff")
                        {
                            lstFileNames.Add(file.Name);
                            var fileName = new TextBlock();
                            fileName.Text = file.Name;
                            fileName.Margin = new Thickness(1);
                            fileName.FontSize = 12;
                            filesPanel.Children.Add(fileName);
                            // For example, "beach.png" gives "beach.pdf".
                            desti = System.IO.Path.GetFileNameWithoutExtension(file.Name) + ".pdf";
                            lstDestiFileNames.Add(desti);
                        }
                    }
                }
            }
        }

        private void btnProcessFolder_Click(object sender, RoutedEventArgs e)
        {
            if (worker.IsBusy)
            {
                return;
            }
            txtStatus.Text = "Processing Folder";

            success = false;
            FolderProgressBar.Visibility = Visibility.Visible;
            FolderProgressBar.Minimum = 0;
            FolderProgressBar.Value = 0;
            // Each saved file adds 1 to the bar, so with 4 files it fills in quarter steps; with
            // none, the worker reports the empty case.
            FolderProgressBar.Maximum = lstFileNames.Count;
            worker.RunWorkerAsync();
        }
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Restarted at 0 so it indexes lstDestiFileNames from the first name on every run.
            process = 0;
            foreach (var item in lstFileNames)
            {
                if (lstFileNames != null)
                {
                    PdfDocument document = new PdfDocument();
                    document.Pages.Add(new PdfPage());
                    XGraphics gfx = XGraphics.FromPdfPage(document.Pages[0]);
                    // The path is rebuilt from the folder chosen at browse time plus the stored
                    // name.
                    XImage img = XImage.FromFile(folderName + "\\" + item);
                    // txtStatus belongs to the UI thread, so the worker changes it through the
                    // Dispatcher.
                    Dispatcher.Invoke(() => { txtStatus.Text = "Processing" + item; });
                    // A picture larger than the page is scaled down to fit it, keeping its proportions.
                    double scale = Math.Min(1, Math.Min(gfx.PageSize.Width / img.PointWidth, gfx.PageSize.Height / img.PointHeight));
                    gfx.DrawImage(img, 0, 0, img.PointWidth * scale, img.PointHeight * scale);
                    // To check if folder exist or not...
                    if (!Directory.Exists(Global.outputPath + "\\" + rootFolder))
                    {
                        // CreateDirectory also creates any missing parent folders of the
                        // subfolder.
                        Directory.CreateDirectory(Global.outputPath + "\\" + rootFolder);
                    }


                    // Saved as output\rootFolder\name.pdf, e.g. "D:\out\Holiday\beach.pdf".
                    document.Save(Global.outputPath + "\\" + rootFolder + "\\" + lstDestiFileNames[process]);
                    document.Close();

                    success = true;
                    // Increments from the current value, so after the last file the bar reaches
                    // Maximum.
                    Dispatcher.Invoke(() => { FolderProgressBar.Value = FolderProgressBar.Value + 1; });
                    process++;
                }
            }
            // With no images the loop does nothing and success stays false, so the completion
            // handler shows no dialog and this branch informs the user instead.
            if (lstFileNames.Count == 0)
            {
                Dispatcher.Invoke(() =>
                {
                    FolderProgressBar.Visibility = Visibility.Hidden;
                    // ShowDialog is modal and Invoke waits for it, so the worker stays here until
                    // the message is closed, and only then does completion run.
                    new ModernDialog
                    {
                        Title = "Message",
                        Content = "No Files to Process",
                        MinHeight = 200,
                        MaxHeight = 200,
                        Height = 200
                    }.ShowDialog();
                    txtStatus.Text = "Select Folder to Convert files to PDF";
                });

            }
        }
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // A failed file ends the run with its error in the status bar; the dialog is reached
            // only after at least one file has been saved.
            if (e.Error != null)
            {
                // PDFs saved before the failure stay in the output subfolder, and the progress bar
                // stays at its last value.
                txtStatus.Text = e.Error.Message;
            }
            else if (success)
            {
                // The progress bar is left visible at its final value here; only the empty case
                // hides it.
                txtStatus.Text = "Folder Files Converted to PDF";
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
