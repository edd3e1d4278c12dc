/*
 * Read-only extension of ICatchmentRational: a second, Pre-prefixed pair of time-of-concentration
 * and CArea collections, an outflow criterion with its Target, and a storage estimation method.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICatchmentModifiedRational : ICatchmentRational
	{
		OutflowCriteriaType OutflowCriteria
		{
			get;
		}
		ITimeOfConcentrationCollection PreTimeOfConcentration
		{
			get;
		}
		ICAreaDataCollection PreCArea
		{
			get;
		}
		double Target
		{
			get;
		}
		bool UserDefinedTD
		{
			get;
		}
		double UserDefinedCriticalTD
		{
			get;
		}
		StorageEstimationMethodType MethodType
		{
			get;
		}
	}
}
