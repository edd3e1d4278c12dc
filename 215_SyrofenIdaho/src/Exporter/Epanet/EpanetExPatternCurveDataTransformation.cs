#region Imports
using System;

using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.DataObjects;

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
	/// Summary description for EpanetExPatternCurveDataTransformation.
	/// </summary>
	public class EpanetExPatternCurveDataTransformation : EpanetExCollectionDataTransformation
	{
		#region Constructors
		private double m_timeStep;
		private		System.DateTime		m_analysisStartTime;

		/// <summary>
		/// Static and shared by all instances, so the pattern time step and its warning flag carry
		/// over between exports unless they are reset.
		/// </summary>
		internal static double PatternTimeStepInHours          = 0.0;
		internal static bool PatternTimeStepWarningShown 		= false;

        #endregion
        #region Private Methods
        #endregion
    }//end class EpanetExPatternCurveDataTransformation
}//end namespace Syrofen.Idaho.Exporter.Epanet
