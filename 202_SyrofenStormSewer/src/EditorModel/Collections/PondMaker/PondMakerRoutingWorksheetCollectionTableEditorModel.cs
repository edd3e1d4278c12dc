/*
 * Builds the read-only table that lists a pond maker's routing worksheet rows. Each row shows a
 * design scenario, its return event, target and computed peak and volume outflow, the outlet
 * structure used, and the computed maximum elevation, freeboard and storage. The constructor
 * stores the project and pond maker id, then builds field definitions before column definitions,
 * because each column finds its field by name. Tolerances and the tolerance display type are read
 * from the pond maker support element and passed into the pass/fail columns. Rows are ordered by a
 * hidden order index column.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.EditorModel.Collections.PondMaker
{
   /// <summary>
   /// Table editor model for one pond maker's routing worksheet collection. Users can resize rows
   /// and columns, but cannot add, insert, remove, reorder or sort rows.
   /// </summary>
   public class PondMakerRoutingWorksheetCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
   {
      #region Class Data

      /// <summary>
      /// Project passed to the constructor and returned by the private Project property; every
      /// definition built below reads through it.
      /// </summary>
      private Syrofen.Framework.Application.IDomainProject m_DomainProject;
      /// <summary>
      /// Pond maker support element id used to look up tolerances; a value of zero or less leaves
      /// all tolerances at 0 with Absolute display.
      /// </summary>
      private int m_PondMakerId;
      /// <summary>
      /// Target field cached so the peak outflow pass/fail definition can compare the computed
      /// value against it.
      /// </summary>
      private Syrofen.Domain.IUnitizedField m_TargetPeakOutflowAttribute;
      /// <summary>
      /// Same caching for the target outflow volume, which the volume pass/fail definition uses.
      /// </summary>
      private Syrofen.Domain.IUnitizedField m_TargetVolumeOutflowAttribute;

      private Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition> m_ComputedTrialPeakOutflowFieldDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition> m_ComputedTrialPeakOutflowVsTargetFieldDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition> m_ComputedTrialVolumeOutflowFieldDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition> m_ComputedTrialVolumeOutflowVsTargetFieldDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition> m_ComputedTrialMaxWaterElevationFieldDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition> m_ComputedTrialFreeboardFieldDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition> m_ComputedTrialMaxStorageFieldDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.IFieldDefinition>();

      private Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition> m_ComputedTrialPeakOutflowColumnDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition> m_ComputedTrialPeakOutflowVsTargetColumnDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition> m_ComputedTrialVolumeOutflowColumnDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition> m_ComputedTrialVolumeOutflowVsTargetColumnDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition> m_ComputedTrialMaxWaterElevationColumnDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition> m_ComputedTrialFreeboardColumnDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition>();
      private Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition> m_ComputedTrialMaxStorageColumnDefMap
         = new Dictionary<int, Syrofen.Framework.Adapting.ColumnDefinition>();

      #endregion

      /// <summary>
      /// Forwards the field list manager, name and numeric presentation manager to the base class,
      /// then sets up this model's own fields and columns.
      /// </summary>
      public PondMakerRoutingWorksheetCollectionTableEditorModel(ICollectionFieldListManager aicflm, int pondMakerId, string stringName, NumericPresentationManager anpm, IDomainProject project)
         : base(aicflm, stringName, anpm)
      {
         // Project and id are stored first because both initializers read them.
         m_DomainProject = project;
         m_PondMakerId = pondMakerId;

         // Fields must exist before columns are built; InitializeColumnDefinitions resolves each
         // column through FieldDefinitionNamed.
         InitializeFieldDefinitions();
         // Also installs the order index sort and applies it, so the rows come out ordered as soon
         // as the model is built.
         InitializeColumnDefinitions();
      }

      #region Properties

      /// <summary>
      /// Not currently supported.
      /// </summary>
      public override bool SupportsColumnLabelEditing
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Not currently supported.
      /// </summary>
      public override bool SupportsColumnReordering
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Column widths can still be resized, even though labels and order are fixed.
      /// </summary>
      public override bool SupportsColumnWidthResizing
      {
         get
         {
            return true;
         }
      }

      public override bool SupportsRowHeightResizing
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Row order comes from the order index sort set in InitializeColumnDefinitions, so users
      /// cannot drag rows.
      /// </summary>
      public override bool SupportsRowReordering { get { return false; } }

      /// <summary>
      /// Sorting by column is not currently supported in the collection table editors
      /// for Storm Sewer.
      /// </summary>
      public override bool SupportsSorting
      {
         get
         {
            return false; 
         }
      }

      /// <summary>
      /// Editing is allowed at the table level, but most field definitions below set ReadOnly
      /// themselves.
      /// </summary>
      public override bool AllowEdit
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// The row set comes from the collection, so rows cannot be added, removed or inserted here.
      /// </summary>
      public override bool AllowNew
      {
         get
         {
            return false;
         }
      }

      public override bool AllowRemove
      {
         get
         {
            return false;
         }
      }
      /// <summary>
      /// Write-only. It changes the id that InitializeFieldDefinitions reads for tolerances, so it
      /// only affects definitions built by a later run of that method.
      /// </summary>
      public int PondMakerId
      {
         set { m_PondMakerId = value; }
      }

      public override bool AllowInsert
      {
         get
         {
            return false;
         }
      }

      #endregion

      /// <summary>
      /// Builds the field definitions in a fixed order. After most Add calls, the following lines
      /// index FieldDefinitions[Count - 1] to make the just-added definition read-only or stop it
      /// from setting values. Those lines must come straight after their Add, or they will change
      /// the wrong definition. With a null Project nothing is added.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         if (Project != null)
         {
            // Scenario manager that supplies the choice list for the design scenario column.
            IModelingElementManager dsm = Project.ScenarioManager;

            IField field;

            // Design Scenario ID
            field = CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_DesignScenarioID);

                // Choice definition whose options come from the scenario manager, labelled with
                // the project's element identifier format. It is read-only and does not support
                // setting values.
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, dsm, Project.Options.ElementIdentifierFormat));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
                ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // Return Period
            field = new StormEventScenarioReturnPeriodField(DomainDataSet);
            // Return period of the row's design scenario, linked to the design scenario ID field.
            // It is registered under the name "DesignScenarioReturnEvent", which
            // InitializeColumnDefinitions looks up by that same literal.
            FieldDefinitions.Add(new PondMakerReturnEventFieldDefinition(this, field, "DesignScenarioReturnEvent", "", CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_DesignScenarioID), true));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Must be assigned here, before the peak outflow pass/fail definition further down
            // receives it as its target.
            m_TargetPeakOutflowAttribute = (IUnitizedField) CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_TargetPeakOutflow);
            field = m_TargetPeakOutflowAttribute;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   ((IEditField) field).DefaultValue,
                                                                   NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]) {ReadOnly = true});
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // Assigned before the volume pass/fail definition that uses it as its target.
            m_TargetVolumeOutflowAttribute = (IUnitizedField) CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_TargetOutflowVolume);
            field = m_TargetVolumeOutflowAttribute;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   ((IEditField)field).DefaultValue,
                                                                   NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]){ReadOnly = true});
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // Order index field built with the generic factory and not marked read-only. It drives
            // the default sort.
            field = CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_OrderIndex);
            
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(field, this));
            
            // Defaults used when no pond maker id is set: Absolute display with zero tolerances
            // and zero required freeboard.
            PondMakerToleranceDisplayTypeEnum tolType = PondMakerToleranceDisplayTypeEnum.Absolute;
            double aboveFlowTol = 0;
            double belowFlowTol = 0;
            double aboveVolTol = 0;
            double belowVolTol = 0;
            double requiredFreeboardTol = 0;
            if (m_PondMakerId > 0)
            {
               // Tolerances live on the pond maker support element, not on the worksheet rows, so
               // they are read once here for the id.
               ISupportElementManager pondMakerSEM = Project.DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
               IField tolTypeField = pondMakerSEM.SupportElementField(StormSewerFieldTypes.PondMaker_ToleranceDisplay);
               // Stored value is cast straight to the display type enum.
               tolType = (PondMakerToleranceDisplayTypeEnum)tolTypeField.GetValue(m_PondMakerId);
               IUnitizedField aboveFlowTolField = (IUnitizedField)pondMakerSEM.SupportElementField(StormSewerFieldTypes.PondMaker_RoutingFlowAboveTargetTolerance);
               IUnitizedField belowFlowTolField = (IUnitizedField)pondMakerSEM.SupportElementField(StormSewerFieldTypes.PondMaker_RoutingFlowBelowTargetTolerance);
               IUnitizedField aboveVolTolField = (IUnitizedField)pondMakerSEM.SupportElementField(StormSewerFieldTypes.PondMaker_RoutingVolumeAboveTargetTolerance);
               IUnitizedField belowVolTolField = (IUnitizedField)pondMakerSEM.SupportElementField(StormSewerFieldTypes.PondMaker_RoutingVolumeBelowTargetTolerance);
               IUnitizedField requiredFreeboardField = (IUnitizedField)pondMakerSEM.SupportElementField(StormSewerFieldTypes.PondMaker_RequiredFreeboard);
               // Working units are set before the reads so each value comes back in a fixed unit.
               // Flow tolerances are read in cubic feet per second and required freeboard in feet.
               aboveFlowTolField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
               belowFlowTolField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
               aboveVolTolField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
               belowVolTolField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
               requiredFreeboardField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
               aboveFlowTol = aboveFlowTolField.GetDoubleValue(m_PondMakerId);
               belowFlowTol = belowFlowTolField.GetDoubleValue(m_PondMakerId);
               aboveVolTol = aboveVolTolField.GetDoubleValue(m_PondMakerId);
               belowVolTol = belowVolTolField.GetDoubleValue(m_PondMakerId);
               requiredFreeboardTol = requiredFreeboardField.GetDoubleValue(m_PondMakerId);
            }

            // Outlet structure manager that supplies the choices for the outlet structure column.
            IModelingElementManager outAsm = Project.DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);
            field = CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_OutletStructureUsedForRouting);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, outAsm, Project.Options.ElementIdentifierFormat));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // Computed results are shown read-only and do not support setting values, the same
            // pattern as the target fields.
            field = CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedPeakOutflow);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   ((IEditField)field).DefaultValue,
                                                                   NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]) { ReadOnly = true });
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // Pass/fail definition that compares each row's computed peak outflow with the cached
            // target field, using the display type and flow tolerances read above.
            field = CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedPeakOutflowVsTarget);
            // The below tolerance is negated, so the check receives it as a signed offset under
            // the target. For example, a below tolerance of 2.4 is passed as -2.4.
            FieldDefinitions.Add(new PondMakerPassFailFieldDefinition((IUnitizedField) field, m_TargetPeakOutflowAttribute, tolType, aboveFlowTol, -belowFlowTol, 
               StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedPeakOutflowVsTarget, this, NumericPresentationManager));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedVolumeOutflow);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   ((IEditField)field).DefaultValue,
                                                                   NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]) { ReadOnly = true });
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            field = CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedVolumeOutflowVsTarget);
            // The volume tolerances get the same negation as the flow tolerances. A below-target
            // volume tolerance of 1.9 is passed as -1.9.
            FieldDefinitions.Add(new PondMakerPassFailFieldDefinition((IUnitizedField)field,
               m_TargetVolumeOutflowAttribute, tolType, aboveVolTol, -belowVolTol, 
               StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedVolumeOutflowVsTarget, this, NumericPresentationManager));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedMaxWaterElevation);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   ((IEditField)field).DefaultValue,
                                                                   NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]) { ReadOnly = true });
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // Freeboard pass/fail takes no target field. It is given the required freeboard read
            // from the pond maker, in feet, together with the display type.
            field = CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedFreeboard);
            FieldDefinitions.Add(new PondMakerFreeboardPassFailFieldDefinition((IUnitizedField)field, 
               tolType, requiredFreeboardTol, field.Name, this, NumericPresentationManager));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = CollectionFieldListManager.Field(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedMaxStorage);
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                   field,
                                                                   field.Name,
                                                                   ((IEditField)field).DefaultValue,
                                                                   NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]) { ReadOnly = true });
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
         }
      }

      /// <summary>
      /// Lays out the visible columns in their display order, which differs from the order the
      /// fields were built in. For example, each target sits just before its computed value and
      /// pass/fail column. The integer is the width passed to ColumnDefinition.
      /// </summary>
      protected override void InitializeColumnDefinitions()
      {
         if (Project != null)
         {
            // Every name here must match a definition added in InitializeFieldDefinitions, since
            // columns are resolved by name.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_DesignScenarioID), 36));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DesignScenarioReturnEvent"), 9));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_TargetPeakOutflow),12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedPeakOutflow), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedPeakOutflowVsTarget), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_TargetOutflowVolume), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedVolumeOutflow), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedVolumeOutflowVsTarget), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_OutletStructureUsedForRouting), 21));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedMaxWaterElevation), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedFreeboard), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_ComputedMaxStorage), 12));

            // Order index column with width 0. It is only used to build the sort context and is
            // not added to ColumnDefinitions.
            ColumnDefinition columnDefinition = new ColumnDefinition(FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_OrderIndex), 0);
            // Sorts rows ascending by order index, so rows with indexes 3, 1, 2 display as 1, 2,
            // 3.
            TableEditorSortContext context = new TableEditorSortContext(columnDefinition, Syrofen.Support.Support.SortOrder.Ascending);

            // The sort is set here even though SupportsSorting is false, which keeps the order
            // fixed rather than user chosen.
            SortContext = new TableEditorSortContext[] { context };
            // Applies the sort context just assigned to the current rows.
            ApplySortFilter();
         }
      }

      /// <summary>
      /// Returns true when a row's target source is anything other than DefinedWithinPondMaker,
      /// meaning its inputs should be treated as read-only. The fd argument is not read; only the
      /// row id matters.
      /// </summary>
      private bool HandleUserDefinedInputReadOnly(IFieldDefinition fd, int id)
      {
         IDomainFieldDefinition fdTargetSource 
            = (IDomainFieldDefinition)FieldDefinitionNamed(StormSewerFieldTypes.PondMakerWorksheetCollection_TargetSource);
         // Raw value of the target source definition for the row, cast to the enum before
         // comparing.
         bool retVal = ((PondMakerTargetSourceEnum)fdTargetSource.GetValue(id)
            != PondMakerTargetSourceEnum.DefinedWithinPondMaker);
         return retVal;
      }

      #region
      private IDomainProject Project
      {
         get
         {
            return m_DomainProject;
         }
      }

      /// <summary>
      /// Reaches through Project, so it needs a non-null project. The one shown use sits inside the
      /// Project != null check in InitializeFieldDefinitions.
      /// </summary>
      private IDomainDataSet DomainDataSet
      {
         get
         {
            return Project.DomainDataSet;
         }
      }
      #endregion
   }
}
