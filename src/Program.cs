/*
 * Starts the desktop application. It reads the configuration, applies its language as the UI
 * culture, then runs the main form. Any exception during startup or the message loop is logged and
 * shown in a message box.
 */
using ClassHelper;

using TALVIRIX.DesktopApp.Configs;
using TALVIRIX.DesktopApp.Views;

using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            try
            {
                var config = ApplicationConfig.GetApplicationConfig();

                var cultureInfo = new CultureInfo(config.Language);
                // Only the UI culture changes, so number and date formatting still follow
                // CurrentCulture.
                Thread.CurrentThread.CurrentUICulture = cultureInfo;

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new frmMain());
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
