/*
 * Picks the concrete field class for each field type in a cross element field list, giving every
 * new field the same data set and broker this manager was built with.
 */
using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Generic cross element list manager
	/// </summary>
	/// <exclude/>
	internal sealed class GenericCrossElementFieldListManager : CrossElementFieldListManagerBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public GenericCrossElementFieldListManager(IDomainDataSet domainDataSet, IFieldType collectionFieldType, IFieldType hmIDFieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker)
			: base(domainDataSet, collectionFieldType, hmIDFieldType, crossElementFieldListManagerDataBroker) { }

		#region NewField
		/// <summary>
		/// override signature
		/// </summary>
		protected override IField NewField(IFieldType fieldType)
		{
			// Real fields get the unitized class and enumerated fields the enumerated class. Every
			// other data type except Collection falls to the plain field.
			switch (fieldType.FieldDataType())
			{
				case FieldDataType.Real:
					return new GenericCrossElementUnitizedField(DomainDataSet, fieldType, CrossElementFieldListManagerDataBroker);
				case FieldDataType.Collection:
					// Collection types are refused with NotSupportedException instead of falling
					// to the plain default field.
					throw new NotSupportedException();
				case FieldDataType.Enumerated:
					return new GenericCrossElementEnumeratedField(DomainDataSet, fieldType, CrossElementFieldListManagerDataBroker);
				default:
					return new GenericCrossElementField(DomainDataSet, fieldType, CrossElementFieldListManagerDataBroker);
			}
		}
		#endregion
	}
}
