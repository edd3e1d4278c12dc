/*
 * Text field that reports an element's type as a translated display name, resolved per ID through
 * the data set and TextManager; bulk reads are not supported.
 */
using System;
using Syrofen.Support.Support;
using Dm = Syrofen.Domain;
using ModelingSupport = Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Class for alternative dependent field
	/// </summary>
	public class DomainElementTypeLabelField : IField, IModelingElementField
	{
		#region Construction

		/// <summary>
		/// Label is translated once here from labelKey and stored; it is not looked up again on
		/// each get.
		/// </summary>
		public DomainElementTypeLabelField(int id, string name, string labelKey, int elementTypeID, ModelingElementType modelingElementType, IDomainDataSet domainDataSet)
		{
			Id = id;
			Name = name;
			Label = TextManager.Current[labelKey];
			ElementTypeID = elementTypeID;
			SupportedModelingElementType = modelingElementType;
			DomainDataSet = domainDataSet;
		}

		#endregion

		#region IField Methods

		public object GetValue(int id)
		{
			// ID 0 and any ID the data set does not hold both give an empty string rather than an
			// error.
			if (id == 0)
				return string.Empty;

			if (!DomainDataSet.Exists(id))
				return string.Empty;

			int domainElementTypeId = DomainDataSet.DomainElementTypeID(id);

			// Maps the type ID to its standard type name, then uses that name as the TextManager
			// key.
			string result = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId)];
			return result;
		}

		public System.Collections.IDictionary GetValues()
		{
			// Only per-ID GetValue works, so callers needing many values must loop over it.
			throw new NotSupportedException();
		}

		public System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			throw new NotSupportedException();
		}

		public int Id { get; private set; }

		public string Name { get; private set; }

		public string Label { get; set; }

		/// <summary>
		/// Always Text, matching the string results of GetValue.
		/// </summary>
		public FieldDataType FieldDataType { get; private set; } = FieldDataType.Text;

		public ModelingElementType SupportedModelingElementType { get; private set; }

		public int ElementTypeID { get; private set; }

		public string Notes { get; set; } = string.Empty;

		public string Category { get; set; } = string.Empty;

		private IDomainDataSet DomainDataSet { get; set; }

		#endregion
	}
}
