/*
 * Editor model for a single combination pump curve element that exposes its display flags and
 * system head curve inputs as editable fields bound to the element's properties.
 * InitializeFieldDefinitions clears and rebuilds the field list, then looks fields up by name to
 * attach behaviour, so every name it looks up must already have been added. The interval count,
 * maximum flow and representative pump fields get IsSystemHeadCurveEnabled as their read-only
 * delegate, which ties them to the ShowSystemHeadCurve flag. Representative pump choices come from
 * GetPumpsList, and nominal flow is not computed for this element.
 */
#region NameSpace

using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
    public class CombinationPumpCurveEditorModel : GeneralCurveSingleElementEditorModelBase 
    {
        #region Protected Constructors (1) 

        public CombinationPumpCurveEditorModel ( NumericPresentationManager npm, CombinationPumpCurveElement element, IDomainDataSet domainDataSet, IProject project )
            : base( "CombinationPumpCurveEditorModel", npm, element, domainDataSet, project )
        {         
        }

        #endregion Protected Constructors 

        #region Properties (3) 

        /// <summary>
        /// Returns false for this element type, and ComputeNominalFlow below returns 0.0 for any
        /// id.
        /// </summary>
        public override bool ShouldComputeNominalFlow
        {
            get
            {
                return false;
            }
        }

        public override string ElementLabel
        {
            get
            {
                // The element's own label is passed as the argument to the "CombinationPumpCurve"
                // text resource, so the editor label is that localized text with the curve label
                // filled in.
                return TextManager.Current[ "CombinationPumpCurve", new string[] { ( Element as CombinationPumpCurveElement ).Label } ];
            }
        }

        #endregion Properties 

        #region Methods (5) 

        public override double ComputeNominalFlow( int id )
        {
            return 0.0;
         }

        #endregion Methods 

        #region Private Methods (1) 

        private void ExecuteCommand()
        {

        }

        #endregion Methods 

        #region Protected Methods (2) 

        protected override string ElementIdLabelKey
        {
            get
            {
                return "CombinationPumpCurveElementId";
            }
        }

        protected override string [] ElementProperties
        {
            get
            {
                // These seven names match fields added in InitializeFieldDefinitions; the
                // ElementId field is added there too but is not part of this list.
                return new string[] { "ShowHeadCurve", "ShowEfficiencyCurve", "ShowWtWEfficiencyCurve", "ShowSystemHeadCurve", "NumberOfIntervals", "MaximumFlow", "RepresentativePumpID" };
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            // Clearing first means a repeated call rebuilds the list instead of appending
            // duplicate definitions.
            FieldDefinitions.Clear();

            //
            // Show head curve
            //
            IAttributeDefinition ad = new DisconnectedAttributeDefinition( "ShowHeadCurve", typeof( bool ) );
            // Each flag field is bound by name to the element property of the same name.
            IField field = new ObjectAttributeModel( ad, Element, ad.Name );
            FieldDefinitions.Add( new FieldDefinition( this, field, field.Name ) );

            //
            // Show efficienct curve
            //
            ad = new DisconnectedAttributeDefinition( "ShowEfficiencyCurve", typeof( bool ) );
            field = new ObjectAttributeModel( ad, Element, ad.Name );
            FieldDefinitions.Add( new FieldDefinition( this, field, field.Name ) );

            //
            // WtW efficiency curve
            //
            ad = new DisconnectedAttributeDefinition( "ShowWtWEfficiencyCurve", typeof( bool ) );
            field = new ObjectAttributeModel( ad, Element, ad.Name );
            FieldDefinitions.Add( new FieldDefinition( this, field, field.Name ) );

            //
            // Show system head curve
            //
            ad = new DisconnectedAttributeDefinition( "ShowSystemHeadCurve", typeof( bool ) );
            field = new ObjectAttributeModel( ad, Element, ad.Name );
            FieldDefinitions.Add( new FieldDefinition( this, field, field.Name ) );

            //
            // Number of steps
            //
            field = new ObjectAttributeModel( NewIntervalsAttributeDefinition(), Element, "NumberOfIntervals" );
            FieldDefinitions.Add( new FieldDefinition( this, field, field.Name ) );

            //
            // Maximum flow
            //
            ad = new DisconnectedAttributeDefinition( "MaximumFlow", typeof( double ), NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Flow ), Unit.GPM, ChoiceValidaterFactory.Current.None(), "MaximumFlow", string.Empty, null, 0d );
            field = new ObjectAttributeModel( ad, Element, "MaximumFlow" );
            // Wrapping the field in a UnitizedFieldDefinition with the Flow formatter from the
            // presentation manager shows maximum flow in the project's flow unit; the attribute
            // itself is declared with Unit.GPM and a default of 0.
            FieldDefinitions.Add( new UnitizedFieldDefinition( this, field, field.Name, NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Flow ) ] ) );

            //
            // Representative pump
            //
            ad = new DisconnectedAttributeDefinition( "RepresentativePumpID", typeof( int ) );
            field = new ObjectAttributeModel( ad, Element, ad.Name );
            // The pump ID is a choice field; its choices, pick-only mode and Key/Value members are
            // set only after all fields exist.
            FieldDefinitions.Add( new ChoiceFieldDefinition( this, field, field.Name ) );

            //
            // Element ID (select pump station)
            //
            field = new ObjectAttributeModel( NewElementIdAttributeDefinition(), Element, "ElementId" );
            // The pump station picker is pick-only, fills from GetElementLabel with Key shown and
            // Value stored, and carries an extra "SelectPumpStation" command bound to
            // ExecuteCommand.
            FieldDefinitions.Add( new ChoiceFieldDefinition( this, field, field.Name ) );

            ( FieldDefinitionNamed( "NumberOfIntervals" ) as FieldDefinitionBase ).ReadOnlyDelegate = new ReadOnlyDelegate( IsSystemHeadCurveEnabled );
            ( FieldDefinitionNamed( "MaximumFlow" ) as FieldDefinitionBase ).ReadOnlyDelegate = new ReadOnlyDelegate( IsSystemHeadCurveEnabled );
            ( FieldDefinitionNamed( "RepresentativePumpID" ) as FieldDefinitionBase ).ReadOnlyDelegate = new ReadOnlyDelegate( IsSystemHeadCurveEnabled );
            ( FieldDefinitionNamed( "RepresentativePumpID" ) as ChoiceFieldDefinition ).ChoicesDelegate = new ChoicesDelegate( GetPumpsList );
            ( FieldDefinitionNamed( "RepresentativePumpID" ) as ChoiceFieldDefinition ).ChoiceDisplayMember = "Key";
            ( FieldDefinitionNamed( "RepresentativePumpID" ) as ChoiceFieldDefinition ).ChoiceValueMember = "Value";
            ( FieldDefinitionNamed( "RepresentativePumpID" ) as ChoiceFieldDefinition ).PickOnly = true;

            ( FieldDefinitionNamed( "ElementId" ) as ChoiceFieldDefinition ).ChoiceDisplayMember = "Key";
            ( FieldDefinitionNamed( "ElementId" ) as ChoiceFieldDefinition ).ChoiceValueMember = "Value";
            ( FieldDefinitionNamed( "ElementId" ) as ChoiceFieldDefinition ).ChoicesDelegate = new ChoicesDelegate( GetElementLabel );
            ( FieldDefinitionNamed( "ElementId" ) as ChoiceFieldDefinition ).PickOnly = true;
            ( FieldDefinitionNamed( "ElementId" ) as FieldDefinitionBase ).ExtraEditCommands.Add( new CommandItem( TextManager.Current[ "SelectPumpStation" ], new SimpleCommand( new CommandDelegate( ExecuteCommand ) ) ) );            
        }

        #endregion Methods 

        #region Private Methods (2) 

        /// <summary>
        /// Returns the negation of ShowSystemHeadCurve at the same id, so as a read-only delegate
        /// it yields true while that flag is false. The unboxing cast needs the stored value to be
        /// a non-null bool.
        /// </summary>
        private bool IsSystemHeadCurveEnabled( IFieldDefinition fd, int id )
        {
            return !( bool )( FieldDefinitionNamed( "ShowSystemHeadCurve" ) as FieldDefinitionBase ).GetValueAt( id );
        }

        /// <summary>
        /// Lists the base pumps whose Physical_PumpStation value equals this curve's ElementId, as
        /// entries keyed by display label with the pump id as value, matching the Key/Value members
        /// set on the RepresentativePumpID field. Example: pumps 10, 11 and 12 on stations 5, 5 and
        /// 7 with ElementId 5 give entries for 10 and 11; no match gives an empty list.
        /// </summary>
        private IList GetPumpsList( IFieldDefinition fd, int id )
        {
            //
            // Get Pumps
            //
            IDomainElementManager edm = DomainDataSet.DomainElementManager((int)DomainElementType.BasePump);
            // The wrapper formats pump display labels using the project's element identifier
            // format.
            ModelingElementManagerWrapper ewr = new ModelingElementManagerWrapper( edm, true, Project.Options.ElementIdentifierFormat );

            IList retList = new ArrayList( 1 );
            IField fBasePump = DomainDataSet.FieldManager.DomainElementField( "Physical_PumpStation", "Physical", "BasePump" );
            HmIDCollection ids = edm.ElementIDs();

            IField flabel = DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.DomainElement, 59);

            for ( int i = 0 ; i < ids.Count ; i++ )
            {
                // A pump with no station yields null and is skipped; otherwise the value is
                // unboxed as int, so it must be stored as an int.
                object val = fBasePump.GetValue( ids[ i ] );

                if ( val != null && ( int )val == ( Element as CombinationPumpCurveElement ).ElementId )
                {
                    // The display label combines the identifier format with the pump's Label field
                    // value.
                    retList.Add( new DictionaryEntryEx( ewr.DisplayLabel( ids[ i ], ( string )flabel.GetValue( ids[ i ] ) ), ids[ i ], DictionaryEntryExStringType.Key ) );
                }
            }

            return retList;
        }

        #endregion Methods 
    }
}
