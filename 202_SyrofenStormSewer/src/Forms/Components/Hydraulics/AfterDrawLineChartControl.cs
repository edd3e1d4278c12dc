/*
 * A line chart control whose override hides every series passed to the base class's pre-refresh
 * settings hook.
 */
using Steema.TeeChart.Styles;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Components;

namespace Syrofen.StormSewer.Forms.Components.Hydraulics
{
    public class AfterDrawLineChartControl : LineChartControl
    {
        #region Base variable overrides

        protected override void ApplyCustomSeriesSettingsBeforeRefresh(ref Series series, IGraphSeriesModel graphSeriesModel)
        {
            // Each series is made invisible whatever its graph series model holds.
            series.Visible = false;
        }

        #endregion Base variable overrides
    }
}
