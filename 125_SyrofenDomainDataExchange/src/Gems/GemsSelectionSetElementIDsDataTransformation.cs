using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Gems
{
	/// <summary>
	/// A selection set's element rows (the element ID first in each row) become the IDs those
	/// elements were given in the target; elements that were not brought over are left out.
	/// </summary>
	public class GemsSelectionSetElementIDsDataTransformation : DataTransformationBase
	{
		public GemsSelectionSetElementIDsDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase importer) : 
			base(field, fieldAttributes, importer) {}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			IList rows = sourceValue as IList;
			HmIDCollection ids = new HmIDCollection(rows == null ? 0 : rows.Count);
			for (int i = 0; rows != null && i < rows.Count; i++)
			{
				object[] row = (object[])rows[i];
				if (row[0] == null || row[0] == System.DBNull.Value)
					continue;
				int assignedID = m_importer.GetAssignedIDForSourceID(System.Convert.ToInt32(row[0]));
				if (assignedID != 0)
					ids.Add(assignedID);
			}
			return ids;
		}
	}
}
