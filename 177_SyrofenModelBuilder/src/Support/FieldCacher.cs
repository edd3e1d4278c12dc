using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Support
{
	/// <summary>
	/// Looks up the editable fields of a data set's element types by name once, and keeps them. A field
	/// that the element type lacks is kept as null.
	/// </summary>
	public class FieldCacher
	{
		private readonly IDomainDataSet m_DataSet;
		private readonly Dictionary<string, IEditField> m_Fields = new Dictionary<string, IEditField>();

		public FieldCacher(IDomainDataSet dataSet)
		{
			m_DataSet = dataSet;
		}

		/// <summary>
		/// The element type's field of that name, on whichever alternative holds it.
		/// </summary>
		public IEditField GetField(DomainElementType elementType, string fieldName)
		{
			string key = (int)elementType + "|" + fieldName;
			IEditField field;
			if (!m_Fields.TryGetValue(key, out field))
			{
				field = m_DataSet.FieldManager.DomainElementField(fieldName, (int)elementType) as IEditField;
				m_Fields[key] = field;
			}
			return field;
		}

		/// <summary>
		/// The element type's field of that name on an alternative type.
		/// </summary>
		public IEditField GetField(DomainElementType elementType, AlternativeType alternativeType, string fieldName)
		{
			string key = (int)elementType + "|" + (int)alternativeType + "|" + fieldName;
			IEditField field;
			if (!m_Fields.TryGetValue(key, out field))
			{
				field = m_DataSet.FieldManager.DomainElementField(fieldName, (int)alternativeType, (int)elementType) as IEditField;
				m_Fields[key] = field;
			}
			return field;
		}
	}
}
