/*
 * Exposes the number of points in a point collection as a read-only integer field. GetValue reads
 * the wrapped field's value for an ID, expects an ICollectionFieldListManager and returns its
 * Count. The name is the wrapped name plus Count, Id, Label, Category and Notes come from the
 * wrapped field, and setters ignore assigned values.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.Support
{
	public class GeometryPolygonPointCollectionCountField : IField
	{
		
		private IField m_fieldCollection;

		public GeometryPolygonPointCollectionCountField(IField afieldCollection)
		{
			m_fieldCollection = afieldCollection;
		}

		public object GetValue(int id)
		{
			ICollectionFieldListManager collection = (ICollectionFieldListManager)m_fieldCollection.GetValue(id);
			return collection.Count;
		}

		public int Id
		{
			get { return m_fieldCollection.Id; }
		}

		public string Notes
		{
			get { return m_fieldCollection.Notes; }
            set { return; }
		}

		public IDictionary GetValues()
		{
			// Both GetValues overloads return null, so counts are only available one ID at a time
			// through GetValue.
			return null;
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			return null;
		}

		public string Name
		{
			get { return m_fieldCollection.Name + "Count"; }
		}

		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Integer; }
		}


		public string Label
		{
			get { return m_fieldCollection.Label; }
            set { return; }
		}

		public string Category
		{
			get { return m_fieldCollection.Category; }
            set { return; }
		}
	}
}
