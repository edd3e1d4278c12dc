#region Imports
using System.Collections;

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
		/// <summary>
		/// The region held no constructor; this one only forwards its arguments to
		/// DataTransformationBase (the form a map creates a transformation by), so m_roughnessVal
		/// keeps its default as the code gives it.
		/// </summary>
		public EpanetExRoughnessCoeffDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
			: base(field, fieldAttributes, dataExchange)
		{
		}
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
