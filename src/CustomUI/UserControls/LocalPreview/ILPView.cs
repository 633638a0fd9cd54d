/*
 * Lists what a local preview page needs besides the shared chart configs: the page number, the
 * chosen cabinet and the cabinets to choose from. LPView reads and writes these members.
 */
using DatabaseEntity.dbKSP3;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.LocalPreview
{
    /// <summary>Page Page of the cabinet SelectedCentral, ColumnCount sensors a page.</summary>
    public interface ILPView : IMultiChartConfigView, IChart10ComponentConfig
    {
        int Page { get; set; }
        string SelectedCentral { get; set; }
        /// <summary>
        /// LPView loads this list on each LoadUI and checks SelectedCentral against it.
        /// </summary>
        Task<List<string>> GetCentrals();
    }

    public interface ILPViewEvent
    {
        Task ShowChartDetail(Guid idDevice);
    }
}
