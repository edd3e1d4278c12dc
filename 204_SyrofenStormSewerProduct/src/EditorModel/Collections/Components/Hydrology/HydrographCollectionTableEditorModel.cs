using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydrology;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using System.Globalization;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydrology
{
   /// <summary>
   /// Flow table for one hydrograph. Time is not stored per row; it is generated from the parent's
   /// start time and increment.
   /// </summary>
   public class HydrographCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
   {
      #region Fields
      private HydrographListViewEditorModel m_parentEditorModel;
      private TimeField m_timeField;
      private bool m_boolCommitting;
      #endregion

      #region Constructors
      /// <param name="aicflm">CollectionFieldListManager</param>
      /// <param name="stringName">Field Name</param>
      /// <param name="anpm">NumericPresentationManager</param>
      /// <param name="parentEditorModel">An EditorModel encompasses all fields associated with an object or group of objects.  While the EditorModels can be reused, they typically represent one particular object or group of objects.</param>
      /// <param name="e">Used for getting selected collection elements</param>
      public HydrographCollectionTableEditorModel(Syrofen.Domain.ICollectionFieldListManager aicflm, string stringName,NumericPresentationManager anpm,IEditorModel parentEditorModel,CollectionEventArgs e)
         :base(aicflm, stringName, anpm, e)
      {
         // The cast throws if the parent is not a HydrographListViewEditorModel; a null parent
         // passes through and is handled by the early returns below.
         m_parentEditorModel = (HydrographListViewEditorModel)parentEditorModel;
         // Under test the base constructor may already have built definitions, so they are cleared
         // to avoid duplicates before the rebuild below.
         if(TestUnitPermission.IsTestUnitRunning() == true)
         {
            FieldDefinitions.Clear();
            ColumnDefinitions.Clear();
         }
         // Definitions are built again here, after the parent has been assigned, because the base
         // constructor's run happens while the parent is still null.
         InitializeFieldDefinitions();
         InitializeColumnDefinitions();
      }

      #endregion

      #region Methods

      public override bool AllowNew
      {
         get { return false; }
      }

      public override bool AllowRemove
      {
         get { return false; }
      }
      
      ///<summary>
      /// Creates and initializes the domain field definitions from CollectionFieldListManager.      
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         //m_parentEditorModel is NULL while opening a project, we need to return gracefully here. During open project InitializeFieldDefinitions
         //will be called again via InitializeColumnDefinitions
         if(m_parentEditorModel == null && !TestUnitPermission.IsTestUnitRunning())
         {
            return;
         }
         IField field = null;
         
         // flow field         
         field = this.CollectionFieldListManager.Field("HydrographCollection_Flow");
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                 field,
                                                                 field.Name,
                                                                 (field as IEditField).DefaultValue,
                                 this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
         // Every flow edit commits straight away; Flow_ValueSet guards against re-entry.
         ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(Flow_ValueSet);

         // time field
         TimeField.Clear();
         if (ParentEditorModel != null && ParentEditorModel.Position > ElementEditorModelBase.NO_POSITION)
         {
            IField startField = ParentEditorModel.TimeFieldNamed("Hydrographs_StartTime");
            (startField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Milliseconds;
            IField incrementField = ParentEditorModel.TimeFieldNamed("Hydrographs_Increment");
            (incrementField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Milliseconds;
            TimeField.Start = (double)startField.GetValue(ParentEditorModel.ElementId);
            TimeField.Step  = (double)incrementField.GetValue(ParentEditorModel.ElementId);
         }
         else
         {
            TimeField.Start = 0;
            TimeField.Step = 0;
         }
         //Do not set ExpectedCount 0 during ReadAsPart - it will fail
         if (!TestUnitPermission.IsTestUnitRunning())
         {
            // The count of generated time values follows the current row count.
            TimeField.ExpectedCount = Count;
         }

         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                 TimeField,
                                                                 TimeField.Name,
                                                                 TimeField.DefaultValue,
                                 this.NumericPresentationManager[StandardNumericFormatters.Time_Extended.ToString().ToLower(CultureInfo.InvariantCulture)]));
         // Time is derived from start and step, so it is never editable. It is formatted as the
         // hydrograph's start and increment are (time_extended, the product's map): the product's
         // projects register no formatter under the plain "time" name.
         ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

      }



      /// <summary>
      /// Creates and initializes the data and label columns.      
      /// </summary>
      protected override void InitializeColumnDefinitions()
      {
         //m_parentEditorModel is NULL while opening a project, we need to return gracefully here. 
         if (m_parentEditorModel == null && !TestUnitPermission.IsTestUnitRunning())
         {
            return;
         }
         // Time comes first; this relies on the time field definition having been added by
         // InitializeFieldDefinitions.
         this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(TimeField.Name), 15));
         this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HydrographCollection_Flow"), 15));
      }



      /// <summary>
      /// The collection graph model is used to plot data defined in the CollectionFieldListManagers.
      /// </summary>
      protected override IGraphFieldDefinition[] GraphFieldDefinitions()
      {
         IGraphFieldDefinition[] gfds = new IGraphFieldDefinition[2];

         // The time axis is formatted as the table's time column (time_extended: the product registers no "time" formatter).
         gfds[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, this.NewGenericCollectionGraphModel(), TimeField, NumericPresentationManager[StandardNumericFormatters.Time_Extended.ToString().ToLowerInvariant()]);

         IUnitizedField fieldY = CollectionFieldListManager.Field("HydrographCollection_Flow") as IUnitizedField;
         gfds[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), fieldY, NumericPresentationManager[(fieldY as IDomainField).FieldType.NumericFormatterName]);
         return gfds;
      }
      #endregion
      #region Properties
      /// <summary>
      /// Created lazily and kept, so the same instance backs both the column and the graph axis.
      /// </summary>
      private TimeField TimeField
      {
         get
         {
            if (m_timeField == null)
            {
               m_timeField = new TimeField();
            }
            return m_timeField;
         }
      }

      private HydrographListViewEditorModel ParentEditorModel
      {
         get { return m_parentEditorModel; }
      }

      private bool IsCommitting
      {
         get { return this.m_boolCommitting; }
         set { this.m_boolCommitting = value; }
      }

      #endregion
      #region Events
      private void Flow_ValueSet(object sender, EventArgs e)
      {
         // Commit may raise ValueSet again; the flag stops that recursion, and the finally block
         // resets it even if Commit throws.
         if (IsCommitting == false)
         {
            IsCommitting = true;
            try
            {
               Commit();
            }
            finally
            {
               IsCommitting = false;
            }
         }
      }
      #endregion
   }
}
