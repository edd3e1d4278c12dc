using System.Collections.Generic;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
	/// <summary>
	/// Field maps that run together for one source choice: each is prepared before the update and
	/// writes one element after it.
	/// </summary>
	public class FieldMapsCollection : List<FieldMap>
	{
		public void RunPreUpdate(IDomainDataSet dataSet)
		{
			foreach (FieldMap fieldMap in this)
				fieldMap.RunPreUpdate(dataSet);
		}

		public void RunPostUpdate(IDomainDataSet dataSet, int id)
		{
			foreach (FieldMap fieldMap in this)
				fieldMap.RunPostUpdate(dataSet, id);
		}
	}
}
