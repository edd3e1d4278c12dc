using System.Data;
using System.Globalization;

using Syrofen.SQLite;
using Syrofen.Support.OOP.Data;

using Syrofen.Domain;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    /// <summary>
    /// Numerical engine type broker; renaming an ID also moves the modelling element field rows
    /// that point to it.
    /// </summary>
    public class SqliteNumericalEngineTypeDataBroker : NumericalEngineTypeDataBrokerBase, ITypeDataBrokerUpdatable
    {
        public override void Delete( int id )
        {
            base.Delete( id );
        }

        /// <summary>
        /// Sets the numerical engine type ID from one to another.
        /// </summary>
        /// <param name="oldId">The old numerical engine type ID.</param>
        /// <param name="newId">The new numerical engine type ID.</param>
        public override void SetID( int oldId, int newId )
        {
            MetaDataCache.NumericalEngineTypeRow numericalEngineTypeRow = NumericalEngineTypeRowFor( oldId );

            // Modelling element rows keyed by the old ID must follow, or they would be orphaned
            // after the change.
            numericalEngineTypeRow.NumericalEngineTypeID = newId;

            MetaDataCache.ModelingElementFieldTypeRow[] meNumericalEngineFieldTypeRow =
                (MetaDataCache.ModelingElementFieldTypeRow[])MetaDataCache.ModelingElementFieldType.Select( string.Format( CultureInfo.InvariantCulture,
                    "ElementTypeID = {0} AND ModelingElementType = '{1}'", oldId, ModelingElementType.CalculationOptions.ToString() ) );

            foreach ( MetaDataCache.ModelingElementFieldTypeRow meType in meNumericalEngineFieldTypeRow )
            {
                meType.ElementTypeID = newId;
            }
        }

        /// <summary>
        /// Sets the authoritative name of the numerical engine type.
        /// </summary>
        /// <param name="id">The ID of the numerical engine type whose name to set.</param>
        /// <param name="name">The name to set for the numerical engine type.</param>
        public override void SetName( int id, string name )
        {
            MetaDataCache.NumericalEngineTypeRow numericalEngineTypeRow = NumericalEngineTypeRowFor( id );

            string oldName = numericalEngineTypeRow.Name;

            base.SetName( id, name );
        }

        public SqliteNumericalEngineTypeDataBroker( IDataConnection dataConnection ) : base( dataConnection ) { }

        protected ISqliteDataConnection SqliteDataConnection
        {
            get { return (ISqliteDataConnection)DataConnection; }
        }
    }
}
