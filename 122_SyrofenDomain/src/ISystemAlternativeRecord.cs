/*
 * Declares access to a record of one alternative type, where each value is read or written by
 * alternative ID, field type ID and unit, and each alternative can be made local or inherited.
 */
using Syrofen.Support.Units;

namespace Syrofen.Domain
{
    public interface ISystemAlternativeRecord
    {
        int AlternativeTypeID { get; }
        bool IsLocal( int alternativeID );
        void MakeLocal( int alternativeID );
        void MakeInherited( int alternativeID );
        object GetValue( int alternativeID, int fieldTypeID, UnitConversionManager.UnitIndex unit );
        void SetValue( int alternativeID, int fieldTypeID, UnitConversionManager.UnitIndex unit, object newVal );
    }
}
