using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.SQLite;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.Domain.Engine
{
	/// <summary>
	/// The inner queries of the field comparison: the value of one field for each element in one
	/// alternative, taken, as the model's own reads do, from the nearest alternative up the
	/// alternative's parent chain that holds a row for the element. Values are bound as parameters.
	/// </summary>
	public partial class SqliteAlternativeFieldComparer
	{
		private readonly Dictionary<string, int> parameterValues = new Dictionary<string, int>();

		private void AddInnerSQL( StringBuilder sb, string fieldTypeName, string dataTableName, int alternativeID, string suffix )
		{
			this.AddInnerSQLForEnumField( sb, fieldTypeName, dataTableName, null, null, 0, alternativeID, suffix );
		}

		/// <summary>
		/// With an enumerated field name, only the rows whose enumerated field (in enumFieldTable)
		/// has the member's value are taken.
		/// </summary>
		private void AddInnerSQLForEnumField( StringBuilder sb, string fieldTypeName, string dataTableName, string enumFieldTypeName, string enumFieldTable, int enumFieldValue, int alternativeID, string suffix )
		{
			HmIDCollection alternativeIDs = ( (SqliteAlternativeManagerDataBroker)this.DataConnection.AlternativeManagerDataBroker( (int)Syrofen.Domain.AlternativeType.HmiDataSetGeometryAlternative ) ).GetAlternativeParentIDs( alternativeID );
			List<string> alternativeParameters = new List<string>();
			for ( int i = 0; i < alternativeIDs.Count; i++ )
			{
				string name = string.Format( CultureInfo.InvariantCulture, "@AlternativeID{0}_{1}", suffix, i );
				this.parameterValues[ name ] = alternativeIDs[ i ];
				alternativeParameters.Add( name );
			}
			this.parameterValues[ "@DomainDataSetID" ] = this.DomainDataSet.Id;

			sb.Append( string.Format( CultureInfo.InvariantCulture, "(SELECT HMIDomainElement.DomainElementID, HMIDomainElement.DomainElementTypeID, {0}.{1} AS {1} FROM HMIDomainElement, HMIAlternative, {0}", dataTableName, fieldTypeName ) );
			bool joinEnumTable = ( enumFieldTypeName != null ) && ( enumFieldTable != dataTableName );
			if ( joinEnumTable )
			{
				sb.Append( ", " );
				sb.Append( enumFieldTable );
			}
			sb.Append( string.Format( CultureInfo.InvariantCulture, " WHERE HMIDomainElement.DomainElementID = {0}.DomainElementID AND HMIAlternative.AlternativeID = {0}.AlternativeID ", dataTableName ) );
			if ( joinEnumTable )
			{
				sb.Append( string.Format( CultureInfo.InvariantCulture, "AND {0}.DomainElementID = {1}.DomainElementID AND {0}.AlternativeID = {1}.AlternativeID ", enumFieldTable, dataTableName ) );
			}
			if ( enumFieldTypeName != null )
			{
				this.parameterValues[ "@EnumValue" ] = enumFieldValue;
				sb.Append( string.Format( CultureInfo.InvariantCulture, "AND {0}.{1} = @EnumValue ", enumFieldTable, enumFieldTypeName ) );
			}
			sb.Append( string.Format( CultureInfo.InvariantCulture, "AND HMIAlternative.IsDeleted = {0} AND HMIDomainElement.IsDeleted = {0} AND HMIDomainElement.IsPrototype = {0} AND HMIDomainElement.DomainDataSetID = @DomainDataSetID ", SqliteLibrary.FalseKeyword ) );
			sb.Append( "AND HMIAlternative.AlternativeID IN (" );
			sb.Append( string.Join( ", ", alternativeParameters ) );
			sb.Append( ") " );
			if ( alternativeIDs.Count > 1 )
			{
				sb.Append( string.Format( CultureInfo.InvariantCulture, "GROUP BY {0}.DomainElementID HAVING MAX(HMIAlternative.Level) = HMIAlternative.Level", dataTableName ) );
			}
			sb.Append( string.Format( CultureInfo.InvariantCulture, ") AS Data{0} ", suffix ) );
		}

		/// <summary>
		/// Binds the values that the last query text names.
		/// </summary>
		private void AddParameters( SQLiteCommand command )
		{
			foreach ( KeyValuePair<string, int> parameterValue in this.parameterValues )
			{
				command.Parameters.Add( new SQLiteParameter( parameterValue.Key, DbType.Int32, parameterValue.Value ) );
			}
		}
	}
}
