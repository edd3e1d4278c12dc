/*
 * Contract for an indexed list of rows drawn from several elements. Rows are added by element ID
 * and addressed by index. Values are read and written by field type ID and name, alongside
 * statistics and bulk SetValues. Initialize sets the active sort and filter contexts.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public interface ICrossElementFieldListManagerDataBroker : IDataBroker
	{
		int	    Add( int elementID );
		void	Delete( int index );
		void	Delete( HmIDCollection indices );
		void	Clear();

		// Get/SetValue methods
		object	GetValue( int index, int fieldTypeId, string fieldTypeName );
		double  GetDoubleValue( int index, int fieldTypeId, string fieldTypeName );
        double[] GetStatisticValues( int fieldTypeID, string fieldTypeName, StatisticType[] statTypes );

		void	SetValue( int index, int fieldTypeId, string fieldTypeName, object value );
        void	SetValues( string fieldTypeName, SetValuesOperation operation, object value, FilterContextCollection filterContextCollection );

        int     Count { get; }
        SortContextCollection ActiveSortContexts { get; }
        FilterContextCollection ActiveFilterContexts { get; }

        void Initialize( SortContextCollection sortContexts, FilterContextCollection filterContexts );

        string GetTableName( int fieldTypeId );
        
		/// <summary>
		/// Maps a list index back to the element that row came from.
		/// </summary>
		int GetActiveElementID( int index );
	}
}
