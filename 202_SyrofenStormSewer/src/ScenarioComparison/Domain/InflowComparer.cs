/*
 * Adapts the shared load comparer to inflow loads by supplying the alternative type, its name and
 * the field names for the inflow list and its hydrograph table; the constructor only passes its
 * arguments on to the base class.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.LoadBuilder;
using Syrofen.LoadBuilder.StormSewer;
using Syrofen.StormSewer.ScenarioComparison.Support;

namespace Syrofen.StormSewer.ScenarioComparison.Domain
{
	public class InflowComparer : LoadComparerBase
	{
		public InflowComparer( IDomainDataSet domainDataSet, IScenarioComparisonResultWriterCallback resultWriterCallback )
			: base( domainDataSet, resultWriterCallback )
		{
		}

		/// <summary>
		/// Casts the stored integer load type to InflowTypeEnum and returns true only for the
		/// hydrograph case, so every other inflow type, including an integer outside the enum,
		/// gives false.
		/// </summary>
		protected override bool IsHydrographLoadType( int loadType )
		{
			InflowTypeEnum inflowType = ( InflowTypeEnum )loadType;

			return inflowType == InflowTypeEnum.HydrographLoadType;
		}

		override protected int LoadAlternativeType
		{
			get { return (int)AlternativeType.InfiltrationAndInflowAlternative; }
		}

		override protected string LoadAlternativeName
		{
			get { return "InfiltrationAndInflow"; }
		}

		override protected string LoadTypeFieldName
		{
			get { return "InflowType"; }
		}

		/// <summary>
		/// The collection name and its index, time and flow column names all share the
		/// InflowHydrographList prefix.
		/// </summary>
		override protected string HydrographCollectionFieldName
		{
			get { return "InflowHydrographList"; }
		}

		override protected string HydrographCollection_HydrographIndexFieldName
		{
			get { return "InflowHydrographList_HydrographIndex"; }
		}

		override protected string HydrographCollection_HydrographTimeFieldName
		{
			get { return "InflowHydrographList_HydrographTime"; }
		}

		override protected string HydrographCollection_HydrographFlowFieldName
		{
			get { return "InflowHydrographList_HydrographFlow"; }
		}

		override protected string LoadCollectionFieldName
		{
			get { return "InflowList"; }
		}

		override protected string LoadCollection_HydrographIndexFieldName
		{
			get { return "HydrographLoadType_HydrographIndex"; }
		}
	}
}
