using System;

namespace Syrofen.LoadBuilder.Calculations
{
	public partial class BillingMeterAggregationEngine
	{
		/// <summary>
		/// Disposes the layer, when there is one, and gives null for the field that held it.
		/// </summary>
		private static object Dispose ( IDisposable disposable )
		{
			if ( disposable != null )
				disposable.Dispose();
			return null;
		}
	}
}
