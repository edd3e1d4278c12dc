/*
 * Shows an alert criterion's stored number as text in the units of another field. GetValue reads
 * the stored double, then reads a field-descriptor string from the definition named
 * "AlertMessage_FieldName" on the same element. It resolves that string against the domain data
 * set, and when it names a unitized field, it formats the number with that field type's numeric
 * formatter. Otherwise the plain ToString text of the double is returned.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Adapting
{
	public class AlertCriterionValueUnitizedFieldDefinition : DomainFieldDefinition
	{
		public AlertCriterionValueUnitizedFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue, NumericPresentationManager npm, IDomainDataSet domainDataSet)
			: base(aeditormodel, anattribute, aname, adefaultValue)
		{
			NPM = npm;
			DomainDataSet = domainDataSet;
		}

		public override object GetValue(int aid)
		{
			// The stored value must be a double, because any other type fails this cast.
			object valueObject = (double)GetValueBasic(aid);
			object valueString = valueObject.ToString();

			IDomainFieldDefinition resultFieldDefinition = EditorModel.FieldDefinitionNamed("AlertMessage_FieldName") as IDomainFieldDefinition;
			IUnitizedField resultField = GetResultField(aid, resultFieldDefinition);
			if (resultField != null)
			{
				NumericFormatter numericFormatter = NPM[(resultField as IDomainField).FieldType.NumericFormatterName];
				// The handler is built from the formatter's display unit together with the
				// formatter itself.
				NumericConversionHandler nch = new NumericConversionHandler(numericFormatter.DisplayUnit, numericFormatter);
				valueString = nch.ViewStringFromStorageDouble((double)valueObject);
			}
		   
			return valueString;
		}

		public override void SetValue(int aid, object aoValue)
		{
			object obj2 = aoValue;
			base.SetValue(aid, obj2);
		}

		private IUnitizedField GetResultField(int elementID, IDomainFieldDefinition fieldNameField)
		{
			string fieldNameValue = (string)fieldNameField.GetValue(elementID);
			IField resultField = null;
			// Null or empty descriptor text skips the lookup, so the raw number is shown.
			if (!String.IsNullOrEmpty(fieldNameValue))
			{
				resultField = FieldLibrary.GetFieldFromPersistantData(DomainDataSet, GetFieldDescriptorFrom(fieldNameValue));
			}
			return resultField as IUnitizedField;
		}

		private FieldDescriptor GetFieldDescriptorFrom(string field)
		{
			// The text must hold at least four comma-separated tokens. The first is parsed as a
			// DomainFieldType name, ignoring case, and the next three go to FieldDescriptor
			// unchanged.
			string[] tokens  = StringLibrary.GetTokens(field, new char[] { ',' });
			return new FieldDescriptor((DomainFieldType)Enum.Parse(typeof(DomainFieldType), tokens[0], true), tokens[1], tokens[2], tokens[3]);
		}

		private NumericPresentationManager NPM { get; set; }

		private IDomainDataSet DomainDataSet { get; set; }

	}
}
