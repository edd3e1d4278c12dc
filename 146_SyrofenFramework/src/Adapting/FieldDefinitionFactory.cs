/*
 * Builds the field definitions that editor models show, choosing a concrete definition class from
 * a field's data type, whether it is editable, and whether it is a result field. Every member is
 * static, and the private constructor means the class is never instantiated. User data extension
 * fields get a typed default filled in for them. Identifier, label, notes, active-status and
 * floodwave branch fields are fetched from a manager by fixed field names. The result-field
 * overloads all end in two worker methods, which pick a unitized, choice or plain result
 * definition and then force it read-only.
 */
using System;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
	#region FieldDefinition flyweight Factory
	/// <summary>
	/// Factory from which all FieldDefinitions are constructed.
	/// </summary>
	public class FieldDefinitionFactory
	{
		#region User data extension
		/// <summary>
		/// Returns an KnownFieldDefinition object used by a user data
		/// extension.
		/// </summary>
		/// <param name="afield"></param>
		/// <param name="aeditorModel"></param>
		/// <param name="anpm"></param>
		/// <returns></returns>
		public static IFieldDefinition NewUserDataExtensionFieldDefinitions(IField afield, IDomainElementEditorModel aeditorModel, NumericPresentationManager anpm)
		{
			// Branches on the field's declared data type. Any type not listed falls to the default
			// branch, which writes a trace line and returns null, so callers must be ready for a
			// null definition.
			switch (afield.FieldDataType)
			{
				case FieldDataType.DateTime:
					DomainDateTimeFieldDefinition datefielddef;

					// Only an editable field carries a default value; a non-editable date field is
					// seeded with the current local time instead.
					if (afield is IEditField)
					{
						datefielddef =
							new DomainDateTimeFieldDefinition(aeditorModel, afield, afield.Name,
								(((IEditField)afield).DefaultValue));
					}
					else
					{
						datefielddef =
							new DomainDateTimeFieldDefinition(aeditorModel, afield, afield.Name,
								(System.DateTime.Now));
					}

					// The custom format is the current culture's short date pattern and long time
					// pattern joined by a space. Under en-US, for example, that gives "M/d/yyyy
					// h:mm:ss tt", so dates show both date and time.
					datefielddef.Format = DateTimeFormat.Custom;
					datefielddef.CustomFormat =
						System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
						System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

					return datefielddef;

				case FieldDataType.Text:
				case FieldDataType.Integer:
				case FieldDataType.Boolean:
				case FieldDataType.LongText:
					// An editable field gets an editable definition with a typed default. A
					// non-editable one gets a null value and is marked read-only.
					if (afield is IEditField)
					{
						object value = ((IEditField)afield).DefaultValue;

						// A missing default is replaced by a neutral value of the field's type, so
						// the editor never starts from null: false for Boolean, 0 for Integer, and
						// an empty string for both text types.
						if (value == null)
						{
							switch (afield.FieldDataType)
							{
								case FieldDataType.Boolean:
									value = false;
									break;
								case FieldDataType.Integer:
									value = 0;
									break;
								case FieldDataType.Text:
								case FieldDataType.LongText:
									value = string.Empty;
									break;
							}
						}

						return new DomainFieldDefinition(aeditorModel, afield, afield.Name, value);
					}
					else
					{
						DomainFieldDefinition newField =
							new DomainFieldDefinition(aeditorModel, afield, afield.Name, null);
						newField.ReadOnly = true;
						return newField;
					}

				// Enumerated fields are passed to the choice factory. The cast requires every
				// enumerated field to implement IEnumeratedField; one that does not throws
				// InvalidCastException.
				case FieldDataType.Enumerated:
					return ChoiceFieldDefinitionFactory.New(afield.Name, aeditorModel, (IEnumeratedField)afield, false);
				case FieldDataType.Real:
					// Real fields are cast to IDomainField and, below, to IEditField without any
					// check, so a real field must implement both interfaces.
					IDomainField domainfield = (IDomainField)afield;
					IDomainElementFieldType domainFieldType = (IDomainElementFieldType)domainfield.FieldType;

					// Storage units whose integer value is greater than -1 use the field type's
					// own formatter, looked up in the presentation manager by its name in
					// lower-case invariant form. Every other unit value uses the formatter
					// registered for StandardNumericFormatters.None.
					if ((int)domainFieldType.StorageUnit() > -1)
					{
						return new UnitizedDomainFieldDefinition(aeditorModel, domainfield, domainfield.Name, ((IEditField)afield).DefaultValue, anpm[domainFieldType.NumericFormatterName.ToLowerInvariant()]);
					}
					else
					{
						return new UnitizedDomainFieldDefinition(aeditorModel, domainfield, domainfield.Name, ((IEditField)afield).DefaultValue, anpm[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.None)]);
					}
				default:
					TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(FieldDefinitionFactory),
						"NewUserDataExtensionFieldDefinition",
						"Invalid FieldDataType:  " + afield.FieldDataType.ToString());
					return null;
			}
		}
		#endregion

		#region id
		/// <summary>
		/// Creates an id Field Definition, which is simply a read-only
		/// Domain Field Definition.
		/// </summary>
		/// <param name="aeditorModel"></param>
		/// <param name="amanagerModeling"></param>
		/// <returns></returns>
		public static IFieldDefinition NewIdFieldDefinition(IElementEditorModel aeditorModel, IModelingElementManager amanagerModeling)
		{
			//returns the readonly field definition.
			IField field = amanagerModeling.ModelingElementField("ElementID");
			// The identifier field starts at 0 and is always read-only, so the editor can show it
			// but never change it.
			DomainFieldDefinition returnval =
				new DomainFieldDefinition(aeditorModel, field, field.Name, 0);
			returnval.ReadOnly = true;
			return returnval;
		}
		#endregion

		#region label

		/// <summary>
		/// This method returns a field definition relevant to the field which it is
		/// given.  This isn't possible using standard Imaps methodology, because the
		/// standard Imaps methodology is designed to work with the property manager.
		/// </summary>
		/// <param name="aeditorModel"></param>
		/// <param name="amanagerModeling"></param>
		/// <returns></returns>
		public static IFieldDefinition NewLabelFieldDefinition(IElementEditorModel aeditorModel, IModelingElementManager amanagerModeling)
		{
			// An editable label field supplies its own default value; otherwise the definition
			// starts from an empty string.
			IField field = amanagerModeling.ModelingElementField("Label");
			if (field is IEditField)
			{
				IEditField fieldEdit = (IEditField)field;
				return new DomainFieldDefinition(aeditorModel, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue);
			}
			else
			{
				return new DomainFieldDefinition(aeditorModel, field, field.Name, string.Empty);
			}
		}
		#endregion

		#region notes
		/// <summary>
		/// This method returns a field definition relevant to the field which it is
		/// given.  This isn't possible using standard Imaps methodology, because the
		/// standard Imaps methodology is designed to work with the property manager.
		/// </summary>
		/// <param name="aeditorModel"></param>
		/// <param name="amanagerModeling"></param>
		/// <param name="acommand"></param>
		/// <returns></returns>
		public static IFieldDefinition NewNotesFieldDefinition(IElementEditorModel aeditorModel, IModelingElementManager amanagerModeling, CommandItem acommand)
		{
			IField field = amanagerModeling.ModelingElementField("Notes");
			if (field is IEditField)
			{
				IEditField fieldEdit = (IEditField)field;
				IDomainFieldDefinition returnval =
					new DomainFieldDefinition(aeditorModel, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue);
				// Only the editable notes definition receives the extra edit command. The
				// non-editable branch returns a definition without it.
				returnval.ExtraEditCommands.Add(acommand);

				return returnval;
			}
			else
			{
				return new DomainFieldDefinition(aeditorModel, field, field.Name, string.Empty);
			}
		}
		#endregion

		#region IsActive

		/// <summary>
		/// Resolves the active-status field through the field manager's alternative-field lookup,
		/// keyed on the element type's id. The cast means the lookup must return an editable field.
		/// </summary>
		public static IFieldDefinition NewIsActiveFieldDefinition(IDomainElementEditorModel aeditorModelDomain, IDomainElementManager amanagerDomain)
		{
			IEditField field =
				(IEditField)amanagerDomain.DomainDataSet.FieldManager.AlternativeField(
							"HMIActiveTopologyIsActive", 3,
							amanagerDomain.DomainElementType().Id, 0);

			return new DomainFieldDefinition(aeditorModelDomain, field, field.Name, field.DefaultValue);
		}

		/// <summary>
		/// The prototype-manager overload finds the same field name through the prototype field
		/// lookup instead of the field manager.
		/// </summary>
		public static IFieldDefinition NewIsActiveFieldDefinition(IDomainElementEditorModel aeditorModelDomain, IPrototypeDomainElementManager amanagerDomain)
		{
			IEditField field = (IEditField)amanagerDomain.PrototypeDomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

			return new DomainFieldDefinition(aeditorModelDomain, field, field.Name, field.DefaultValue);
		}

		#endregion

		#region Results

		/// <summary>
		/// These three overloads forward to the data-set overload. When no formatter is passed it
		/// becomes null, so the field can only turn into a choice definition or a non-unitized
		/// result definition.
		/// </summary>
		public static IFieldDefinition NewResultsFieldDefinition(IResultField afieldResult, NumericFormatter aformatterNumeric, IDomainElementEditorModel aeditorModelDomain, IDomainElementManager amanagerDomain)
		{
			return NewResultsFieldDefinition(afieldResult, aformatterNumeric, null, aeditorModelDomain, amanagerDomain);
		}

		public static IFieldDefinition NewResultsFieldDefinition(IResultField afieldResult, IDomainElementEditorModel aeditorModelDomain, IDomainElementManager amanagerDomain)
		{
			return NewResultsFieldDefinition(afieldResult, null, null, aeditorModelDomain, amanagerDomain);
		}

		public static IFieldDefinition NewResultsFieldDefinition(IResultField afieldResult, NumericFormatter aformatterNumeric, object aobjectDefaultValue, IDomainElementEditorModel aeditorModelDomain, IDomainElementManager amanagerDomain)
		{
			return NewResultsFieldDefinition(afieldResult, aformatterNumeric, aobjectDefaultValue, aeditorModelDomain, amanagerDomain.DomainDataSet);
		}

		/// <summary>
		/// The cases are tested in a fixed order. A non-null formatter wins and gives a unitized
		/// definition, split by time variance. Failing that, enumerated results become choice
		/// definitions, and everything else becomes a non-unitized result definition.
		/// </summary>
		public static IFieldDefinition NewResultsFieldDefinition(IResultField afieldResult, NumericFormatter aformatterNumeric, object aobjectDefaultValue, IDomainElementEditorModel aeditorModelDomain, IDomainDataSet domainDataSet)
		{
			IFieldDefinition returnval = null;

			// The field must derive from FieldBase, and its field type must be an
			// IResultFieldType, or these casts throw.
			Syrofen.Domain.IResultFieldType fieldType = (Syrofen.Domain.IResultFieldType)((FieldBase)afieldResult).FieldType;

			if (aformatterNumeric != null)
			{
				// A time-variant field must implement IResultTimeVariantField and any other field
				// IResultNonTimeVariantField, to match the casts in each branch.
				if (fieldType.IsTimeVariant)
				{
					returnval = new UnitizedResultTimeVariantFieldDefinition(aeditorModelDomain,
						(IResultTimeVariantField)afieldResult, domainDataSet.ScenarioManager, aformatterNumeric);
				}
				else
				{
					returnval = new UnitizedResultNonTimeVariantFieldDefinition(aeditorModelDomain,
					(IResultNonTimeVariantField)afieldResult, domainDataSet.ScenarioManager, aformatterNumeric);
				}
			}
			else if (fieldType.FieldDataType() == FieldDataType.Enumerated)
			{
				if (fieldType.IsTimeVariant)
				{
					returnval = ChoiceFieldDefinitionFactory.New(aeditorModelDomain, (IResultTimeVariantField)afieldResult, domainDataSet.ScenarioManager);
				}
				else
				{
					returnval = ChoiceFieldDefinitionFactory.New(aeditorModelDomain, (IResultNonTimeVariantField)afieldResult, domainDataSet.ScenarioManager);
				}
			}
			else
			{
				returnval = new ResultNonUnitizedFieldDefinition(aeditorModelDomain,
					afieldResult, domainDataSet.ScenarioManager);
			}

			// Result definitions are always forced read-only. The cast requires whatever was
			// created to derive from FieldDefinitionBase.
			if (returnval != null)
			{
				((FieldDefinitionBase)returnval).ReadOnly = true;
			}

			return returnval;
		}

		/// <summary>
		/// Makes the same selection as the data-set overload, but takes the scenario manager
		/// directly instead of reading it from a data set.
		/// </summary>
		public static IFieldDefinition NewResultsFieldDefinition(IResultField attribute, NumericFormatter formatter, object defaultValue, IDomainElementEditorModel editorModelDomain, IScenarioManager scenarioManager)
		{
			IFieldDefinition returnval = null;

			Syrofen.Domain.IResultFieldType fieldtype = (Syrofen.Domain.IResultFieldType)((FieldBase)attribute).FieldType;

			if (formatter != null)
			{
				if (fieldtype.IsTimeVariant)
				{
					returnval = new UnitizedResultTimeVariantFieldDefinition(editorModelDomain, (IResultTimeVariantField)attribute, scenarioManager, formatter);
				}
				else
				{
					returnval = new UnitizedResultNonTimeVariantFieldDefinition(editorModelDomain, (IResultNonTimeVariantField)attribute, scenarioManager, formatter);
				}
			}
			else if (fieldtype.FieldDataType() == FieldDataType.Enumerated)
			{
				if (fieldtype.IsTimeVariant)
				{
					returnval = ChoiceFieldDefinitionFactory.New(editorModelDomain, (IResultTimeVariantField)attribute, scenarioManager);
				}
				else
				{
					returnval = ChoiceFieldDefinitionFactory.New(editorModelDomain, (IResultNonTimeVariantField)attribute, scenarioManager);
				}
			}
			else
			{
				returnval = new ResultNonUnitizedFieldDefinition(editorModelDomain, attribute, scenarioManager);
			}

			if (returnval != null)
			{
				((FieldDefinitionBase)returnval).ReadOnly = true;
			}

			return returnval;
		}
		#endregion

		#region Floodwave

		public static IFieldDefinition NewFloodwaveBranchIDFieldDefinition(DomainElementEditorModelBase aeditorModel, IDomainElementManager amanagerDomain)
		{
			// Looks up the floodwave branch id result field and wraps it in a read-only definition
			// that starts at 0.
			IField field = amanagerDomain.ResultField("FloodwaveElementResults_BranchID", "FloodwaveElementResults");
			DomainFieldDefinition returnval = new DomainFieldDefinition(aeditorModel, field, field.Name, 0);
			returnval.ReadOnly = true;

			return returnval;
		}

		#endregion

		#region constructor
		/// <summary>
		/// Private constructor: with only static factory methods exposed, no instances are ever
		/// created.
		/// </summary>
		private FieldDefinitionFactory()
		{
		}
		#endregion
	}

	#endregion
}
