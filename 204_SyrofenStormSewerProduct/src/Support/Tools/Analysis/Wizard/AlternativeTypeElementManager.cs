/*
 * Lists the alternative types of a domain data set's type as AlternativeTypeElement rows, exposing
 * Label and CreateHierarchy as editable fields. The constructor builds the field list first and
 * then loads rows; each Add receives an IAlternativeType, which NewElement wraps.
 * AlternativeTypeID is read from the wrapped type but has no field of its own.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using UnitsSupport = Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;


namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
	public class AlternativeTypeElementManager : ObjectListManagerBase
	{
		public AlternativeTypeElementManager(IDomainDataSet domainDataSet)
		{
			InitializeFields();

			Load(domainDataSet);
		}

		public override FieldCollection SupportedFields()
		{
			return Fields;
		}

		public IField Field(string name)
		{
			// Throws KeyNotFoundException for any name other than Label or CreateHierarchy.
			return FieldMap[name];
		}

		public override Type ElementType
		{
			get { return typeof(AlternativeTypeElement); }
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			return new AlternativeTypeElement((IAlternativeType)aarrayArgs[0]);
		}

		protected override void SetDefaultValues(int aiPosition)
		{
		}

		private void InitializeFields()
		{
			if (Fields == null)
			{
				Fields = new FieldCollection();
				FieldMap = new System.Collections.Generic.Dictionary<string, IField>();

				IAttributeDefinition newAD = new DisconnectedAttributeDefinition("Label", typeof(string), string.Empty, UnitsSupport.Unit.None, ChoiceValidaterFactory.Current.None(), "AlternativeType_Label", string.Empty, string.Empty, string.Empty);
				IField newField = new ObjectListAttributeModel(newAD, this, "Label");
				Fields.Add(newField);
				FieldMap.Add(newField.Name, newField);

				newAD = new DisconnectedAttributeDefinition("CreateHierarchy", typeof(Boolean), string.Empty, UnitsSupport.Unit.None, ChoiceValidaterFactory.Current.None(), "AlternativeType_CreateHierarchy", string.Empty, string.Empty, false);
				newField = new ObjectListAttributeModel(newAD, this, "CreateHierarchy");
				Fields.Add(newField);
				FieldMap.Add(newField.Name, newField);
			}
		}

		private void Load(IDomainDataSet domainDataSet)
		{
			AlternativeTypeCollection altTypeCollection = domainDataSet.DomainDataSetType().AlternativeTypes();

			for (int i = 0; i < altTypeCollection.Count; i++)
			{
				// Each alternative type is cast to IAlternativeTypeUI before the name check, so
				// every one of them, RainfallRunoff included, must implement it. RainfallRunoff
				// and types hidden in the UI get no row.
				IAlternativeTypeUI altTypeUIElement = (IAlternativeTypeUI)altTypeCollection[i];
				if (altTypeCollection[i].Name == "RainfallRunoff")
				{
					continue;
				}

				if (!altTypeUIElement.GetHideInUI())
				{
					Add(altTypeCollection[i]);
				}
			}
		}
		private FieldCollection Fields { get; set; }
		private IDictionary<string, IField> FieldMap { get; set; }
	}
}
