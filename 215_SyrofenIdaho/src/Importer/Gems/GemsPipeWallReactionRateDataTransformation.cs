/*
 * At construction, looks up the constituent ID system record field and the wall reaction order
 * support element field. It also creates an empty bulk reaction order table, and all three sit
 * beside the inherited unitized conversion.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Gems
{
	/// <summary>
	/// This class converts the data associated with PipeWallReactionRatescollection.
	/// </summary>
	public class GemsPipeWallReactionRateDataTransformation: Syrofen.Domain.DataExchange.Gems.GemsUnitizedDataTransformation
	{
		private IField m_constituentField;
		private IField m_bulkReactionOrderField;
		private IDictionary m_bulkReactionOrderDic;

		public GemsPipeWallReactionRateDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base(field, fieldAttributes, importer)
		{
			m_bulkReactionOrderDic = new Hashtable();
			// Both fields come from the importer's field manager, identified by name and numeric
			// ID.
			m_constituentField = m_importer.DomainDataSet.FieldManager.SystemRecordField( "Constituent_ConstituentID", (int)SystemRecordFieldId.Constituent );
			m_bulkReactionOrderField = m_importer.DomainDataSet.FieldManager.SupportElementField( "WallReactionOrder", (int)SupportElementFieldId.WallReactionOrder );			
		}

	}
}
