/*
 * Shows one page of chart panels for a chosen cabinet and adds a cabinet drop-down to the base
 * layout's header. LoadUI must run first. It stores the config, replaces a selected cabinet that
 * is missing from the current list, fills the drop-down and then loads the charts through the base
 * class. Each later pick in the drop-down goes through SelectCentral, which reloads the devices
 * and returns to the current time position.
 */
using ClassHelper;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Base;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.LocalPreview
{
    /// <summary>Page Page of a cabinet: its sensors (ColumnCount a page) side by side; the cabinet is chosen above.</summary>
    public class LPView : ChartLayoutBase
    {
        private readonly ComboBox comboCentral;
        /// <summary>
        /// Set while LoadUI fills the drop-down, so the SelectedIndexChanged events it causes do
        /// not load the charts a second time.
        /// </summary>
        private bool isFilling;

        public LPView()
        {
            comboCentral = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120, Margin = new Padding(6, 4, 6, 0) };
            // OnCentralChanged catches and reports its own errors, so no exception escapes this
            // async event handler.
            comboCentral.SelectedIndexChanged += async (s, e) => await OnCentralChanged();
            var label = new Label { Text = "Tủ (Cabinet):", AutoSize = true, Margin = new Padding(6, 8, 0, 0) };
            HeaderPanel.Controls.Add(label);
            HeaderPanel.Controls.Add(comboCentral);
            // Puts the label and the box at the front of the header, ahead of the controls the
            // base class placed there.
            HeaderPanel.Controls.SetChildIndex(label, 0);
            HeaderPanel.Controls.SetChildIndex(comboCentral, 1);
        }

        public ILPView ViewConfig { get; private set; }
        /// <summary>
        /// Empty until LoadUI sets the config. For example, Page 3 gives "LP3".
        /// </summary>
        protected override string Title => ViewConfig == null ? "" : $"LP{ViewConfig.Page}";

        public async Task LoadUI(ILPView config, ILPViewEvent lpViewEvent, IChartSavedTime chartSavedTime)
        {
            ViewConfig = config;
            var centrals = await config.GetCentrals();
            // A cabinet that is no longer listed is replaced by the first one. With no cabinets,
            // SelectedCentral becomes null and the drop-down stays empty.
            if (config.SelectedCentral == null || !centrals.Contains(config.SelectedCentral))
            {
                config.SelectedCentral = centrals.Count > 0 ? centrals[0] : null;
            }
            isFilling = true;
            comboCentral.Items.Clear();
            comboCentral.Items.AddRange(centrals.ToArray());
            comboCentral.SelectedItem = config.SelectedCentral;
            isFilling = false;
            await LoadMultiUI(config, config, chartSavedTime, lpViewEvent);
        }

        /// <summary>Shows the same page of another cabinet.</summary>
        public async Task SelectCentral(string central)
        {
            ViewConfig.SelectedCentral = central;
            await LoadDevices();
            // Reloads at the same top time and online mode, so switching cabinets keeps the time
            // window.
            await GoToTime(TopTime, IsOnline);
        }

        private async Task OnCentralChanged()
        {
            // Ignores changes made while the box is being filled, changes before LoadUI, and an
            // empty selection.
            if (isFilling || ViewConfig == null || comboCentral.SelectedItem == null) return;
            try
            {
                await SelectCentral((string)comboCentral.SelectedItem);
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                DialogHelper.Error(ex.Message);
            }
        }
    }
}
