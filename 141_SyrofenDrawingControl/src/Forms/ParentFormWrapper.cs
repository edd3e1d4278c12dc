/*
 * Gives a client typed access to the domain elements of the project open in a
 * GraphicalDrawingParentForm. Element types are addressed by text label and fields by display
 * label. Each call turns the type label into an ID with ElementTypeIDFor and reaches the current
 * project through the parent form's application model. Values are read or written through field
 * definitions taken from a property grid editor model. Those editor models, and the
 * label-to-definition tables built from them, are cached per type ID in two lazily created maps
 * shared by the setter, the getters and GetEnumerationDisplayValue, and the cached editor is moved
 * to the requested element before values are touched.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Forms
{
	#region ParentFormWrapper

	/// <summary>
	///  Wraps the GraphicalDrawingParentForm and exposes selected methods and items
	///  to the calling client without requiring the ParentForm to over-expose the
	///  IParentForm interface
	/// </summary>

	public class ParentFormWrapper : System.Windows.Forms.Control
	{
		/// <summary>
		/// Constructor for new ParentFormWrapper
		/// </summary>
		public ParentFormWrapper( GraphicalDrawingParentForm parentForm )
		{
			// The field must be set before the next line, because ParentForm reads it when the
			// wrapper adds itself to the parent form's Controls collection.
			m_parentForm = parentForm;

			// ADD child to our parent
			ParentForm.Controls.Add( this );
		}

		/// <summary>
		/// Maps a type label to its DomainElementType ID. The match is exact and case-sensitive, so
		/// "manhole" or any unlisted label falls to the default Null ID.
		/// </summary>
		public int ElementTypeIDFor( string elementTypeLabel )
		{
			switch( elementTypeLabel )
			{
				case "Catchment":
					return (int)DomainElementType.CatchmentElementManager;
				case "CatchBasin":
					return (int)DomainElementType.CatchBasinElementManager;
				case "Channel":
					return (int)DomainElementType.ChannelElementManager;
				case "Conduit":
					// Both "Conduit" and "IdahoPipe" resolve to the IdahoPipe manager ID.
					return (int)DomainElementType.IdahoPipeElementManager;
				case "CrossSectionNode":
					return (int)DomainElementType.CrossSectionNodeElementManager;
				case "FCV":
					return (int)DomainElementType.FCVElementManager;
				case "GPV":
					return (int)DomainElementType.GPVElementManager;
				case "GutterLink":
					return (int)DomainElementType.GutterLinkElementManager;
				case "IdahoHydrant":
					return (int)DomainElementType.IdahoHydrantElementManager;
				case "IdahoJunction":
					return (int)DomainElementType.IdahoJunctionElementManager;
				case "IdahoPipe":
					return (int)DomainElementType.IdahoPipeElementManager;
				case "IdahoReservoir":
					return (int)DomainElementType.IdahoReservoirElementManager;
				case "IdahoSpotElevation":
					return (int)DomainElementType.IdahoSpotElevationElementManager;
				case "IdahoTank":
					return (int)DomainElementType.IdahoTankElementManager;
				case "JunctionChamber":
					return (int)DomainElementType.JunctionChamberElementManager;
				case "Manhole":
					return (int)DomainElementType.ManholeElementManager;
				case "Outfall":
					return (int)DomainElementType.OutfallElementManager;
				case "PBV":
					return (int)DomainElementType.PBVElementManager;
				case "Pond":
					return (int)DomainElementType.PondElementManager;
				case "PondOutletStructure":
					return (int)DomainElementType.PondOutletStructureElementManager;
				case "PressureIsolationValve":
					return (int)DomainElementType.PressureIsolationValveElementManager;
				case "PressureJunction":
					return (int)DomainElementType.PressureJunctionElementManager;
				case "CustomerNode":
					return (int)DomainElementType.CustomerNodeElementManager;
				case "ScadaElement":
					return (int)DomainElementType.ScadaElementManager;
				case "PressurePipe":
					return (int)DomainElementType.PressurePipeElementManager;
				case "PRV":
					return (int)DomainElementType.PRVElementManager;
				case "PSV":
					return (int)DomainElementType.PSVElementManager;
				case "PumpStation":
					return (int)DomainElementType.PumpStationElementManager;
				case "StandardPump":
					return (int)DomainElementType.StandardPumpElementManager;
				case "TCV":
					return (int)DomainElementType.TCVElementManager;
				case "VariableSpeedPumpBattery":
					return (int)DomainElementType.VariableSpeedPumpBatteryElementManager;
				case "WetWell":
					return (int)DomainElementType.WetWellElementManager;
				default:
					return (int)DomainElementType.Null;
			}
		}

		/// <summary>
		/// Returns how many elements the type's manager holds. A missing application model, current
		/// project or manager each shows a message box and returns 0, so a result of 0 cannot be
		/// told apart from a failed lookup.
		/// </summary>
		public int ElementTypeCount( string elementTypeLabel )
		{
			if( DomainApplicationModel == null )
			{
				MessageBox.Show( "DomainApplicationModel is null." );
				return 0;
			}

			// This is a direct cast, so a current project that is not an IDomainProject throws
			// here instead of reaching the null check.
			IDomainProject domainProject = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
			if( domainProject == null )
			{
				MessageBox.Show( "Project is null." );
				return 0;
			}

			IDomainElementManager elementManager = domainProject.DomainDataSet.DomainElementManager( ElementTypeIDFor( elementTypeLabel ) );
			if( elementManager == null )
			{
				MessageBox.Show( "Manager is null." );
				return 0;
			}

			return elementManager.Count;
		}

		/// <summary>
		/// Returns the element ID at a zero-based position in the manager's ID list. The index goes
		/// through Convert.ToInt32, so an int, a numeric string or a double are accepted, and
		/// anything outside 0..Count-1 gives -1. For example, with 5 elements, index "2" yields
		/// ElementIDs()[2] and index 5 yields -1.
		/// </summary>
		public int ElementIdAt( string elementTypeLabel, object index )
		{
			IDomainProject domainProject = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
			IDomainElementManager elementManager = domainProject.DomainDataSet.DomainElementManager( ElementTypeIDFor( elementTypeLabel ) );
			if( Convert.ToInt32( index ) > -1 &&
			   Convert.ToInt32( index ) < elementManager.Count )
				return elementManager.ElementIDs()[Convert.ToInt32( index )];
			return -1;
		}

		/// <summary>
		/// Writes one field value for an element and reports success. The type's editor model is
		/// created once, for this element's ID, and cached; later calls reuse it after moving it to
		/// the requested element. Any exception along the way is swallowed and reported as false.
		/// </summary>
		public bool SetDomainElementFieldValue( string elementTypeLabel, int elementID, string fieldLabel, object val )
		{
			bool result = false;
			try
			{
				if( !PropertyGridEditorModelMap.Contains( ElementTypeIDFor( elementTypeLabel ) ) )
				{
					PropertyGridEditorModelMap[ ElementTypeIDFor( elementTypeLabel ) ] = DomainApplicationModel.EditorModelFactory.PropertyGridEditorModelFor( (DomainElementType)ElementTypeIDFor( elementTypeLabel ), elementID, DomainProject ) as IPropertyGridEditorModel;
				}

				IPropertyGridEditorModel editor = (IPropertyGridEditorModel)PropertyGridEditorModelMap[ ElementTypeIDFor( elementTypeLabel ) ];

				// The cached editor may still point at the element of an earlier call, so it is
				// moved to this element before its field definitions are used.
				if( ( editor as IDomainElementEditorModel ).ElementId != elementID )
					editor.UpdateElementID( elementID );

				// A fresh table is allocated on every call, but it is kept only when the type has
				// no cached label map yet; otherwise the cached one replaces it below.
				IDictionary resultDictionary = new Hashtable( editor.FieldDefinitions.Count );

				if( !FieldDefinitionMap.Contains( ElementTypeIDFor( elementTypeLabel ) ) )
				{
					for( int k = 0; k < editor.FieldDefinitions.Count; k++ )
					{
						// Keyed by display label, so if two definitions share a label the later
						// one overwrites the earlier.
						resultDictionary[ ( (IFieldDefinition)editor.FieldDefinitions[k] ).Label ] = editor.FieldDefinitions[k];
					}
					FieldDefinitionMap[ ElementTypeIDFor( elementTypeLabel ) ] = resultDictionary;
				}

				resultDictionary = (IDictionary)FieldDefinitionMap[ ElementTypeIDFor( elementTypeLabel ) ];

				if( resultDictionary.Contains( fieldLabel ) )
				{
					IDomainFieldDefinition fieldDef = (IDomainFieldDefinition)resultDictionary[ fieldLabel ];

					// The value is written through the field definition and only takes hold once
					// the editor commits. An unknown field label skips both steps and
					// reports failure.
					fieldDef.SetValue( elementID, val );

					editor.Commit();

					result = true;
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns a labelled field's FieldDataType as an int, or Text when the field label is
		/// unknown. It uses the same per-type caches as the other accessors. When this method
		/// creates the editor, the editor is built for element ID 0 and never moved, since only the
		/// definition's type is read.
		/// </summary>
		public int GetFieldDataTypeFor( string elementTypeLabel, string fieldLabel )
		{
			// Swizzle up the property grid

			if( !PropertyGridEditorModelMap.Contains( ElementTypeIDFor( elementTypeLabel ) ) )
			{
				PropertyGridEditorModelMap[ ElementTypeIDFor( elementTypeLabel ) ] = DomainApplicationModel.EditorModelFactory.PropertyGridEditorModelFor( (DomainElementType)ElementTypeIDFor( elementTypeLabel ), 0, DomainProject ) as IPropertyGridEditorModel;
			}

			IPropertyGridEditorModel editor = (IPropertyGridEditorModel)PropertyGridEditorModelMap[ ElementTypeIDFor( elementTypeLabel ) ];

			IDictionary resultDictionary = new Hashtable( editor.FieldDefinitions.Count );

			if( !FieldDefinitionMap.Contains( ElementTypeIDFor( elementTypeLabel ) ) )
			{
				for( int k = 0; k < editor.FieldDefinitions.Count; k++ )
				{
					resultDictionary[ ( (IFieldDefinition)editor.FieldDefinitions[k] ).Label ] = editor.FieldDefinitions[k];
				}
				FieldDefinitionMap[ ElementTypeIDFor( elementTypeLabel ) ] = resultDictionary;
			}

			resultDictionary = (IDictionary)FieldDefinitionMap[ ElementTypeIDFor( elementTypeLabel ) ];

			if( resultDictionary.Contains( fieldLabel ) )
			{
				IDomainFieldDefinition fieldDef = (IDomainFieldDefinition)resultDictionary[ fieldLabel ];

				return (int)fieldDef.FieldDataType;
			}
			else
				return (int)Syrofen.Support.Support.FieldDataType.Text;
		}

		/// <summary>
		/// Reads a field value for an element, shaped by the field's data type. Integers are
		/// unboxed to int, enumerated fields go through their choice list or their start/stop node
		/// fields, and every other type returns the raw value. An unknown field label gives null.
		/// </summary>
		public object GetDomainElementFieldValue( string elementTypeLabel, int elementID, string fieldLabel )
		{
			// Swizzle up the property grid

			if( !PropertyGridEditorModelMap.Contains( ElementTypeIDFor( elementTypeLabel ) ) )
			{
				PropertyGridEditorModelMap[ ElementTypeIDFor( elementTypeLabel ) ] = DomainApplicationModel.EditorModelFactory.PropertyGridEditorModelFor( (DomainElementType)ElementTypeIDFor( elementTypeLabel ), elementID, DomainProject ) as IPropertyGridEditorModel;
			}

			IPropertyGridEditorModel editor = (IPropertyGridEditorModel)PropertyGridEditorModelMap[ ElementTypeIDFor( elementTypeLabel ) ];

			if( ( editor as IDomainElementEditorModel ).ElementId != elementID )
				editor.UpdateElementID( elementID );

			IDictionary resultDictionary = new Hashtable( editor.FieldDefinitions.Count );

			if( !FieldDefinitionMap.Contains( ElementTypeIDFor( elementTypeLabel ) ) )
			{
				for (int k = 0; k < editor.FieldDefinitions.Count; k++)
				{
					resultDictionary[ ( (IFieldDefinition)editor.FieldDefinitions[k] ).Label ] = editor.FieldDefinitions[k];
				}
				FieldDefinitionMap[ ElementTypeIDFor( elementTypeLabel ) ] = resultDictionary;
			}

			resultDictionary = (IDictionary)FieldDefinitionMap[ ElementTypeIDFor( elementTypeLabel ) ];

			if( resultDictionary.Contains( fieldLabel ) )
			{
				IDomainFieldDefinition fieldDef = (IDomainFieldDefinition)resultDictionary[ fieldLabel ];

				switch( fieldDef.FieldDataType )
				{
					case Syrofen.Support.Support.FieldDataType.Integer:
						// The unboxing cast needs the stored value to be a boxed int; any other
						// numeric type throws.
						return (int)fieldDef.GetValue( elementID );
					case Syrofen.Support.Support.FieldDataType.Enumerated:
						if( fieldDef is IChoiceFieldDefinition )
						{
							IChoiceFieldDefinition choiceFieldDef = (IChoiceFieldDefinition)fieldDef;
							IList choices = choiceFieldDef.Choices;
							object val = fieldDef.GetValue( elementID );
							// Returns the first choice whose Value equals the stored value as an
							// int. Failing that, it returns a choice whose Key is the very same
							// object, because == on object compares references.
							for( int z = 0; z < choices.Count; z++ )
							{
								DictionaryEntryEx elem = (DictionaryEntryEx)choices[ z ];
								if( (int)elem.Value == (int)val )
									return elem.Value;
								else
									if( elem.Key == val )
										return elem.Key;
							}
						}
						else
							if( fieldDef is Syrofen.Framework.EditorModel.StartStopNodeLabelFieldDefinition )
							{
								Syrofen.Framework.EditorModel.StartStopNodeLabelFieldDefinition fieldDefStartStop = ( fieldDef as Syrofen.Framework.EditorModel.StartStopNodeLabelFieldDefinition );
								// A start/stop label definition reads from its start node field or
								// its stop node field, chosen by IsStartNode.
								if( fieldDefStartStop.IsStartNode )
									return fieldDefStartStop.StartNodeField.GetValue( elementID );
								else
									return fieldDefStartStop.StopNodeField.GetValue( elementID );
							}
						// Reached only when the enumerated branch finds nothing to return; control
						// then ends at the null return below.
						break;
					default:
						return fieldDef.GetValue( elementID );
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the element's type from its ID, turns it into the standard type name and hands off
		/// to the label-based overload. That overload maps the name back to an ID through
		/// ElementTypeIDFor, so a name the switch does not list resolves to the Null ID.
		/// </summary>
		public object GetDomainElementFieldValue( int elementID, string fieldLabel )
		{
			int elementType = DomainProject.DomainDataSet.DomainElementTypeID( elementID );

			return this.GetDomainElementFieldValue( StandardDomainElementTypeName.GetStandardDomainElementTypeName( elementType ), elementID, fieldLabel );
		}

		/// <summary>
		/// Looks up elements carrying the given label. With one match the type label is ignored.
		/// With several, the list is scanned from the end and the last ID of the requested type
		/// wins: matches [10, 22, 35], where 22 and 35 are of that type, return the value for 35.
		/// No match, or no match of that type, gives null.
		/// </summary>
		public object GetDomainElementFieldValue( string elementTypeLabel, string elementLabel, string fieldLabel )
		{
			IDomainDataSetSearch search = DomainProject.DomainDataSet as IDomainDataSetSearch;

			HmIDCollection domainElements = search.GetDomainElementIDsForLabel( elementLabel, false );

			if( domainElements.Count > 1 )
			{
				int typeID = ElementTypeIDFor( elementTypeLabel );

				for( int i = domainElements.Count - 1; i >= 0; i-- )
				{
					if( DomainProject.DomainDataSet.DomainElementTypeID( domainElements[ i ] ) == typeID )
					{
						return this.GetDomainElementFieldValue( domainElements[ i ], fieldLabel );
					}
				}

				return null;
			}
			else
				if( domainElements.Count == 1 )
				{
					return GetDomainElementFieldValue( domainElements[ 0 ], fieldLabel );
				}
			return null;
		}

		/// <summary>
		/// Turns a stored enumeration value into its display text. The field definition is found by
		/// label through the shared caches, then matched by Name against the manager's supported
		/// and result fields. The first field that matches is cast to IEnumeratedField, and its
		/// members are turned into a choice list keyed by enumeration value.
		/// </summary>
		public object GetEnumerationDisplayValue( int elementID, int enumValue, string fieldLabel )
		{
			string elementTypeLabel = StandardDomainElementTypeName.GetStandardDomainElementTypeName( DomainProject.DomainDataSet.DomainElementTypeID( elementID ) );

			if( !PropertyGridEditorModelMap.Contains( ElementTypeIDFor( elementTypeLabel ) ) )
			{
				PropertyGridEditorModelMap[ ElementTypeIDFor( elementTypeLabel ) ] = DomainApplicationModel.EditorModelFactory.PropertyGridEditorModelFor( (DomainElementType)ElementTypeIDFor( elementTypeLabel ), elementID, DomainProject ) as IPropertyGridEditorModel;
			}

			IPropertyGridEditorModel editor = (IPropertyGridEditorModel)PropertyGridEditorModelMap[ ElementTypeIDFor( elementTypeLabel ) ];

			if( ( editor as IDomainElementEditorModel ).ElementId != elementID )
				editor.UpdateElementID( elementID );

			IDictionary resultDictionary = new Hashtable( editor.FieldDefinitions.Count );

			if( !FieldDefinitionMap.Contains( ElementTypeIDFor( elementTypeLabel ) ) )
			{
				for( int k = 0; k < editor.FieldDefinitions.Count; k++ )
				{
					resultDictionary[ ( (IFieldDefinition)editor.FieldDefinitions[k] ).Label ] = editor.FieldDefinitions[k];
				}
				FieldDefinitionMap[ ElementTypeIDFor( elementTypeLabel ) ] = resultDictionary;
			}

			resultDictionary = (IDictionary)FieldDefinitionMap[ ElementTypeIDFor( elementTypeLabel ) ];

			if( resultDictionary.Contains( fieldLabel ) )
			{
				IDomainFieldDefinition fieldDef = (IDomainFieldDefinition)resultDictionary[ fieldLabel ];

				string fieldName = fieldDef.Name;

				int typeID = DomainProject.DomainDataSet.DomainElementTypeID( elementID );

				IDomainElementManager etm = DomainProject.DomainDataSet.DomainElementManager( typeID );

				FieldCollection fields = etm.SupportedFields();

				// Result fields are appended so that enumerations found only among result fields
				// can be resolved as well.
				fields.AddRange( etm.SupportedResultFields() );

				IEnumeratedField enumField = null;

				for( int i = 0; i < fields.Count; i++ )
				{
					if( fields[ i ].Name == fieldName )
					{
						enumField = (IEnumeratedField)fields[ i ];
						break;
					}
				}
				if( enumField != null )
				{
					IDictionary thisDict = NewFactoryChoiceList( enumField );
					// The lookup uses the boxed int enumValue as its key, so it only finds members
					// whose EnumerationValue boxes to an equal int.
					DictionaryEntryEx dEntEx = (DictionaryEntryEx)thisDict[ enumValue ];
					// Value holds the translated display text built in NewFactoryChoiceList, not
					// the enumeration number.
					return dEntEx.Value.ToString();
				}
			}
			return null;
		}

		public object GetReferenceLabel( int supportElementID )
		{
			if( supportElementID > 0 )
			{
				IField labelField = DomainProject.DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.StructuralNode, DomainProject.DomainDataSet.SupportElementTypeID( supportElementID ) );

				return ( labelField.GetValue( supportElementID ) ).ToString();
			}
			else
				return "<none>";
		}

		/// <summary>
		/// Lists all element IDs of a type. A label whose ID is not positive gives an empty
		/// collection and never reaches the manager lookup.
		/// </summary>
		public HmIDCollection GetDomainElementIDsFor(string elementTypeLabel)
		{
			int id = ElementTypeIDFor( elementTypeLabel );

			if( id > 0 )
			{
				IDomainElementManager etm = DomainProject.DomainDataSet.DomainElementManager( id );

				return etm.ElementIDs();
			}
			else
				return new HmIDCollection();
		}

		/// <summary>
		/// Returns one field's values for every element of a type, or null for an unknown field
		/// label. Unlike the single-element accessors, it takes its definitions from the table
		/// editor model and rebuilds the label map on every call without caching it.
		/// </summary>
		public IDictionary GetDomainElementFieldValues( string elementTypeLabel, string fieldLabel )
		{
			IDomainElementEditorModel tableModel = (IDomainElementEditorModel)DomainApplicationModel.EditorModelFactory.GetTableEditorModel( ElementTypeIDFor( elementTypeLabel ) );

			IDictionary resultDictionary = new Hashtable( tableModel.FieldDefinitions.Count );

			for( int k = 0; k < tableModel.FieldDefinitions.Count; k++ )
			{
				resultDictionary[ ( (IFieldDefinition)tableModel.FieldDefinitions[k] ).Label ] = tableModel.FieldDefinitions[k];
			}

			if( resultDictionary.Contains( fieldLabel ) )
			{
				IDomainFieldDefinition fieldDef = (IDomainFieldDefinition)resultDictionary[ fieldLabel ];

				// Unitized definitions are read one element at a time into a dictionary keyed by
				// element ID and sized to the element count; other definitions return their own
				// GetValues result.
				if( fieldDef is IUnitizedFieldDefinition )
				{
					IDomainElementManager etm = DomainProject.DomainDataSet.DomainElementManager( ElementTypeIDFor( elementTypeLabel ) );

					HmIDCollection elementIDs = etm.ElementIDs();

					IHmIDToObjectDictionary valueDictionary = new HmIDToObjectHashtable( elementIDs.Count );

					for( int i = 0; i < elementIDs.Count; i++ )
					{
						valueDictionary.Add( elementIDs[ i ], fieldDef.GetValue( elementIDs[ i ] ) );
					}
					return valueDictionary;
				}
				else
					return fieldDef.GetValues();
			}
			return null;
		}

		/// <summary>
		/// Builds a choice list for an enumerated field. Each entry is keyed by the member's
		/// EnumerationValue and holds a DictionaryEntryEx pairing that value with text from
		/// TextManager. The text key is the field name and member name joined by an underscore and
		/// lower-cased, so field Status with member Open gives "status_open".
		/// </summary>
		private IDictionary NewFactoryChoiceList(IEnumeratedField aief)
		{
			IDictionary dictionary = new Hashtable();
			IEnumeratedMember[] members = aief.GetEnumeratedMembers();
			int length = members.Length;

			for (int i = 0; i < length; i++)
			{
				IEnumeratedMember member = members[i];
				string display = String.Empty;
				StringBuilder sb = new StringBuilder();
				sb.Append( aief.Name );
				sb.Append( "_" );
				sb.Append( member.Name );
				display = TextManager.Current[ sb.ToString().ToLowerInvariant() ];

				// Hashtable.Add throws if two members share an EnumerationValue.
				dictionary.Add( member.EnumerationValue, NewFactoryChoiceListElement( member.EnumerationValue, display ) );
			}

			return dictionary;
		}

		private object NewFactoryChoiceListElement(object aoKey, object aoValue)
		{
			return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.keyAsText);
		}

		#region Private Properties

		private GraphicalDrawingParentForm ParentForm
		{
			get { return m_parentForm; }
		}

		/// <summary>
		/// Created on first use: one editor model per element type ID, reused across all elements
		/// of that type.
		/// </summary>
		private IHmIDToObjectDictionary PropertyGridEditorModelMap
		{
			get
			{
				if ( null == m_propertyGridMap )
					m_propertyGridMap = new HmIDToObjectHashtable( 25 );

				return m_propertyGridMap;
			}
		}

		/// <summary>
		/// Created on first use: a map from element type ID to that type's
		/// label-to-field-definition table, filled on first access per type and never cleared.
		/// </summary>
		private IHmIDToObjectDictionary FieldDefinitionMap
		{
			get
			{
				if( null == m_fieldDefinitionMap )
					m_fieldDefinitionMap = new HmIDToObjectHashtable( 100 );

				return m_fieldDefinitionMap;
			}
		}

		/// <summary>
		/// Read through the parent form's UI model on every access, so it follows whatever
		/// application model the form holds at that moment. The cast throws if that model is not a
		/// DomainApplicationModel.
		/// </summary>
		private DomainApplicationModel DomainApplicationModel
		{
			get { return (DomainApplicationModel)ParentForm.GraphicalParentFormUIModel.ApplicationModel; }
		}

		/// <summary>
		/// Uses as, so a current project that is not an IDomainProject comes back as null.
		/// </summary>
		private IDomainProject DomainProject
		{
			get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
		}

		#endregion

		#region Private Data

		private GraphicalDrawingParentForm m_parentForm;
		private IHmIDToObjectDictionary m_propertyGridMap;
		private IHmIDToObjectDictionary m_fieldDefinitionMap;

		#endregion
	}

	#endregion
}
