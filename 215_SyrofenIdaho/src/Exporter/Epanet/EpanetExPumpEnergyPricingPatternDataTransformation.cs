#region Imports
using System;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Utilities;
using Syrofen.Support.Diagnostics;
using Syrofen.Support.Diagnostics.Logging;
using Syrofen.Framework.Logging;

#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExPumpEnergyPricingPatternDataTransformation.
	/// </summary>
	public sealed class EpanetExPumpEnergyPricingPatternDataTransformation : DataTransformationBase
	{
		private double m_timeStep;
		private		System.DateTime		m_analysisStartTime;

		/// <summary>
		/// Shared across instances and reset by EpanetExDirectedNodeToLinkTrigger so that only one
		/// demand charge is exported per run.
		/// </summary>
		internal static bool DemandChargeExported				    = false;
		/// <summary>
		/// Also reset per trigger, so the warning about exporting only one demand charge is shown
		/// at most once in each run.
		/// </summary>
		internal static bool OnlyOneDemandChargeExportedWarningShown 	= false;
	}//end class EpanetExPumpEnergyPricingPatternDataTransformation

}//end namespace Syrofen.Idaho.Exporter.Epanet
