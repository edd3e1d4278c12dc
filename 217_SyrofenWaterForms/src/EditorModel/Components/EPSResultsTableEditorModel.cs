/*
 * Builds the time-varying results table for one element, with columns taken from the element
 * manager's supported fields. The constructor builds field definitions and then column definitions
 * from them, and both steps are skipped when no scenario manager is present. Field index 0 is left
 * to the base class; each later field gets a flag, status-choice or unitized definition according
 * to its data type. GraphableFieldNames lazily builds and caches the list of graphable labels
 * together with a label-to-field map, and FieldLabelToFieldMap only returns that cache.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Components
{
	public class EPSResultsTableEditorModel : TimeVariantTableEditorModelBase
	{
		private string m_stringLabel;
		private int    m_intID;
		private ArrayList  m_supportedGraphableFieldNames = null;
		private Hashtable m_FieldLabelToFieldMap = null;

		public EPSResultsTableEditorModel( int id, string label, TimeStepElementListManager listManager, string stringName, NumericPresentationManager anpm, IScenarioManager scenarioManager)
			: base ( listManager, stringName, anpm, scenarioManager )
		{
			m_stringLabel = label;
			m_intID = id;

			// Field definitions must exist first, because InitializeColumnDefinitions builds one
			// column per field definition.
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
		}

		public override object[] GraphableFieldNames()
		{
			// The result is built on the first call and reused afterwards, so fields added to the
			// manager later never appear in it.
			if (m_supportedGraphableFieldNames == null) 	// create only once
			{
				FieldCollection fieldCollection = ElementManager.SupportedFields();

				m_supportedGraphableFieldNames = new ArrayList(fieldCollection.Count);
				m_FieldLabelToFieldMap = new Hashtable(fieldCollection.Count);

			
				for(int i = 0; i < fieldCollection.Count; i++) 
				{
					// Only Real fields other than the time field qualify, and the first field with
					// a given label wins: if two Real fields are both labelled "Pressure", only
					// the earlier one is kept.
					if ((fieldCollection[i].FieldDataType == FieldDataType.Real) && 
						(fieldCollection[i].Name != "TimeField") &&
						(!m_FieldLabelToFieldMap.ContainsKey(fieldCollection[i].Label)))
					{
						m_supportedGraphableFieldNames.Add(fieldCollection[i].Label);
						m_FieldLabelToFieldMap.Add(fieldCollection[i].Label, fieldCollection[i]);
					}
				}
			}

			return m_supportedGraphableFieldNames.ToArray();
		}

		/// <summary>
		/// Matches on Name, not Label, using a linear search, and returns null when no supported
		/// field has that name.
		/// </summary>
		public override IField FieldNamed(string afieldName)
		{
			FieldCollection fc = ElementManager.SupportedFields();
			for (int i = 0; i < fc.Count; i++)
			{
				if (fc[i].Name == afieldName)
				{
					return fc[i];
				}
			}
			return null;
		}

		public override IList ReportFieldDefinitions()
		{
			return FieldDefinitions;
		}

		/// <summary>
		/// This stays null until GraphableFieldNames has run once, so callers must call that method
		/// before using the map.
		/// </summary>
		public override Hashtable FieldLabelToFieldMap
		{
			get
			{
				return m_FieldLabelToFieldMap;
			}
		}

		public override int ElementId
		{
			get 
			{
				return m_intID;
			}
		}

		public override string ElementLabel 
		{
			get 
			{
				return m_stringLabel;
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			if ( ScenarioManager != null )	// Skip out if there is no scenario manager, as we cannot initialize.
			{
				// This first column is actually the simulation time, and thus is initialized in the
				// base class.
				base.InitializeFieldDefinitions();

				FieldCollection fc = ElementManager.SupportedFields();
				// Start at 1 because we already got the TimeField from the base.
				for (int i = 1; i < fc.Count; i++)
				{
					// The casts to IResultField and IResultTimeVariantField throw for any
					// supported field that does not implement them.
					IResultField dataField = (IResultField)fc[i];
					switch (dataField.FieldDataType)
					{
						case FieldDataType.Integer:	// Flags
							FieldDefinitions.Add( new EPSNonUnitizedResultTimeVariantFieldDefinition( this, ( IResultTimeVariantField) dataField, ScenarioManager ) );
							break;
						case FieldDataType.Text:	// Statuses

							FieldDefinitions.Add( new EPSResultTimeVariantChoiceFieldDefinition( this, ( IResultTimeVariantField )dataField, this.ScenarioManager ) );
							( ( ChoiceResultTimeVariantFieldDefinition ) FieldDefinitions[ FieldDefinitions.Count - 1 ] ).ChoiceDisplayMember = "Key";
							( ( ChoiceResultTimeVariantFieldDefinition ) FieldDefinitions[ FieldDefinitions.Count - 1 ] ).ChoiceValueMember = "Value";
							( ( ChoiceResultTimeVariantFieldDefinition ) FieldDefinitions[ FieldDefinitions.Count - 1 ] ).PickOnly = true;

							( ( ChoiceResultTimeVariantFieldDefinition ) FieldDefinitions[ FieldDefinitions.Count - 1 ] ).ChoicesDelegate = new ChoicesDelegate( HandleResultsList );

							// continue has the same effect as break here, since nothing follows
							// the switch inside the loop.
							continue;
						default:
							// The formatter is looked up by the numeric formatter name of the
							// field's type.
							FieldDefinitions.Add( new EPSUnitizedResultTimeVariantFieldDefinition( this, ( IResultTimeVariantField) dataField, ScenarioManager, base.NumericPresentationManager[ (( IDomainField ) dataField).FieldType.NumericFormatterName ] ) );
							break;

					}
				}
			}
		}
		protected override void InitializeColumnDefinitions()
		{
			if ( ScenarioManager != null )	// Skip out if there is no scenario manager, as we cannot initialize.
			{
				m_listColumnDefinitions = new ArrayList ( FieldDefinitions.Count );
				for ( int i = 0; i < FieldDefinitions.Count ; i++ )
				{
					// Command field definitions get no column, so column positions can differ from
					// field definition positions.
					if ( ! ( FieldDefinitions[ i ]  is CommandFieldDefinition ) )
					{
						ColumnDefinitions.Add( new ColumnDefinition ( (IFieldDefinition) FieldDefinitions[i], 15 ) );
					}
				}
			}
		}

		/// <summary>
		/// Produces the choices for a status column: the enumerated choices of the field whose Name
		/// matches the definition, followed by a translated no-data entry whose value is NaN.
		/// </summary>
		private IList HandleResultsList( IFieldDefinition fd, int id)
		{
			FieldCollection fc = ElementManager.SupportedFields();
			int fieldIndex = -1;
			for ( int i = 0; i < fc.Count; i++)
			{
				IField field = fc[i];
				if ( field.Name == fd.Name )
				{
					fieldIndex = i;
					break;
				}
			}
			// When no field name matches, the returned list holds only the no-data entry.
			IList returnChoiceList = new ArrayList();
			if ( fieldIndex > -1 )
			{
				returnChoiceList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList( fc[fieldIndex] as IEnumeratedField );
			}
			returnChoiceList.Add( new DictionaryEntryEx ( TextManager.Current["NoDataAvailable_ShortText"], double.NaN, DictionaryEntryExStringType.HasBeenTranslated ) );

			return returnChoiceList;
		}
	}
}
