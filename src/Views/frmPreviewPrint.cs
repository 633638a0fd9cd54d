/*
 * Shows one prepared bitmap in a print preview and lets the user print it and change printer,
 * paper size and orientation. The caller must pass a PreviewPrintData through LoadUI before the
 * form loads, because the Load handler and Refresh read its PrinterSettings. Each settings change
 * writes into that shared object and then calls Refresh, which copies the settings onto the print
 * document and redraws the preview.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.Components;
using TALVIRIX.DesktopApp.CustomUI.Views;
using System.Linq;

namespace TALVIRIX.DesktopApp.Views
{
    public partial class frmPreviewPrint : frmBase2
    {
        PreviewPrintData _previewPrintData;

        public frmPreviewPrint()
        {
            InitializeComponent();
        }

        public void LoadUI(PreviewPrintData previewPrintData)
        {
            _previewPrintData = previewPrintData;
            Refresh();
        }

        private void tButtonNotFocus_print_Click(object sender, System.EventArgs e)
        {
            printDocument1.PrintController = new StandardPrintController(); // the preview leaves its own controller on the document
            printDocument1.Print();
        }

        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            if (DesignMode)
                return;

            // Places the bitmap's corner at the page origin; HasMorePages is left false, so each
            // job prints a single page.
            e.Graphics.DrawImage(_previewPrintData.BitmapPage, 0, 0);
        }

        private void tButtonNotFocus1_settingPrint_Click(object sender, System.EventArgs e)
        {
            printDialog1.PrinterSettings = _previewPrintData.PrinterSettings;
            if (printDialog1.ShowDialog() == DialogResult.Cancel)
                return;

            // Reached only when the dialog was not cancelled, so the chosen printer is written
            // back to the shared data before the preview is rebuilt.
            _previewPrintData.PrinterSettings = printDialog1.PrinterSettings;
            Refresh();
        }

        public override void Refresh()
        {
            base.Refresh();
            printDocument1.PrinterSettings = _previewPrintData.PrinterSettings;
            // Page settings come after the printer settings so the chosen paper and orientation
            // reach the document; InvalidatePreview then makes the control run PrintPage again.
            printDocument1.DefaultPageSettings = _previewPrintData.PrinterSettings.DefaultPageSettings;
            printPreviewControl1.Document = printDocument1;
            printPreviewControl1.InvalidatePreview();
        }

        private void tButtonNotFocus1_Click_1(object sender, System.EventArgs e)
        {
            printPreviewDialog1.Document = printDocument1;
            printPreviewDialog1.ShowDialog();
        }

        private void frmPreviewPrint_Load(object sender, System.EventArgs e)
        {
            panel_paperSize.AutoScroll = true;
            // Adds one button per paper size the printer reports; each click handler captures its
            // own ps and makes it the default size.
            foreach (PaperSize ps in _previewPrintData.PrinterSettings.PaperSizes)
            {
                var bt = new Button()
                {
                    Text = ps.PaperName,
                    Dock = DockStyle.Left,
                    Tag = ps
                };

                bt.Click += (s, ee) =>
                {
                    _previewPrintData.PrinterSettings.DefaultPageSettings.PaperSize = ps;
                    Refresh();
                };


                panel_paperSize.Controls.Add(bt);
            }
        }

        private void tButtonNotFocus2_Click(object sender, System.EventArgs e)
        {
            _previewPrintData.PrinterSettings.DefaultPageSettings.Landscape = !_previewPrintData.PrinterSettings.DefaultPageSettings.Landscape;
            Refresh();
        }
    }

    public class PreviewPrintData
    {
        public System.Drawing.Bitmap BitmapPage { get; set; }
        public PrinterSettings PrinterSettings { get; set; }

        public PreviewPrintData()
        {
            PrinterSettings = new PrinterSettings();
            PrinterSettings.DefaultPageSettings.Landscape = true;
            // When the printer lists no A4 entry, a custom A4 of 827 by 1169 hundredths of an inch
            // is used instead.
            PrinterSettings.DefaultPageSettings.PaperSize = PrinterSettings.PaperSizes.Cast<PaperSize>().FirstOrDefault(q => q.Kind == PaperKind.A4 || q.PaperName == "A4") ?? new PaperSize(PaperKind.A4.ToString(), 827, 1169);
        }
    }
}
