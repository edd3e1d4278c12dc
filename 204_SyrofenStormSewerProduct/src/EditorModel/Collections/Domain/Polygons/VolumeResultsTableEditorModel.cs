/*
 * Shows a polygon's elevation-volume results as a sortable, read-only table and a graph. All six
 * fields (elevation, planimeter, area, incremental area, volume and volume sum) are always turned
 * into read-only definitions. VolumeType then chooses which of them become columns, and
 * VolumeGraphType chooses what is plotted against elevation. Callers set these properties, and
 * each takes effect when the method that reads it runs afterwards.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Domain.Polygons
{

   #region Enumerations



   #endregion

   #region Delegates

   #endregion

   public class VolumeResultsTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
   {
      #region Fields

      /// <summary>
      /// Read by InitializeColumnDefinitions to choose the columns.
      /// </summary>
      private VolumeType m_volumeType;
      /// <summary>
      /// Read by GraphFieldDefinitions to choose the bottom axis.
      /// </summary>
      private VolumeGraphType m_volumeGraphType;
      private DynamicVolumeType m_dynamicVolumeType;

      #endregion

      #region Constructors
      public VolumeResultsTableEditorModel(Syrofen.Domain.ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
         :base(aicflm, stringName, anpm, args)
      { 
      }

      #endregion

      #region Properties
      /// <summary>
      /// No row can be added, edited or removed, but unlike the compare table the rows may be
      /// sorted.
      /// </summary>
      public override bool AllowNew
      {
         get { return false; }
      }

      public override bool AllowEdit
      {
         get { return false; }
      }

      public override bool AllowRemove
      {
         get { return false; }
      }

      public override bool SupportsSorting
      {
         get { return true; }
      }

      /// <summary>
      /// Decides the columns: FullDrawdown keeps only elevation and volume sum, and any other value
      /// shows all six.
      /// </summary>
      public VolumeType VolumeType
      {
         get { return this.m_volumeType; }
         set { this.m_volumeType = value; }
      }

      public DynamicVolumeType DynamicVolumeType
      {
         get { return this.m_dynamicVolumeType; }
         set { this.m_dynamicVolumeType = value; }
      }

      /// <summary>
      /// Decides the graph's bottom axis: ElevationArea plots area and ElevationVolume plots volume
      /// sum against elevation.
      /// </summary>
      public VolumeGraphType VolumeGraphType
      {
         get { return m_volumeGraphType; }
         set { m_volumeGraphType = value; }
      }

      #endregion

      #region Methods

      protected override void InitializeFieldDefinitions()
      {

         // Reused for every lookup; each of the six fields is built the same way, with NaN as
         // default, set-values support turned off and read-only, both applied to the definition
         // just appended at Count - 1.
         IField field = null;

         field = this.CollectionFieldListManager.Field("VolumeResultsTable_Elevation");
         // Double.NaN is passed as the default instead of the field's own default value.
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   Double.NaN,
                  this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

         // Planimeter, area, incremental area and volume are defined even when FullDrawdown leaves
         // their columns out.
         field = this.CollectionFieldListManager.Field("VolumeResultsTable_Planimeter");
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   Double.NaN,
                  this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

         field = this.CollectionFieldListManager.Field("VolumeResultsTable_Area");
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   Double.NaN,
                  this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

         field = this.CollectionFieldListManager.Field("VolumeResultsTable_IncrementalArea");
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   Double.NaN,
                 this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

         field = this.CollectionFieldListManager.Field("VolumeResultsTable_Volume");
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   Double.NaN,
                 this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

         // Volume sum is shown as a column for every VolumeType and is the quantity plotted for
         // ElevationVolume.
         field = this.CollectionFieldListManager.Field("VolumeResultsTable_VolumeSum");
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   Double.NaN,
                 this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
         ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

      }

      /// <summary>
      /// Columns are 12 wide and always start with elevation and end with volume sum. Example:
      /// VolumeType.FullDrawdown gives two columns, Elevation then VolumeSum; any other VolumeType
      /// gives all six in field order.
      /// </summary>
      protected override void InitializeColumnDefinitions()
      {

         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("VolumeResultsTable_Elevation"), 12));
         // Only FullDrawdown skips the four middle columns; this reads VolumeType as it stands
         // when the method runs.
         if (VolumeType != VolumeType.FullDrawdown)
         {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("VolumeResultsTable_Planimeter"), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("VolumeResultsTable_Area"), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("VolumeResultsTable_IncrementalArea"), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("VolumeResultsTable_Volume"), 12));
         }
         ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("VolumeResultsTable_VolumeSum"), 12));
      }

      //The collection graph model is used to plot data defined in the CollectionFieldListManagers.
      protected override IGraphFieldDefinition[] GraphFieldDefinitions()
      {

         // Built as a list because the number of definitions depends on VolumeGraphType.
         List<IGraphFieldDefinition> graphFieldDefinitions = new List<IGraphFieldDefinition>();
         IUnitizedField field = CollectionFieldListManager.Field("VolumeResultsTable_Elevation") as IUnitizedField;
         // Elevation goes on the left axis, so it is the vertical quantity in every graph.
         graphFieldDefinitions.Add(new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), field, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
                 
         // Any VolumeGraphType other than the two handled cases adds nothing, leaving a
         // one-element array that holds only elevation.
         switch (VolumeGraphType)
         {
            case VolumeGraphType.ElevationArea:
               field = CollectionFieldListManager.Field("VolumeResultsTable_Area") as IUnitizedField;
               graphFieldDefinitions.Add(new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), field, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
               break;
            case VolumeGraphType.ElevationVolume:
               field = CollectionFieldListManager.Field("VolumeResultsTable_VolumeSum") as IUnitizedField;
               graphFieldDefinitions.Add(new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), field, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
               break;               
         }

         // Returns one or two definitions, elevation first.
         return graphFieldDefinitions.ToArray();
      }
      #endregion
   }
}
