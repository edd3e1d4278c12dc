using System;
using System.Data;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    /// <summary>
    /// <para>
    ///     Interface exposing methods for manipulating data in 
    ///     an application's alternative record table.
    /// </para>
    /// <para>
    ///     Alternative record tables store data associated
    ///     with a given alternative.
    /// </para>
    /// <para>
    ///     In addition, a record in an alternative record
    ///     table may inherit or overwrite a record in its parent 
    ///     alternative record table.
    /// </para>
    /// </summary>
    public interface IAlternativeRecordDataBroker : IDomainTypeDataBroker
	{
        /// <summary>
        /// Inserts a new record for the specified element and alternative IDs in the table.
        /// </summary>
        /// <param name="elementID">Identifier of the associated element.</param>
        /// <param name="alternativeID">Identifier of the associated alternative.</param>
		void InsertBaseRecord( int elementID, int alternativeID );

        /// <summary>
        /// Inserts a new record for the specified element and alternative IDs in the table
        /// using the Inherit attribute on the new record if a parent value exists.
        /// </summary>
        /// <param name="elementID">Identifier of the associated element.</param>
        /// <param name="alternativeID">Identifier of the associated Alternative.</param>
		void InsertChildRecord( int elementID, int alternativeID );

		#region update the inheritance chain

        /// <summary>
        /// Returns <c>true</c> if the record for the specified element ID and alternative ID is initialized.
        /// </summary>
        /// <param name="elementID">Identifier of the associated element.</param>
        /// <param name="alternativeID">Identifier of the associated alternative.</param>
		bool IsRecordInitialized( int elementID, int alternativeID );

        /// <summary>
        /// Returns <c>true</c> if the record for the specified element ID and alternative ID is local.
        /// </summary>
        /// <param name="elementID">Identifier of the associated element.</param>
        /// <param name="alternativeID">Identifier of the associated alternative.</param>
		bool IsRecordLocal( int elementID, int alternativeID );

        /// <summary>
        /// Returns an IDictionary of all elementIDs mapped to Booleans indicating Local or Inherited.
        /// </summary>
        /// <param name="alternativeID">Identifier of the associated Alternative.</param>
		IDictionary AreRecordsLocal(int alternativeID);

		/// <summary>
		/// Makes the record of the specified element local in the specified alternative.
		/// </summary>
		/// <param name="elementID">ID of the element where the self record is associated with.</param>
		/// <param name="alternativeID">ID of the alternative where the attribute's data is associated with.</param> 
		void MakeRecordLocal( int elementID, int alternativeID );

        /// <summary>
        /// Creates a local record in an Alternative for an element, copying data
        /// from the parent record.
        /// </summary>
        /// <param name="elementID"> Identifier of the associated element.</param>
        /// <param name="alternativeID">Identifier of the associated Alternative.</param>
		void MakeRecordLocal( int elementID, int alternativeID, bool copyCollectionData );

        /// <summary>
        /// Creates an inherited record in an Alternative for an element, discarding any local data in the record.
        /// </summary>
        /// <param name="elementID"> Identifier of the associated element.</param>
        /// <param name="alternativeID">Identifier of the associated Alternative.</param>
		void MakeRecordInherited( int elementID, int alternativeID );

		/// <summary>
		/// Copies the record of one element and alternative to another element and alternative. 
		/// </summary>
		/// <param name="fromElementID">ID of the element where the self record is associated with.</param>
		/// <param name="fromAlternativeID">ID of the alternative where the attribute's data is associated with.</param> 
		/// <param name="toElementID">ID of the element where the self record is associated with.</param>
		/// <param name="toAlternativeID">ID of the alternative where the attribute's data is associated with.</param> 
		void CopyRecord( int fromElementID, int fromAlternativeID, int toElementID, int toAlternativeID );
        /// <summary>
        /// expectExistingRecordsInToRecordIDCollection tells the copy whether target collection
        /// records already exist.
        /// </summary>
        void CopyRecord( int fromElementID, int fromAlternativeID, int toElementID, int toAlternativeID, bool copyCollectionData, bool expectExistingRecordsInToRecordIDCollection );

		/// <summary>
		/// Merges the record of the specified element in the specified alternative. 
		/// </summary>
		/// <param name="elementID">ID of the element where the self record is associated with.</param>
		/// <param name="alternativeID">ID of the alternative where the attribute's data is associated with.</param> 
		void MergeRecord( int elementID, int alternativeID );
        /// <summary>
        /// Points records of the alternative at those of parentAlternativeID.
        /// </summary>
        void RedirectRecords( int alternativeID, int parentAlternativeID );
        #endregion

		// Get/SetValue methods
		object	GetValue( int domainElementID, int alternativeID, int fieldTypeID );
        double  GetDoubleValue( int domainElementID, int alternativeID, int fieldTypeID );
        /// <summary>
        /// Returns one value per entry of statTypes, in the same order.
        /// </summary>
        double[] GetStatisticValues( int alternativeID, int attributeTypeID, int domainElementTypeID, StatisticType[] statTypes, FilterContextCollection filterContexts );
        void	SetValue( int domainElementID, int alternativeID, int fieldTypeID, object newValue );
		/// <summary>
		/// makeLocal controls whether an inherited record is made local before the write.
		/// </summary>
		void	SetValue( int domainElementID, int alternativeID, int fieldTypeID, bool makeLocal, object newValue );

        /// <summary>
        /// Returns values for one field across the elements of a type.
        /// </summary>
        IDictionary     GetValues( int alternativeID, int fieldTypeID, int domainElementTypeID );

        Array GetUniqueValues( int domainElementTypeID, int alternativeID, int fieldTypeID );

        void SetValues( int alternativeID, int fieldTypeID, SetValuesOperation operation, object value, FilterContextCollection filterContextCollection, int domainElementTypeID );

        DataTable GetEmptyCollectionTable( int fieldTypeID );

		DataTable GetCollectionValue( int domainElementID, int alternativeID, int fieldTypeID );
		/// <summary>
		/// value takes the shape returned by GetEmptyCollectionTable.
		/// </summary>
		void	SetCollectionValue( int domainElementID, int alternativeID, int fieldTypeID, DataTable value );

		IAlternativeRecordDataReaderBroker NewAlternativeRecordDataReaderBroker( int alternativeID, int domainElementTypeID, int alternativeTypeID, HmIDCollection fieldTypeIDs );

        /// <summary>
        /// Checks a local record against its inheritance chain.
        /// </summary>
        void VerifyInheritanceForLocalRecord(int elementID, int alternativeID);
	}
}
