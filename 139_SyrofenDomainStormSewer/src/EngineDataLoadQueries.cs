using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The stored queries through which the storm and sewer engines' readers load many fields of an
	/// element type at once (NumericalEngineInput.GetDomainElementDataReader): the gravity junctions'
	/// (097's sewer manhole reader) and the conduits' (103's conduit reader). Each gives a row per
	/// element of the type with the element's id first and then the named fields in the order the
	/// readers ask for them, each taken from the nearest alternative of the chain of the alternative
	/// that the reader passes (@Name_AlternativeID) which holds the element's record, 0 where none
	/// does. The query text names the tables of this data set type, so it is made with the type.
	/// </summary>
	public static class EngineDataLoadQueries
	{
		public static void Add(IDomainDataSetType domainDataSetType, IDataConnection dataConnection)
		{
			Add(domainDataSetType, dataConnection, "HMIGravityJunctionWithDesign_DataLoadQueryDef", "Manhole",
				"Physical", "Physical_GroundElevation",
				"Physical", "Physical_InvertElevation",
				"Physical", "Physical_IsBolted",
				"Physical", "Physical_RimElevation",
				"Physical", "Physical_SetRimToGroundElevation",
				"Physical", "GravityStructureType",
				"Physical", "CircularStructureType_Diameter",
				"Physical", "BoxStructureType_Length",
				"Physical", "BoxStructureType_Width",
				"Design", "Design_DesignStructureElevation",
				"Design", "Design_DesiredSumpDepth",
				"Design", "Design_LocalPipeMatchingConstraints",
				"Design", "Design_LocalMatchlineOffset",
				"Design", "Design_LocalAllowDropStructure",
				"Design", "LocalPipeMatching",
				"Headloss", "HeadlossMethod",
				"SystemFlows", "SystemFlows_KnownFlow");
			Add(domainDataSetType, dataConnection, "HMIConduitWithDesign_DataLoadQueryDef", "Conduit",
				"HMIDataSetTopology", "HMITopologyStartNodeID",
				"HMIDataSetTopology", "HMITopologyStopNodeID",
				"Physical", "Physical_ManningsN",
				"Physical", "Physical_DarcyWeisbachE",
				"Physical", "Physical_HazenWilliamsC",
				"Physical", "Physical_KuttersN",
				"Physical", "Physical_Material",
				"Physical", "Physical_IsUserDefinedLength",
				"Physical", "Physical_UserDefinedLength",
				"Physical", "Physical_SetInvertToUpstream",
				"Physical", "Physical_UpstreamInvert",
				"Physical", "Physical_SetInvertToDownstream",
				"Physical", "Physical_DownstreamInvert",
				"Physical", "Physical_NumberOfBarrels",
				"Physical", "Physical_HasUserDefinedBendAngle",
				"Physical", "Physical_UserDefinedBendAngle",
				"Physical", "ConduitShape",
				"Physical", "ConduitRise",
				"Physical", "ConduitSpan",
				"Physical", "ConduitDiameter",
				"Physical", "RoughnessType",
				"Physical", "ConduitType",
				"Physical", "Physical_IsDivertedLink",
				"Physical", "DiversionRatingCurveCount",
				"Physical", "Physical_UseLocalMinimumTractiveStress",
				"Physical", "Physical_LocalMinimumTractiveStress",
				"Design", "Design_DesignConduit",
				"Design", "Design_LocalPerformPartFullDesign",
				"Design", "Design_LocalDesignPercentFull",
				"Design", "Design_DesignStartInvert",
				"Design", "Design_DesignStopInvert",
				"Design", "Design_SpecifyLocalConduitConstraint",
				"Design", "Design_LocalAllowMultipleBarrels",
				"Design", "Design_LocalMaxBarrels",
				"Design", "Design_LocalLimitSectionSize",
				"Design", "Design_LocalMaxRise",
				"Design", "Design_LocalMinVelocity",
				"Design", "Design_LocalMaxVelocity",
				"Design", "Design_LocalMinCover",
				"Design", "Design_LocalMaxCover",
				"Design", "Design_LocalMinSlope",
				"Design", "Design_LocalMaxSlope");
		}

		/// <summary>
		/// Adds the query of the element type's elements with the given fields (pairs of alternative
		/// type name and field name). A text field stays null where no alternative holds a record.
		/// </summary>
		private static void Add(IDomainDataSetType domainDataSetType, IDataConnection dataConnection, string queryName,
			string domainElementTypeName, params string[] alternativesAndFields)
		{
			int domainElementTypeID = domainDataSetType.DomainElementType(domainElementTypeName).Id;
			List<string> columns = new List<string>();
			columns.Add("e.DomainElementID AS ElementID");
			for (int i = 0; i < alternativesAndFields.Length; i += 2)
			{
				string alternativeTypeName = alternativesAndFields[i];
				string fieldName = alternativesAndFields[i + 1];
				IAlternativeType alternativeType = domainDataSetType.AlternativeType(alternativeTypeName);
				IFieldType fieldType = alternativeType.FieldType(fieldName);
				int holderID = dataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(domainElementTypeID,
					dataConnection.DomainElementFieldTypeDataBroker.GetId(fieldName, alternativeType.Id));
				string tableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(alternativeTypeName,
					domainDataSetType.DomainElementType(holderID).Name);
				string value = string.Format(CultureInfo.InvariantCulture,
					"(SELECT d.`{0}` FROM `{1}` d, HMIAlternative a WHERE d.DomainElementID = e.DomainElementID AND a.AlternativeID = d.AlternativeID"
					+ " AND d.AlternativeID IN (WITH RECURSIVE c(id) AS (SELECT @{2}_AlternativeID UNION SELECT h.ParentID FROM HMIAlternative h, c"
					+ " WHERE h.AlternativeID = c.id AND h.ParentID IS NOT NULL) SELECT id FROM c) ORDER BY a.Level DESC LIMIT 1)",
					fieldName, tableName, alternativeTypeName);
				FieldDataType dataType = fieldType.FieldDataType();
				if (dataType != FieldDataType.Text && dataType != FieldDataType.LongText)
				{
					value = "COALESCE(" + value + ", 0)";
				}
				columns.Add(value + " AS `" + fieldName + "`");
			}
			StringBuilder sql = new StringBuilder("SELECT ");
			sql.Append(string.Join(", ", columns.ToArray()));
			sql.AppendFormat(CultureInfo.InvariantCulture,
				" FROM HMIDomainElement e WHERE e.DomainElementTypeID = {0} AND e.IsDeleted = 0 AND e.IsPrototype = 0 ORDER BY e.DomainElementID;",
				domainElementTypeID);
			domainDataSetType.AddStoredQuery(queryName, StoredQueryType.View, sql.ToString());
		}
	}
}
