/*
 * Edits the pumps that belong to one pump station as a list of PumpStationElement rows kept in
 * step with a collection field list manager, which holds one pump id per row for the station's
 * MemberPumps support field. The constructor builds the six column definitions and then Load reads
 * the station's collection, copying each existing pump's label, pump definition, status and on and
 * off elevations into a row. While Load runs, Add leaves the collection alone; at other times Add,
 * Insert and Delete change the collection at the same position as the list. Commit writes row pump
 * ids back into the collection and pump attributes onto each pump, then stores the collection on
 * the station.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polygons
{
   public class PumpStationElementManager : ObjectListManagerBase, IElementListManager
   {
      /// <summary>
      /// Replaced by the station's own MemberPumps collection in Load, and possibly again in
      /// Refresh; the constructor argument is kept only when the station id is -1 or the station
      /// does not exist.
      /// </summary>
      ICollectionFieldListManager m_cflm;

      /// <summary>
      /// Station id; -1 or an id the data set does not hold means nothing is read from or written
      /// to a station.
      /// </summary>
      int m_intID;

      IDomainDataSet m_domainDataSet;

      /// <summary>
      /// True only inside Load, so Add does not append collection rows that already exist.
      /// </summary>
      bool m_boolIsLoading;

      /// <summary>
      /// Maps each column's field Name to its field; filled together with m_supportedFields by
      /// InitializeFields.
      /// </summary>
      IDictionary<string, IField> m_fields;

      FieldCollection m_supportedFields;

      public PumpStationElementManager( int id, ICollectionFieldListManager cflm, IDomainDataSet domainDataSet )
      {
         m_intID = id;
         m_cflm = cflm;
         m_domainDataSet = domainDataSet;

         // Fields are built before Load; InitializeFields builds them only once, so its later
         // calls from SupportedFields are cheap.
         InitializeFields();
         Load();
      }

      /// <summary>
      /// Re-reads the station's MemberPumps collection and takes it over only when its row count
      /// differs from this list's; the rows held here are not rebuilt.
      /// </summary>
      public void Refresh()
      {
         if ( PumpStationID > -1 && DomainDataSet.Exists( PumpStationID ) )
         {
            IField suppField = DomainDataSet.FieldManager.SupportElementField( "MemberPumps", (int)SupportElementType.PumpStation );
            ICollectionFieldListManager cflm = (ICollectionFieldListManager)suppField.GetValue( PumpStationID );
            if ( Count != cflm.Count )
            {
               this.m_cflm = cflm;
            }
         }
      }

      #region IListManager Members

      public IElementListManagerElement ElementAt( int position )
      {
         // Rows are PumpStationElement instances, so the cast to the element interface depends on
         // that type implementing it.
         return (IElementListManagerElement)Elements()[position];
      }

      // The element list interface asks for its typed collection: the same rows as Elements().
      ElementListManagerElementCollection IElementListManager.Elements()
      {
         ElementListManagerElementCollection elements = new ElementListManagerElementCollection();
         foreach ( IElementListManagerElement element in Elements() )
            elements.Add( element );
         return elements;
      }

      /// <summary>
      /// Outside Load a blank collection row is appended first so list row n and collection row n
      /// stay at the same position.
      /// </summary>
      public override int Add()
      {
         if ( !IsLoading )
         {
            CollectionFieldListManager.Add();
         }
         return base.Add();
      }

      public override object Add( object[] aarrayArgs )
      {
         if ( !IsLoading )
         {
            CollectionFieldListManager.Add();
         }
         return base.Add( aarrayArgs );
      }

      /// <summary>
      /// Inserts into the collection at the same position to keep both in step, except during Load.
      /// </summary>
      public override object Insert( int position, object[] aarrayArgs )
      {
         if ( !IsLoading )
         {
            CollectionFieldListManager.Insert( position );
         }
         return base.Insert( position, aarrayArgs );
      }

      /// <summary>
      /// An index at or past Count is ignored. The collection row is removed only when the
      /// collection is long enough, so a shorter collection still lets the list row go.
      /// </summary>
      public override void Delete( int aiIndex )
      {
         if ( Count > aiIndex )
         {
            if ( CollectionFieldListManager.Count > aiIndex )
            {
               CollectionFieldListManager.Delete( aiIndex );
            }
            base.Delete( aiIndex );
         }
      }

      /// <summary>
      /// Commits a single row: finds the first row with the same PumpID and writes that id into the
      /// collection at the same position. Pump attributes are written only when the id is positive
      /// and exists. Nothing happens when no row matches. The collection is not stored back on the
      /// station here; only the parameterless Commit does that.
      /// </summary>
      public void Commit( PumpStationElement element )
      {
         int pos = -1;
         for ( int i = 0; i < Count; i++ )
         {
            if ( ( (PumpStationElement)ElementAt( i ) ).PumpID == element.PumpID )
            {
               pos = i;
               break;
            }
         }
         if ( pos > -1 )
         {
            var refField = new ReferenceField( CollectionFieldListManager.Field( "MemberPumps_PumpID" ) as IEditField );
            var status = DomainDataSet.FieldManager.DomainElementField( "PumpStatus", "InitialSettings", "StandardPump" );
            var PumpDefRef = new ReferenceField( DomainDataSet.FieldManager.DomainElementField( "Physical_PumpDefinitionID", "Physical", "StandardPump" ) as IEditField );
            var OnElevField = DomainDataSet.FieldManager.DomainElementField( "Operational_OnElevation", "Operational", "StandardPump" ) as IUnitizedField;
            OnElevField.WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleRadians;
            var OffElevField = DomainDataSet.FieldManager.DomainElementField( "Operational_OffElevation", "Operational", "StandardPump" ) as IUnitizedField;
            OffElevField.WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleRadians;

            // Written even for a pump id of zero or less, so the collection row still records the
            // id the row holds.
            refField.SetValue( pos, element.PumpID );
            if ( element.PumpID > 0 && DomainDataSet.Exists( element.PumpID ) )
            {
               PumpDefRef.SetValue( element.PumpID, element.PumpDefinitionID );
               ( (IEditField)status ).SetValue( element.PumpID, element.PumpStatus );
               ( (IEditField)OnElevField ).SetValue( element.PumpID, element.OnElevation );
               ( (IEditField)OffElevField ).SetValue( element.PumpID, element.OffElevation );
            }
         }
      }

      /// <summary>
      /// Writes every row in order. Row i goes to collection index i, and when the collection is
      /// shorter a new collection row is appended and its returned index is used instead. Example:
      /// three rows and a two-row collection write rows 0 and 1 in place, then append for row 2.
      /// Collection rows beyond Count are left untouched. It always returns 0.
      /// </summary>
      public override int Commit()
      {
         var refField = new ReferenceField( CollectionFieldListManager.Field( "MemberPumps_PumpID" ) as IEditField );
         var status = DomainDataSet.FieldManager.DomainElementField( "PumpStatus", "InitialSettings", "StandardPump" );
         var PumpDefRef = new ReferenceField( DomainDataSet.FieldManager.DomainElementField( "Physical_PumpDefinitionID", "Physical", "StandardPump" ) as IEditField );
         var OnElevField = DomainDataSet.FieldManager.DomainElementField( "Operational_OnElevation", "Operational", "StandardPump" ) as IUnitizedField;
         OnElevField.WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleRadians;
         var OffElevField = DomainDataSet.FieldManager.DomainElementField( "Operational_OffElevation", "Operational", "StandardPump" ) as IUnitizedField;
         OffElevField.WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleRadians;

         for ( int i = 0; i < Count; i++ )
         {
            PumpStationElement element = (PumpStationElement)Elements()[i];
            int index = i;
            if ( i >= CollectionFieldListManager.Count )
            {
               index = CollectionFieldListManager.Add();
            }
            refField.SetValue( index, element.PumpID );
            // Pump attributes go to the pump element itself, so only ids that exist in the data
            // set are written; other ids only reach the collection.
            if ( element.PumpID > 0 && DomainDataSet.Exists( element.PumpID ) )
            {
               PumpDefRef.SetValue( element.PumpID, element.PumpDefinitionID );
               ( (IEditField)status ).SetValue( element.PumpID, element.PumpStatus );
               ( (IEditField)OnElevField ).SetValue( element.PumpID, element.OnElevation );
               ( (IEditField)OffElevField ).SetValue( element.PumpID, element.OffElevation );
            }
         }
         // The edited collection becomes the station's MemberPumps value only when the station
         // exists; otherwise the writes above stay in the in-memory collection.
         if ( PumpStationID > -1 && DomainDataSet.Exists( PumpStationID ) )
         {
            IEditField editField = DomainDataSet.FieldManager.SupportElementField( "MemberPumps", (int)SupportElementType.PumpStation ) as IEditField;
            editField.SetValue( PumpStationID, CollectionFieldListManager );
         }
         return 0;
      }

      public override FieldCollection SupportedFields()
      {
         // Builds the columns on first call and returns the same collection afterwards.
         InitializeFields();
         return m_supportedFields;
      }

      public IField Field( string name )
      {
         // Returns null for any name that is not one of the six column names.
         if ( FieldMap.ContainsKey( name ) )
         {
            return FieldMap[name];
         }
         return null;
      }

      #endregion

      #region Properties

      public int PumpStationID
      {
         get { return m_intID; }
      }

      #endregion

      #region ObjectListManagerBase Members

      public override Type ElementType
      {
         get { return typeof( PumpStationElement ); }
      }

      public ICollectionFieldListManager CollectionFieldListManager
      {
         get { return m_cflm; }
      }

      #endregion

      /// <summary>
      /// Handles three argument shapes. A single int becomes the pump id, and the pump's stored
      /// data is loaded into the new row. A single PumpStationElement is returned as given, and the
      /// element created above is discarded. Any other arguments, such as the empty array Load
      /// passes, give a blank row that only carries the label field.
      /// </summary>
      protected override object NewElement( object[] aarrayArgs )
      {
         PumpStationElement element = new PumpStationElement( DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.DomainElement, 68 ) );
         if ( aarrayArgs.Length == 1 && aarrayArgs[0] is int )
         {
            element.PumpID = (int)aarrayArgs[0];
            this.LoadPumpData( element, element.PumpID );
         }
         else if ( aarrayArgs.Length == 1 && aarrayArgs[0] is PumpStationElement )
         {
            return (PumpStationElement)aarrayArgs[0];
         }

         return element;
      }

      /// <summary>
      /// Fills pump definition, elevations and status from the pump's domain fields; the casts
      /// require the stored definition and status values to be ints.
      /// </summary>
      private void LoadPumpData( PumpStationElement element, int id )
      {
         var PumpDefRef = new ReferenceField( DomainDataSet.FieldManager.DomainElementField( "Physical_PumpDefinitionID", "Physical", "StandardPump" ) as IEditField );
         var OnElevField = DomainDataSet.FieldManager.DomainElementField( "Operational_OnElevation", "Operational", "StandardPump" ) as IUnitizedField;
         var OffElevField = DomainDataSet.FieldManager.DomainElementField( "Operational_OffElevation", "Operational", "StandardPump" ) as IUnitizedField;
         var status = DomainDataSet.FieldManager.DomainElementField( "PumpStatus", "InitialSettings", "StandardPump" );
         element.PumpDefinitionID = (int)PumpDefRef.GetValue( id );
         element.OnElevation = OnElevField.GetDoubleValue( id );
         element.OffElevation = OffElevField.GetDoubleValue( id );
         element.PumpStatus = (int)status.GetValue( id );
      }

      protected override void SetDefaultValues( int aiPosition ) { }

      /// <summary>
      /// Builds the six columns once. Each ObjectListAttributeModel binds to the PumpStationElement
      /// property named by its third argument and is keyed in FieldMap by its Name. The elevation
      /// columns are doubles in feet with the elevation formatter, and the others are int or string
      /// with no unit. A repeated Name would make Dictionary.Add throw.
      /// </summary>
      void InitializeFields()
      {
         if ( m_supportedFields == null )
         {
            m_supportedFields = new FieldCollection();
            m_fields = new Dictionary<string, IField>();

            IAttributeDefinition cAttrDef = new DisconnectedAttributeDefinition( "PumpID",
                typeof( int ), "",
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "MemberPumps_PumpID",
                "",
                "",
                0 );
            IField cfield = new ObjectListAttributeModel( cAttrDef, this, "PumpID" );
            Fields.Add( cfield );
            FieldMap.Add( cfield.Name, cfield );

            cAttrDef = new DisconnectedAttributeDefinition( "Label",
                typeof( string ), "",
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "Label",
                "",
                "",
                "" );
            cfield = new ObjectListAttributeModel( cAttrDef, this, "Label" );
            Fields.Add( cfield );
            FieldMap.Add( cfield.Name, cfield );

            cAttrDef = new DisconnectedAttributeDefinition( "PumpStatus",
                typeof( int ), "",
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "PumpStatus",
                "",
                "",
                0 );
            cfield = new ObjectListAttributeModel( cAttrDef, this, "PumpStatus" );
            Fields.Add( cfield );
            FieldMap.Add( cfield.Name, cfield );

            cAttrDef = new DisconnectedAttributeDefinition( "PumpDefinitionID",
                typeof( int ), "",
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "Physical_PumpDefinitionID",
                "",
                "",
                0 );
            cfield = new ObjectListAttributeModel( cAttrDef, this, "PumpDefinitionID" );
            Fields.Add( cfield );
            FieldMap.Add( cfield.Name, cfield );

            cAttrDef = new DisconnectedAttributeDefinition( "OnElevation",
                typeof( double ),
                NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Elevation ),
                Unit.Feet,
                ChoiceValidaterFactory.Current.None(),
                "Operational_OnElevation",
                "",
                "",
                0.0d );
            cfield = new ObjectListAttributeModel( cAttrDef, this, "OnElevation" );
            Fields.Add( cfield );
            FieldMap.Add( cfield.Name, cfield );

            cAttrDef = new DisconnectedAttributeDefinition( "OffElevation",
                typeof( double ),
                NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Elevation ),
                Unit.Feet,
                ChoiceValidaterFactory.Current.None(),
                "Operational_OffElevation",
                "",
                "",
                0.0d );
            cfield = new ObjectListAttributeModel( cAttrDef, this, "OffElevation" );
            Fields.Add( cfield );
            FieldMap.Add( cfield.Name, cfield );
         }
      }

      void Load()
      {
         // Set before any Add so the rows added below do not also append collection rows; the
         // finally block clears it even if a read throws.
         IsLoading = true;
         try
         {
            if ( PumpStationID > -1 && DomainDataSet.Exists( PumpStationID ) )
            {
               IField suppField = DomainDataSet.FieldManager.SupportElementField( "MemberPumps", (int)SupportElementType.PumpStation );
               // When the station is missing, the collection passed to the constructor is used
               // below and must not be null.
               m_cflm = (ICollectionFieldListManager)suppField.GetValue( PumpStationID );
            }

            IField labelField = DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.DomainElement, 68 );
            var pumpId = new ReferenceField( CollectionFieldListManager.Field( "MemberPumps_PumpID" ) as IEditField );
            var status = DomainDataSet.FieldManager.DomainElementField( "PumpStatus", "InitialSettings", "StandardPump" );
            var PumpDefRef = new ReferenceField( DomainDataSet.FieldManager.DomainElementField( "Physical_PumpDefinitionID", "Physical", "StandardPump" ) as IEditField );
            var OnElevField = DomainDataSet.FieldManager.DomainElementField( "Operational_OnElevation", "Operational", "StandardPump" ) as IUnitizedField;
            OnElevField.WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleRadians;
            var OffElevField = DomainDataSet.FieldManager.DomainElementField( "Operational_OffElevation", "Operational", "StandardPump" ) as IUnitizedField;
            OffElevField.WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleRadians;

            // Collection rows whose pump id is zero or less, or names no existing pump, are
            // skipped, so the list can end up with fewer rows than the collection.
            for ( int i = 0; i < CollectionFieldListManager.Count; i++ )
            {
               if ( (int)pumpId.GetValue( i ) > 0 && DomainDataSet.Exists( (int)pumpId.GetValue( i ) ) )
               {
                  // An empty argument array makes NewElement return a blank row, which is then
                  // filled field by field from the pump's data.
                  PumpStationElement element = (PumpStationElement)Add( new object[0] );
                  element.PumpID = (int)pumpId.GetValue( i );
                  element.Label = (string)labelField.GetValue( element.PumpID );
                  element.PumpDefinitionID = (int)PumpDefRef.GetValue( element.PumpID );
                  element.PumpStatus = (int)status.GetValue( element.PumpID );
                  element.OnElevation = OnElevField.GetDoubleValue( element.PumpID );
                  element.OffElevation = OffElevField.GetDoubleValue( element.PumpID );
               }
            }
         }
         finally
         {
            IsLoading = false;
         }
      }

      #region Properties

      bool IsLoading
      {
         get { return m_boolIsLoading; }
         set { m_boolIsLoading = value; }
      }

      IDomainDataSet DomainDataSet
      {
         get { return m_domainDataSet; }
      }

      IDictionary<string, IField> FieldMap
      {
         get { return m_fields; }
      }

      FieldCollection Fields
      {
         get { return m_supportedFields; }
      }
      #endregion
   }
}
