using System.Collections.Generic;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
	/// <summary>
	/// Field maps run together: each is prepared before the update and written after it.
	/// </summary>
	public class FieldMapsCollection : List<FieldMap>
	{
		public void RunPreUpdate(IDomainDataSet dataSet)
		{
			foreach (FieldMap fieldMap in this)
				fieldMap.RunPreUpdate(dataSet);
		}

		/// <summary>
		/// Writes the mapped values of one element.
		/// </summary>
		public void RunPostUpdate(IDomainDataSet dataSet, int id)
		{
			foreach (FieldMap fieldMap in this)
				fieldMap.RunPostUpdate(dataSet, id);
		}
	}
}
