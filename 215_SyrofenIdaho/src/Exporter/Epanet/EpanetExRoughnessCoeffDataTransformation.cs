#region Imports

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Converts roughness coefficients based on type 
	/// (e.g., converts all C for DW to mm of roughness) and from among various units.
	/// </summary>
	public sealed class EpanetExRoughnessCoeffDataTransformation : DataTransformationBase
	{
		private int m_roughnessVal;
		#region Constructors
		
		#endregion
		#region Public Methods

		/// <summary>
		/// Always returns m_roughnessVal whatever the source value; the field keeps its default of
		/// 0 unless something sets it.
		/// </summary>
		protected sealed override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
      return m_roughnessVal;
		}
		#endregion
	}
}
