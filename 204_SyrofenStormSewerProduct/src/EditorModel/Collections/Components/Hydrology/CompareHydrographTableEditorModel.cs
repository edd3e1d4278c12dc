/*
 * Presents several hydrographs side by side as one read-only table and a line graph. The field
 * list manager, cast to ICompareHydrographCollectionFieldListManager, supplies the supported
 * fields as consecutive time/flow pairs, one pair per hydrograph. AddHydrograph and
 * RemoveHydrograph change that set and then reset the editor model against the manager.
 * InitializeFieldDefinitions and InitializeColumnDefinitions turn every supported field into a
 * read-only column. GraphModel builds one line series per pair, all drawn on axis definitions
 * taken from the first pair.
 */
using Syrofen.Framework.Adapting;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydrology
{
   #region Enumerations

   #endregion

   #region Delegates
   #endregion

   public class CompareHydrographTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
   {
      #region Constructors
      public CompareHydrographTableEditorModel(Syrofen.Domain.ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs e)
         : base(aicflm, stringName, anpm, e)
      {
      }
      #endregion

      #region Properties

      /// <summary>
      /// Rebuilds the graph on each call: ResetGraphModel runs first, then the axis definitions are
      /// replaced and the series list is cleared and refilled from the current supported fields, so
      /// hydrographs added or removed since the last call are reflected.
      /// </summary>
      public override IGraphModel GraphModel()
      {
         ResetGraphModel();
         NewGenericCollectionGraphModel().GraphFieldDefinitions = GraphFieldDefinitions();
         //Each field pair (time, flow) is a series
         NewGenericCollectionGraphModel().GraphSeriesModels.Clear();
         FieldCollection fields = this.CollectionFieldListManager.SupportedFields();
         // Steps two fields at a time because the supported fields alternate time, flow; with six
         // fields the loop runs at i = 0, 2 and 4 and produces three series.
         for (int i = 0; i < fields.Count; i += 2)
         {
            IGraphFieldDefinition[] gfds = new IGraphFieldDefinition[2];

            // fields[i] is the pair's time field and fields[i + 1] its flow field; each is
            // formatted by the formatter its ITimeSeriesCollectionField names.
            IUnitizedField fieldX = fields[i] as IUnitizedField;
            IUnitizedField fieldY = fields[i + 1] as IUnitizedField;

            gfds[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), fieldX, NumericPresentationManager[(fieldX as ITimeSeriesCollectionField).NumericFormatterName]);
            gfds[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), fieldY, NumericPresentationManager[(fieldY as ITimeSeriesCollectionField).NumericFormatterName]);
            // The series id is the index of the pair's time field (0, 2, 4, ...), and its label
            // comes from the manager, looked up by the HydrographID carried on the time field.
            NewGenericCollectionGraphModel().GraphSeriesModels.Add(new GraphSeriesModel(i, ((ICompareHydrographCollectionFieldListManager)CollectionFieldListManager).SeriesLabel(((ICompareHydrographCollectionField)fieldX).HydrographID), ChartType.Line, gfds));
         }

         return NewGenericCollectionGraphModel();
      }


      /// <summary>
      /// Adds the hydrograph with this id to the compared set, then resets the editor model against
      /// the updated manager.
      /// </summary>
      public void AddHydrograph(int id)
      {
         ((ICompareHydrographCollectionFieldListManager)CollectionFieldListManager).AddHydrograph(id);
         ResetEditorModel(CollectionFieldListManager);
      }


      /// <summary>
      /// Removes the hydrograph with this id from the compared set, then resets the editor model
      /// against the updated manager.
      /// </summary>
      public void RemoveHydrograph(int id)
      {
         ((ICompareHydrographCollectionFieldListManager)CollectionFieldListManager).RemoveHydrograph(id);
         ResetEditorModel(CollectionFieldListManager);
      }

      /// <summary>
      /// Rows cannot be added, edited, removed or sorted; the table only displays the compared
      /// hydrographs.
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
         get { return false; }
      }
      #endregion

      #region Methods

      //Creates and initializes the domain field definitions from CollectionFieldListManager.
      protected override void InitializeFieldDefinitions()
      {
         FieldCollection fields = CollectionFieldListManager.SupportedFields();
         // Every supported field becomes a definition, and the definition just appended (index
         // Count - 1) is marked read-only.
         for (var i = 0; i < fields.Count; i++)
         {
            var field = (ITimeSeriesCollectionField) fields[i];
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[field.NumericFormatterName]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
         }
      }

      //Creates and initializes the data and label columns.
      protected override void InitializeColumnDefinitions()
      {
         // One column of width 15 per field definition, in field order, so the columns run time,
         // flow, time, flow and so on.
         for (int i = 0; i < FieldDefinitions.Count; i++)
         {
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[i], 15));
         }
      }

      /// <summary>
      /// The collection graph model is used to plot data defined in the CollectionFieldListManagers.
      /// </summary>
      protected override IGraphFieldDefinition[] GraphFieldDefinitions()
      {
         IGraphFieldDefinition[] gfds = new IGraphFieldDefinition[2];

         FieldCollection fields = CollectionFieldListManager.SupportedFields();
         // Axis definitions come only from the first pair; generic fields with ids 1 and 2 fix the
         // units to minutes and cubic feet per second, and every series in GraphModel is drawn on
         // these two axes.
         if (fields.Count > 0)
         {
            IUnitizedField first = fields[0] as IUnitizedField;
            IUnitizedField second = fields[1] as IUnitizedField;

            NumericFormatter nfFirst = NumericPresentationManager[(first as ITimeSeriesCollectionField).NumericFormatterName];
            NumericFormatter nfSecond = NumericPresentationManager[(second as ITimeSeriesCollectionField).NumericFormatterName];

            GenericUnitizedField gufFirst = new GenericUnitizedField(1, nfFirst.Name, UnitConversionManager.UnitIndex.Minutes);
            GenericUnitizedField gufSecond = new GenericUnitizedField(2, nfSecond.Name, UnitConversionManager.UnitIndex.CubicFeetPerSecond);

            gfds[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), gufFirst, nfFirst);
            // Only the time axis takes its label from its formatter.
            gfds[0].Label = nfFirst.Label;
            gfds[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), gufSecond, nfSecond);

            return gfds;
         }

         // With no supported fields there is nothing to plot, so an empty array is returned.
         return new IGraphFieldDefinition[0];
      }

      #endregion

   }
}
