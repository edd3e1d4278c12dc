/*
 * Field bound to one domain attribute and addressed by element id. It supports read-only checks,
 * get, set and validation for each id, and returns all values at once as a dictionary. Bulk
 * SetValues is paired with SupportsSetValues, and statistics are paired with SupportsStatistics
 * and reported in StatisticsStorageUnit.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
	public interface IDomainFieldDefinition : IFieldDefinition
	{
		int AttributeId { get;}
		bool GetReadOnly ( int aiId );
		object GetValue ( int aiId );
		System.Collections.IDictionary GetValues ();
		void SetValue ( int aiId, object aobject );
		string Validate ( int aiId, object aobject );
		bool SupportsSetValues { get;}
		void SetValues ( SetValuesOperation operation, object newValue );
		bool SupportsStatistics { get;}
		double[] GetStatistics ( StatisticType[] types, int elementTypeID, FilterContextCollection activeFilterContext);
		Unit StatisticsStorageUnit { get;}
	}
}
