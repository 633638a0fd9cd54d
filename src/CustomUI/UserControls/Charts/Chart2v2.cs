/*
 * Two chart layouts with identical loading code: each hands its IChartDetailConfig to the base
 * LoadMultiUI as both of the first two arguments, together with the saved-time store and the
 * preview events. The two classes differ only in type.
 */
using System.Threading.Tasks;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Base;
using TALVIRIX.DesktopApp.CustomUI.UserControls.LocalPreview;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Charts
{
    /// <summary>The last sensors viewed, ColumnCount (2) side by side.</summary>
    public class Chart2v2 : ChartLayoutBase, IChartLayoutBaseLoadUI
    {
        public Task LoadUI(IChartDetailConfig config, IChartSavedTime chartSavedTime, ILPViewEvent lpViewEvent)
        {
            return LoadMultiUI(config, config, chartSavedTime, lpViewEvent);
        }
    }

    /// <summary>The last sensors viewed, ColumnCount (4) side by side.</summary>
    public class Chart4v2 : ChartLayoutBase, IChartLayoutBaseLoadUI
    {
        public Task LoadUI(IChartDetailConfig config, IChartSavedTime chartSavedTime, ILPViewEvent lpViewEvent)
        {
            return LoadMultiUI(config, config, chartSavedTime, lpViewEvent);
        }
    }
}
