/*
 * Converts flex table cell values into export text and looks up fields by id or by name for one
 * element type. GetValueToWrite picks a formatting rule from the column's FieldDataType. It uses
 * GetStringForValue for choice fields and adds double quotes around the result when both the data
 * type and the caller ask for it. GetFieldFromFieldID builds two field maps on its first call and
 * reuses them after that. Project, and therefore map building, needs FormModel to be a
 * FlexTableFormModel, so an instance made with the parameterless constructor cannot resolve
 * fields.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;
	public class FileExportFlextableBase
	{
		private SyrofenFormModel m_FormModel;

		/// <summary>
		/// Field id to IField. Both maps stay null until the first GetFieldFromFieldID call, then
		/// keep whatever the element type of that first call produced.
		/// </summary>
		private Hashtable m_FieldIdToFieldMap;
		private IDictionary<string, IField> m_FieldNameToFieldMap;

		public FileExportFlextableBase( SyrofenFormModel formModel )
		{
			m_FormModel = formModel;
		}

		public FileExportFlextableBase()
		{}

		#region Write to File Methods

		/// <summary>
		/// Returns an empty string when no branch sets a value. Only the collection, choice and
		/// multi-line text cases, plus real results whose value is the localized "no data" text,
		/// are quoted, and only when bCombineQuote is true.
		/// </summary>
		public string GetValueToWrite( ColumnDefinition acolumnDefinition, int aiIndex, bool bCombineQuote )
		{
			string strValue = string.Empty;
			bool bNeedCombineQuote = false;
			object value = acolumnDefinition.GetValueAt( aiIndex );
			FieldDataType dataType = acolumnDefinition.FieldDataType; 

			switch ( dataType )
			{
				case FieldDataType.Collection :
				{
					bNeedCombineQuote = true;
					object tempColumnDefinition = acolumnDefinition.FieldDefinition;
					ICollectionFieldDefinition collectionFieldDefinition = tempColumnDefinition as ICollectionFieldDefinition;
					if ( collectionFieldDefinition != null )
					{
						// Plain collections show a localized count such as one item versus 3
						// items. Domain collections supply their own tabular display text.
						if ( !( tempColumnDefinition is CollectionDomainFieldDefinition ) )
						{
							int iCount = collectionFieldDefinition.CollectionCountAt( aiIndex );
							string strItem = ( iCount == 1 ) ? TextManager.Current[ "propertyGridItem" ] : TextManager.Current[ "propertyGridItems" ];
							string strCountItems = TextManager.Current[ "hfwfsc.FlexGridControlUpdateGridCellInfoCountItems", iCount.ToString( CultureInfo.InvariantCulture ), strItem ];
							strValue = TextManager.Current[ "propertyGridCollectionWithCount" ] + strCountItems;
						}
						else
						{
							CollectionDomainFieldDefinition collectionDomainFieldDefinition = tempColumnDefinition as CollectionDomainFieldDefinition;
							strValue = collectionDomainFieldDefinition.GetTabularReportDisplayValue( aiIndex );
						}
					}
					break;
				}
				case FieldDataType.Enumerated :
				case FieldDataType.Referenced :
				{
					bNeedCombineQuote = true;
					object tempColumnDefinition = acolumnDefinition.FieldDefinition;
					IChoiceFieldDefinition choiceFieldDefinition = tempColumnDefinition as IChoiceFieldDefinition;
					if ( choiceFieldDefinition != null )
					{
						// Choice fields show the label of the stored value instead of the raw
						// value.
						strValue = GetStringForValue( value, choiceFieldDefinition, aiIndex );
					}
					else if ( value != null )
					{
						strValue = value.ToString();
					}
					else
					{
						strValue = TextManager.Current["noneWithBrackets"];
					}

					break;
				}
				case FieldDataType.Real :
				{
					//Currently we don't have access to the Field Unit Abbr. when writing out., 
					// but we do need to know when the field is a result and what kind of result.
					ResultFieldDefinitionBase resultValue = acolumnDefinition.FieldDefinition as ResultFieldDefinitionBase;
					if ( resultValue != null )
					{
						// A result column can carry the localized "no data" text in place of a
						// number. That text is quoted like other words.
						string strTempValue = value as string;
						if( strTempValue != null && strTempValue == TextManager.Current["NoDataAvailable_ShortText"] )
						{
							bNeedCombineQuote = true;
						}
					}

					if ( value != null )
					{
						string strDoubleValue = value as string;
						if( strDoubleValue != null )
						{
							strValue = strDoubleValue;
						}
						else if ( value is double )
						{
							// Invariant culture keeps the decimal point fixed, so 2.5 is always
							// written "2.5" whatever the user's locale. A value that is neither
							// string nor double leaves the empty string.
							strValue = ( ( double )value ).ToString( CultureInfo.InvariantCulture );
						}
					}
					break;
				}
				case FieldDataType.Boolean:
				{
					// A null or non-bool value is written as the localized False text.
					if ( value != null && ( value is bool ) && ( bool ) value )
					{
						strValue = TextManager.Current[ "True" ];
					}
					else
					{
						strValue = TextManager.Current[ "False" ];
					}
					break;
				}
				default :
				{
					if ( value != null )
					{
						strValue = value.ToString();
						// Only text containing line breaks is quoted, so "a\nb" becomes "a\nb"
						// wrapped in quotes. Single-line text is left unquoted.
						bNeedCombineQuote = strValue.Contains("\r") || strValue.Contains("\n") || strValue.Contains(Environment.NewLine);
					}
					break;
				}
			}

			if (bNeedCombineQuote && bCombineQuote)
			{
				strValue = @"""" + strValue + @"""";
			}

			return strValue;
		}

		/// <summary>
		/// Scans the choices valid at aiPosition and returns the key (the label) of the first
		/// DictionaryEntryEx whose Value equals aoValue. Entries of other types are skipped. A null
		/// list or no match gives the localized none text.
		/// </summary>
		protected string GetStringForValue( object aoValue, IChoiceFieldDefinition aiChoiceFD,
			int aiPosition )
		{
			IList lstchoice = aiChoiceFD.GetChoicesAt( aiPosition );

			if ( lstchoice != null ) 
			{
				foreach ( object dicEntry in lstchoice ) 
				{
					DictionaryEntryEx entry = dicEntry as DictionaryEntryEx;

					if ( entry != null )
					{
						if ( entry.Value.Equals( aoValue ) )
						{
							return entry.Key.ToString();
						}
					}	
				}
			}

			return TextManager.Current["noneWithBrackets"]; 
		}

		#endregion

		
		/// <summary>
		/// Looks up the id first and falls back to the name. Returns null when neither is known.
		/// elementType matters only on the first call, because that call builds the maps.
		/// </summary>
		protected IField GetFieldFromFieldID(int fieldID, string fieldName, int elementType)
		{
			if (m_FieldIdToFieldMap == null)
			{
				InitializeFieldIdMap( elementType );
			}
			
			if (m_FieldIdToFieldMap.Contains(fieldID))
			{
				return (IField) m_FieldIdToFieldMap[fieldID];
			}
			else if (m_FieldNameToFieldMap.ContainsKey(fieldName))
			{
				return m_FieldNameToFieldMap[fieldName];
			}
			return null;
		}

		protected string ReferencedByLabelFieldName(string origFieldName)
		{
			// For example "Label" becomes "Label(Label)". These suffixes name the extra label and
			// id columns derived from a referenced field.
			return origFieldName + "(Label)";
		}

		protected string  ReferencedByIDFieldName(string origFieldName)
		{
			return origFieldName +"(ID)";
		}

		#region protected properties

		protected SyrofenFormModel FormModel
		{
			get
			{
				return m_FormModel;
			}
		}

		protected IDomainProject Project
		{
			get
			{
				return (IDomainProject)((IProjectApplicationModel)(( FlexTableFormModel) FormModel).FlexTableApplicationModel).ProjectManager.CurrentProject;
			}
		}

		
		#endregion

		#region private members

		/// <summary>
		/// Gathers the fields of every alternative type for elementType. When the field manager is
		/// an IFieldManagerEx, the flex table fields and modeling element fields are also added.
		/// Later entries with an id or name already in a map overwrite the earlier ones through the
		/// indexer.
		/// </summary>
		private void InitializeFieldIdMap(int elementType)
		{
			m_FieldIdToFieldMap = new Hashtable();
			m_FieldNameToFieldMap = new Dictionary<string, IField>();

			AlternativeTypeCollection collection = Project.DomainDataSet.DomainDataSetType().AlternativeTypes();

			foreach (IAlternativeType alt in collection  )
			{
				FieldCollection fields = Project.DomainDataSet.FieldManager.DomainElementFields(alt.Id, elementType );
				if (Project.DomainDataSet.FieldManager is IFieldManagerEx)
				{
					fields.AddRange(((IFieldManagerEx)Project.DomainDataSet.FieldManager).SupportedFlexTableFields(elementType, false));
					fields.AddRange(Project.DomainDataSet.FieldManager.ModelingElementFields(ModelingElementType.DomainElement, elementType));
				}

				for (int i=0; i<fields.Count; i++)
				{
					m_FieldIdToFieldMap[fields[i].Id] = fields[i];
                    m_FieldNameToFieldMap[fields[i].Name] = fields[i];
				}
			}

			//Add calculated Result fields that are not domain element fields
			IDomainElementManager elemManager = Project.DomainDataSet.DomainElementManager(elementType);
			FieldCollection supportFieldCollection = elemManager.SupportedResultFields();

			for (int i = 0; i < supportFieldCollection.Count; i++)
			{
				IField field = supportFieldCollection[i];
				
				// Only enumerated result fields are added to the maps. Other supported result
				// fields are not resolvable here.
				if (field.FieldDataType == FieldDataType.Enumerated)
				{
					m_FieldIdToFieldMap[field.Id] = field;
					m_FieldNameToFieldMap.Add(field.Name, field);
				}
			}
		}
		#endregion

	}
}
