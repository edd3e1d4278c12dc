/*
 * Drives a table editor for a collection of outlet structures, where the fields that apply to a
 * row depend on that row's structure type. InitializeFieldDefinitions registers every possible
 * field once, each under a string name. The other members look fields up by those same names
 * through FieldDefinitionNamed, so a changed string in one place breaks the lookups in another.
 * For a given row, FieldDefinitionsForRow and ReportSectionForRow read the row's
 * OutletStructureType value and then its nested subtype choices (orifice type and orientation,
 * riser type, weir type) to pick the fields, one for the editor and one for a report. The only
 * column is the structure type, and row labels come from localized text keyed by that type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	#region -- class CompositeOutletStructuresCollectionTableEditorModel --

	/// <summary>
	/// CompositeOutletStructuresCollectionTableEditorModel model implementation.
	/// </summary>
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class CompositeOutletStructuresCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase, IListViewEditorModel
	{
		#region Constructors

		/// <summary>
		/// CompositeOutletStructuresCollectionTableEditorModel constructor
		/// </summary>
		public CompositeOutletStructuresCollectionTableEditorModel( ICollectionFieldListManager aicflm,
			string stringName, NumericPresentationManager anpm )
			: base( aicflm, stringName, anpm )
		{
		}

		/// <summary>
		/// GetRowLabelAt implementation
		/// </summary>
		/// <param name="aintIndex"></param>
		/// <returns></returns>
		public override string GetRowLabelAt( int aintIndex )
		{
			// Only indices from zero up are looked up; any negative index skips the field access
			// and falls through to the empty label.
			if ( aintIndex > -1 )
			{
				// Label depends on OutletStructure type
				IPositioningFieldDefinition ofd = (IPositioningFieldDefinition)FieldDefinitionNamed( "OutletStructureType" );
				OutletStructureTypeEnum outstruct = (OutletStructureTypeEnum)ofd.GetValueAt( aintIndex );
				// The enum name is lowercased with the invariant culture so the text key does not
				// change with the user's locale; a row holding OutletStructureTypeEnum.RiserType
				// gives the key "outletstructuretype_risertype", which TextManager.Current
				// resolves to the shown label.
				return TextManager.Current["outletstructuretype_" + outstruct.ToString().ToLower( CultureInfo.InvariantCulture )];
			}

			return string.Empty;
		}

		/// <summary>
		/// Implements abstract function for rowreport
		/// </summary>
		public override Syrofen.Framework.Support.IReportSection ReportSectionForRow( Syrofen.Framework.Support.IReportGenerator reportGenerator, int aintRow )
		{
			// Builds one report section for a single row, named and labelled after this editor
			// model. Its field definitions are added in the order they appear: the structure type,
			// the LandaVioion and elevation fields shared by all types, then the type-specific
			// fields chosen by the nested switches below, each read at aintRow.
			Syrofen.Framework.Support.IReportSection irs = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection(
				this.Name, this.Label, reportGenerator );
			irs.UsePosition = true;
			IList fieldDefinitions = new ArrayList( 10 );

			// Add Outlet Structrue Type
			IPositioningFieldDefinition structTypeFieldDef = (IPositioningFieldDefinition)FieldDefinitionNamed( "OutletStructureType" );
			// The type field itself is listed first in the report, while FieldDefinitionsForRow
			// only reads it to choose a branch and leaves it out of its list.
			irs.FieldDefinitions.Add( structTypeFieldDef );

			// Add common Outlet Structure fields
			irs.FieldDefinitions.Add( FieldDefinitionNamed( "LandaVioion" ) );
			irs.FieldDefinitions.Add( FieldDefinitionNamed( "OutletStructureList_Elevation" ) );

			// Add fields associated with certain Outlet Structure Type
			OutletStructureTypeEnum outstruct = (OutletStructureTypeEnum)structTypeFieldDef.GetValueAt( aintRow );
			
			// A structure type with no case here adds nothing beyond the three fields already
			// listed. Every choice read below comes from row aintRow, so the report for a row
			// follows that row's own saved selections.
			switch( outstruct )
			{
				case OutletStructureTypeEnum.OrificeType:
					irs.FieldDefinitions.Add( FieldDefinitionNamed( "OrificeType_NumberOfOpenings" ) );
					irs.FieldDefinitions.Add( FieldDefinitionNamed( "OrificeType_OrificeCoefficient" ) );

					// begin conditional fields - Orifice Type
					IPositioningFieldDefinition orifTypeFieldDef = (IPositioningFieldDefinition)FieldDefinitionNamed( "OrificeType" );
					irs.FieldDefinitions.Add( orifTypeFieldDef );
					// The OrificeType choice field is always added for orifice rows, ahead of its
					// dependent fields; only the Circular and Area subtypes add anything further.
					OrificeTypeEnum orif = (OrificeTypeEnum)orifTypeFieldDef.GetValueAt( aintRow );
					switch( orif )
					{
						case OrificeTypeEnum.CircularOrificeType:
							irs.FieldDefinitions.Add( FieldDefinitionNamed( "CircularOrificeType_OrificeDiameter" ) );
							
							break;

						case OrificeTypeEnum.AreaOrificeType:
							irs.FieldDefinitions.Add( FieldDefinitionNamed( "AreaOrificeType_OrificeArea" ) );
							
							// begin conditional field - Orifice Orientation
							IPositioningFieldDefinition orientFieldDef = (IPositioningFieldDefinition)FieldDefinitionNamed( "OrificeOrientation" );
							irs.FieldDefinitions.Add( orientFieldDef );
							// Orientation is consulted only for area orifices. Parallel adds no
							// fields and Perpendicular adds the datum and top elevations. For
							// example, an area orifice with perpendicular orientation ends with
							// OrificeType, AreaOrificeType_OrificeArea, OrificeOrientation,
							// PerpendicularOrificeType_DatumElevation,
							// PerpendicularOrificeType_TopElevation.
							OrificeOrientationEnum orientation = (OrificeOrientationEnum)orientFieldDef.GetValueAt( aintRow );
							switch( orientation )
							{
								case OrificeOrientationEnum.ParallelOrificeType:
									// do nothing
									break;

								case OrificeOrientationEnum.PerpendicularOrificeType:
									irs.FieldDefinitions.Add( FieldDefinitionNamed( "PerpendicularOrificeType_DatumElevation" ) );
									irs.FieldDefinitions.Add( FieldDefinitionNamed( "PerpendicularOrificeType_TopElevation" ) );
									break;
							}
							// end conditional

							break;
					}
					// end conditional
					break;

				case OutletStructureTypeEnum.RiserType:
					// Riser rows list both coefficients before the RiserType choice and its
					// subtype fields.
					irs.FieldDefinitions.Add( FieldDefinitionNamed( "RiserType_WeirCoefficient" ) );
					irs.FieldDefinitions.Add( FieldDefinitionNamed( "RiserType_OrificeCoefficient" ) );

					// begin conditional field - Riser Type
					IPositioningFieldDefinition riserTypeFieldDef = (IPositioningFieldDefinition)FieldDefinitionNamed( "RiserType" );
					irs.FieldDefinitions.Add( riserTypeFieldDef );
					// The riser subtype decides only the size fields. The transition elevation,
					// transition height and Kreverse fields after this switch are added for every
					// riser row, whatever its subtype.
					RiserTypeEnum risr = (RiserTypeEnum)riserTypeFieldDef.GetValueAt( aintRow );
					switch( risr )
					{
						case RiserTypeEnum.StandPipeType:
							irs.FieldDefinitions.Add( FieldDefinitionNamed( "StandPipeType_Diameter" ) );
							break;

						case RiserTypeEnum.InletBoxType:

							irs.FieldDefinitions.Add( FieldDefinitionNamed( "InletBoxType_WeirLength" ) );
							irs.FieldDefinitions.Add( FieldDefinitionNamed( "InletBoxType_OrificeArea" ) );
							break;
					}
					// end conditional

					irs.FieldDefinitions.Add( FieldDefinitionNamed( "RiserType_TransitionElevation" ) );
					irs.FieldDefinitions.Add( FieldDefinitionNamed( "RiserType_TransitionHeight" ) );
					irs.FieldDefinitions.Add( FieldDefinitionNamed( "RiserType_Kreverse" ) );
					
					break;

				case OutletStructureTypeEnum.WeirType:
					irs.FieldDefinitions.Add( FieldDefinitionNamed( "WeirType_WeirCoefficient" ) );

					// begin conditional field - Weir Type
					IPositioningFieldDefinition weirTypeFieldDef = (IPositioningFieldDefinition)FieldDefinitionNamed( "WeirType" );
					irs.FieldDefinitions.Add( weirTypeFieldDef );
					// Rectangular weirs add the weir length and then the RectangularWeirType
					// choice, and V-notch weirs add the angle. A weir type with no case leaves
					// only the coefficient and the WeirType choice.
					WeirTypeEnum weir = (WeirTypeEnum)weirTypeFieldDef.GetValueAt( aintRow );
					switch( weir )
					{
						case WeirTypeEnum.RectangularWeirType:
							irs.FieldDefinitions.Add( FieldDefinitionNamed( "RectangularWeirType_WeirLength" ) );
							irs.FieldDefinitions.Add( FieldDefinitionNamed( "RectangularWeirType" ) );
							break;

						case WeirTypeEnum.VNotchWeirType:
							irs.FieldDefinitions.Add( FieldDefinitionNamed( "VNotchWeirType_VNotchAngle" ) );
							break;

						case WeirTypeEnum.IrregularWeirType:
							// Order of report is special in this case
							reportGenerator.ReportSections.Add( irs );

							// The irregular weir points go into a separate table section built
							// from the IrregularWeirList collection field and titled by its
							// localized text. Borders, character-based column widths, positioning
							// and wrapping are switched on for that table.
							ITableReportSection trs = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection( "IrregularWeirList",
								TextManager.Current["IrregularWeirList"], reportGenerator, FieldDefinitionNamed( "IrregularWeirList" ) as ICollectionFieldDefinition );
							trs.UseBorders = true;
							trs.UseColumnWidthInCharacters = true;
							trs.UsePosition = true;
							trs.WrapTable = true;
							
							return trs;
					}

					// end conditional

					break;
			}
			// end conditional

			return irs;
		}
		# endregion Constructors

		# region Overrides

		/// <summary>
		/// Implementation of FieldDefinitionsForRow method
		/// </summary>
		public override IList FieldDefinitionsForRow( int aintRow )
		{
			// Returns the fields the editor shows for one row, using the same branching as
			// ReportSectionForRow with two differences: the OutletStructureType field is not in
			// the list, and irregular weirs list the IrregularWeirList collection field in place
			// of a separate table section. A field added to a branch here does not reach the
			// report unless ReportSectionForRow is changed to match.
			IList fieldDefinitions = new ArrayList( 10 );

			// Get Outlet Structure Type
			IPositioningFieldDefinition structTypeFieldDef = (IPositioningFieldDefinition)FieldDefinitionNamed( "OutletStructureType" );

			// Add common Outlet Structure fields
			fieldDefinitions.Add( FieldDefinitionNamed( "LandaVioion" ) );
			fieldDefinitions.Add( FieldDefinitionNamed( "OutletStructureList_Elevation" ) );

			// Add fields associated with certain Outlet Structure Type
			OutletStructureTypeEnum outstruct = (OutletStructureTypeEnum)structTypeFieldDef.GetValueAt( aintRow );
			
			// Worked example: a riser row with InletBoxType yields LandaVioion,
			// OutletStructureList_Elevation, RiserType_WeirCoefficient,
			// RiserType_OrificeCoefficient, RiserType, InletBoxType_WeirLength,
			// InletBoxType_OrificeArea, RiserType_TransitionElevation, RiserType_TransitionHeight,
			// RiserType_Kreverse.
			switch( outstruct )
			{
				case OutletStructureTypeEnum.OrificeType:
					fieldDefinitions.Add( FieldDefinitionNamed( "OrificeType_NumberOfOpenings" ) );
					fieldDefinitions.Add( FieldDefinitionNamed( "OrificeType_OrificeCoefficient" ) );

					// begin conditional fields - Orifice Type
					IPositioningFieldDefinition orifTypeFieldDef = (IPositioningFieldDefinition)FieldDefinitionNamed( "OrificeType" );
					fieldDefinitions.Add( orifTypeFieldDef );
					OrificeTypeEnum orif = (OrificeTypeEnum)orifTypeFieldDef.GetValueAt( aintRow );
					switch( orif )
					{
						case OrificeTypeEnum.CircularOrificeType:
							fieldDefinitions.Add( FieldDefinitionNamed( "CircularOrificeType_OrificeDiameter" ) );
							
							break;

						case OrificeTypeEnum.AreaOrificeType:
							fieldDefinitions.Add( FieldDefinitionNamed( "AreaOrificeType_OrificeArea" ) );
							
							// begin conditional field - Orifice Orientation
							IPositioningFieldDefinition orientFieldDef = (IPositioningFieldDefinition)FieldDefinitionNamed( "OrificeOrientation" );
							fieldDefinitions.Add( orientFieldDef );
							OrificeOrientationEnum orientation = (OrificeOrientationEnum)orientFieldDef.GetValueAt( aintRow );
							switch( orientation )
							{
								case OrificeOrientationEnum.ParallelOrificeType:
									// do nothing
									break;

								case OrificeOrientationEnum.PerpendicularOrificeType:
									fieldDefinitions.Add( FieldDefinitionNamed( "PerpendicularOrificeType_DatumElevation" ) );
									fieldDefinitions.Add( FieldDefinitionNamed( "PerpendicularOrificeType_TopElevation" ) );
									break;
							}
							// end conditional

							break;
					}
					// end conditional
					break;

				case OutletStructureTypeEnum.RiserType:
					fieldDefinitions.Add( FieldDefinitionNamed( "RiserType_WeirCoefficient" ) );
					fieldDefinitions.Add( FieldDefinitionNamed( "RiserType_OrificeCoefficient" ) );

					// begin conditional field - Riser Type
					IPositioningFieldDefinition riserTypeFieldDef = (IPositioningFieldDefinition)FieldDefinitionNamed( "RiserType" );
					fieldDefinitions.Add( riserTypeFieldDef );
					RiserTypeEnum risr = (RiserTypeEnum)riserTypeFieldDef.GetValueAt( aintRow );
					switch( risr )
					{
						case RiserTypeEnum.StandPipeType:
							fieldDefinitions.Add( FieldDefinitionNamed( "StandPipeType_Diameter" ) );
							break;

						case RiserTypeEnum.InletBoxType:

							fieldDefinitions.Add( FieldDefinitionNamed( "InletBoxType_WeirLength" ) );
							fieldDefinitions.Add( FieldDefinitionNamed( "InletBoxType_OrificeArea" ) );
							break;
					}
					// end conditional

					fieldDefinitions.Add( FieldDefinitionNamed( "RiserType_TransitionElevation" ) );
					fieldDefinitions.Add( FieldDefinitionNamed( "RiserType_TransitionHeight" ) );
					fieldDefinitions.Add( FieldDefinitionNamed( "RiserType_Kreverse" ) );
					
					break;

				case OutletStructureTypeEnum.WeirType:
					fieldDefinitions.Add( FieldDefinitionNamed( "WeirType_WeirCoefficient" ) );

					// begin conditional field - Weir Type
					IPositioningFieldDefinition weirTypeFieldDef = (IPositioningFieldDefinition)FieldDefinitionNamed( "WeirType" );
					fieldDefinitions.Add( weirTypeFieldDef );
					WeirTypeEnum weir = (WeirTypeEnum)weirTypeFieldDef.GetValueAt( aintRow );
					switch( weir )
					{
						case WeirTypeEnum.RectangularWeirType:
							fieldDefinitions.Add( FieldDefinitionNamed( "RectangularWeirType_WeirLength" ) );
							fieldDefinitions.Add( FieldDefinitionNamed( "RectangularWeirType" ) );
							break;

						case WeirTypeEnum.VNotchWeirType:
							fieldDefinitions.Add( FieldDefinitionNamed( "VNotchWeirType_VNotchAngle" ) );
							break;

						case WeirTypeEnum.IrregularWeirType:
							// The editor receives the whole point list as one collection field,
							// while the report turns the same field into its own table section.
							fieldDefinitions.Add( FieldDefinitionNamed( "IrregularWeirList" ) );
							break;
					}

					// end conditional

					break;
			}
			// end conditional
			return fieldDefinitions;
		}
		#region CollectionType

		/// <summary>
		/// Reports the collection as a standard one; IrregularWeirListTableEditorModel returns a
		/// settable value here instead.
		/// </summary>
		public override CollectionType CollectionType
		{
			get { return CollectionType.Standard; }
		}
		# endregion collectionType

		#region AllowEdit

		/// <summary>
		/// Together with AllowNew and AllowRemove below, this lets rows be edited and removed in
		/// this editor but not added through it.
		/// </summary>
		public override bool AllowEdit
		{
			get { return true; }
		}
		# endregion allowEdit

		#region AllowNew

		public override bool AllowNew
		{
			get { return false; }
		}
		# endregion allowNew

		#region AllowRemove

		public override bool AllowRemove
		{
			get { return true; }
		}
		# endregion allowRemove

		# endregion overrides

		# region Methods

		# region InitializeFieldDefinitions

		/// <summary>
		/// Registers every field any structure type can use, each under the name that
		/// FieldDefinitionNamed resolves elsewhere in this class. Numeric fields get a formatter
		/// from NumericPresentationManager, looked up by a StandardNumericFormatters name. Choice
		/// fields get the enum whose values they offer. IrregularWeirList is a collection field
		/// built on IrregularWeirListTableEditorModel.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			// The Count check runs the registrations only while the list is empty, so a repeated
			// call keeps the existing set. OutletStructureType must stay the first field added,
			// because it is made read-only by position 0 right after; a call placed above it would
			// lock that other field and leave the type editable.
			if( FieldDefinitions.Count == 0 )
			{
				// Select Outlet Structure
				AddNewDomainFieldDefinition( "OutletStructureType", FieldDefinitionType.ChoiceDomainFieldDefinition, typeof( OutletStructureTypeEnum ));
				((FieldDefinitionBase)this.FieldDefinitions[0]).ReadOnly = true;

				// Start Elevation
				AddNewDomainFieldDefinition( "OutletStructureList_Elevation", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Elevation )] );

				// Flow Direction
				AddNewDomainFieldDefinition( "LandaVioion", FieldDefinitionType.ChoiceDomainFieldDefinition, typeof( LandaVioionEnum ) );

				// Orifice Type
				AddNewDomainFieldDefinition( "OrificeType", FieldDefinitionType.ChoiceDomainFieldDefinition, typeof( OrificeTypeEnum ));

				// Orifice Coefficient
				AddNewDomainFieldDefinition( "OrificeType_OrificeCoefficient", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Dimensionless )] );

				// Orifice Coefficient
				AddNewDomainFieldDefinition( "OrificeType_OrificeCoefficient", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Dimensionless )] );

				// Orifice Area
				AddNewDomainFieldDefinition( "AreaOrificeType_OrificeArea", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Area )] );
				
				// Orifice Orientation
				AddNewDomainFieldDefinition( "OrificeOrientation", FieldDefinitionType.ChoiceDomainFieldDefinition, typeof( OrificeOrientationEnum ));

				// Datum Elevation
				AddNewDomainFieldDefinition( "PerpendicularOrificeType_DatumElevation", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Elevation )] );

				// Top Elevation
				AddNewDomainFieldDefinition( "PerpendicularOrificeType_TopElevation", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Elevation )] );

				// Orifice Diameter
				AddNewDomainFieldDefinition( "CircularOrificeType_OrificeDiameter", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Diameter )] );

				// Number of Openings
				AddNewDomainFieldDefinition( "OrificeType_NumberOfOpenings", FieldDefinitionType.DomainFieldDefinition);


				// Riser Type
				AddNewDomainFieldDefinition( "RiserType", FieldDefinitionType.ChoiceDomainFieldDefinition, typeof( RiserTypeEnum ));

				// K Reverse
				AddNewDomainFieldDefinition( "RiserType_Kreverse", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Dimensionless )] );
					
				// Orifice Coefficient
				AddNewDomainFieldDefinition( "RiserType_OrificeCoefficient", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Dimensionless )] );

				// Transition Elevation
				AddNewDomainFieldDefinition( "RiserType_TransitionElevation", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Elevation )] );

				// Transition Height
				AddNewDomainFieldDefinition( "RiserType_TransitionHeight", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Length )] );

				// Weir Coefficient
				AddNewDomainFieldDefinition( "RiserType_WeirCoefficient", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.DimensionlessLowPrecision )] );
					
				// Orifice Area
				AddNewDomainFieldDefinition( "InletBoxType_OrificeArea", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Area )] );

				// Weir Length
				AddNewDomainFieldDefinition( "InletBoxType_WeirLength", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Length )] );

				// Diameter
				AddNewDomainFieldDefinition( "StandPipeType_Diameter", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Diameter )] );


				// Weir Type
				AddNewDomainFieldDefinition( "WeirType", FieldDefinitionType.ChoiceDomainFieldDefinition, typeof( WeirTypeEnum ));

				// Weir Coefficient
				AddNewDomainFieldDefinition( "WeirType_WeirCoefficient", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.DimensionlessLowPrecision )] );
				
				// Weir Length
				AddNewDomainFieldDefinition( "RectangularWeirType_WeirLength", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Length )] );

				// V-Notch Angle
				AddNewDomainFieldDefinition( "VNotchWeirType_VNotchAngle", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Angle )] );

				// Irregular Weir List
				AddNewDomainFieldDefinition( "IrregularWeirList", FieldDefinitionType.CollectionDomainFieldDefinition, typeof( IrregularWeirListTableEditorModel ) );

				// Rectangular Weir Type
				AddNewDomainFieldDefinition( "RectangularWeirType", FieldDefinitionType.ChoiceDomainFieldDefinition, typeof( RectangularWeirTypeEnum ) );
			}
		}
		# endregion InitializeFieldDefinitions

		#region InitializeColumnDefinitions
		
		protected override void InitializeColumnDefinitions()
		{
			// Clearing first means repeated initialization leaves exactly one column, the
			// OutletStructureType field; none of the type-dependent fields is a column.
			base.ColumnDefinitions.Clear();
			base.ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "OutletStructureType" ), 50 ) );
		}
		# endregion InitializeColumnDefinitions

		#region GetStructureTypeList
		
		/// <summary>
		/// Builds one choice entry per OutletStructureTypeEnum member, pairing a localized display
		/// name with the member's integer value. Enum.GetNames and Enum.GetValues both return
		/// members in ascending value order, so index i names and values the same member.
		/// </summary>
		private IList GetStructureTypeList()
		{
			IList entryList = new ArrayList();

			string[] structTypeNames = Enum.GetNames( typeof( OutletStructureTypeEnum ) );
			Array typeValues = Enum.GetValues( typeof( OutletStructureTypeEnum ) );
			
			for( int i = 0; i < structTypeNames.Length; i++ )
			{
				StringBuilder sb = new StringBuilder();
				sb.Append( "OutletStructureTypeEnum" );
				sb.Append( "_" );
				sb.Append( structTypeNames[i] );
				// The text key is "OutletStructureTypeEnum_" plus the member name, lowercased with
				// the invariant culture; for RiserType it is "outletstructuretypeenum_risertype".
				string useDisplayName = TextManager.Current[sb.ToString().ToLower( CultureInfo.InvariantCulture )];
				// The boxed enum value unboxes straight to int, which works because an enum boxes
				// with its underlying type; it would throw if that type were not int.
				entryList.Add( NewFactoryChoiceListElement( useDisplayName, (int)typeValues.GetValue( i ) ) );
			}

			return entryList;
		}
		# endregion GetStructrueTypeList

		#region NewFactoryCoiceListElement
		/// <summary>
		/// Wraps a key and a value in a DictionaryEntryEx flagged with
		/// DictionaryEntryExStringType.Key; GetStructureTypeList passes the display name as key and
		/// the enum integer as value.
		/// </summary>
		private object NewFactoryChoiceListElement( object aoKey, object aoValue )
		{
			return new DictionaryEntryEx( aoKey, aoValue, DictionaryEntryExStringType.Key );
		}
		# endregion NewFactoryChoiceListElement
		
		#region EditOutletStructure
		
		private void EditOutletStructure()
		{
		}

		# endregion EditOutletStructure
		
		#region IListViewEditorModel Members
		
		/// <summary>
		/// The IListViewEditorModel members give fixed answers: no check boxes, no row-label
		/// editing and image index 0 for every row. The two setters change nothing and return
		/// false, so row labels come only from GetRowLabelAt.
		/// </summary>
		public bool GetCheckedAt( int aposition )
		{
			return false;
		}

		public int GetIndexOfImageAt( int aposition )
		{
			return 0;
		}

		public bool SetRowLabelAt( int aposition, string alabel )
		{
			return false;
		}

		public bool SupportsRowLabelEditing
		{
			get { return false; }
		}

		public bool SetCheckedAt( int aposition, bool aboolchecked )
		{
			return false;
		}

		public bool SupportsCheckBoxes
		{
			get { return false; }
		}
		
		#endregion
		# endregion methods
	}
	#endregion compositeOutletStructureCollectionTableEditorModel
}
