namespace Syrofen.Framework.Windows.Forms.Steema.Components
{
	/// <summary>
	/// The members of ChartControl that InitializeChart and the graph viewers call and that each
	/// kind of chart overrides: the plain control builds no axes or series of its own.
	/// </summary>
	public partial class ChartControl
	{
		/// <summary>
		/// Gets if the control supports the animation indicator.
		/// </summary>
		public virtual bool SupportsAnimationIndicator
		{
			get { return false; }
		}

		protected virtual void InitializeChartAxes()
		{
		}

		protected virtual void InitializeChartSeries()
		{
		}
	}
}
