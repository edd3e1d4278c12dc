/*
 * Shows a graph model's series as an unsortable table. InitializeFieldDefinitions makes one
 * 15-wide column per series field, except that the last series contributes only its first two
 * fields. InitializeElementIds makes one row per point of the longest bottom-axis series, so the
 * rows cover every point of the widest series.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
   #region Class GeneralCurveTableEditorModel

   public class GeneralCurveTableEditorModel : GraphTableEditorModelBase
   {

       #region Fields (1) 

      private string m_stringLabelKey;

       #endregion Fields 

       #region Constructors (1) 

      #region Public Methods

      /// <summary>
      /// Creates a new instance of the GeneralCurveTableEditorModel class.
      /// </summary>
      /// <param name="anpm">The numeric presentation manager.</param>
      /// <param name="graphModel">The graph model shown in the table.</param>
      /// <param name="domainDataSet">The domain data set.</param>
      /// <param name="labelKey">The label key of the table.</param>
      public GeneralCurveTableEditorModel(NumericPresentationManager anpm, IGraphModel graphModel, IDomainDataSet domainDataSet, string labelKey)
         : base("GeneralCurveTableEditorModel", anpm, graphModel, domainDataSet)
      {
         // Stored here and returned by LabelKey as the table's caption key.
         m_stringLabelKey = labelKey;
      }
      #endregion

       #endregion Constructors 

       #region Properties (2) 

      /// <summary>
      /// Sorting is turned off, so rows stay in the order of the series points.
      /// </summary>
      public override bool SupportsSorting
      {
         get { return false; }
      }

      #region Protected Properties

      protected override string LabelKey
      {
         get { return m_stringLabelKey; }
      }

      #endregion

       #endregion Properties 

       #region Methods (2) 

       // Protected Methods (2) 

      protected override void InitializeFieldDefinitions()
      {
         // Both lists are cleared first so that a rebuild does not duplicate columns.
         FieldDefinitions.Clear();
         ColumnDefinitions.Clear();

         GraphSeriesModelCollection seriesModelCollection = GraphModel.GraphSeriesModels;
         for (int i = 0; i < seriesModelCollection.Count; i++)
         {
            IGraphSeriesModel seriesModel = seriesModelCollection[i];
            //While we want to omit the horizontal axis for most series, we want it for the last series.
            if (i < (seriesModelCollection.Count - 1))
            {
               // Every field of a series that is not the last one becomes a column.
               for (int j = 0; j < seriesModel.FieldDefinitions.Length; j++)
               {
                  GeneralCurveTableFieldDefiniion field = new GeneralCurveTableFieldDefiniion(this, seriesModel, seriesModel.FieldDefinitions[j]);
                  FieldDefinitions.Add(field);
                  ColumnDefinitions.Add(new ColumnDefinition(field, 15));
               }
            }
            else
            {
               // The last series contributes exactly fields 0 and 1, so it needs at least two;
               // with three series of two fields each, the table gets 6 columns.
               GeneralCurveTableFieldDefiniion field = new GeneralCurveTableFieldDefiniion(this, seriesModel, seriesModel.FieldDefinitions[0]);
               FieldDefinitions.Add(field);
               ColumnDefinitions.Add(new ColumnDefinition(field, 15));
               field = new GeneralCurveTableFieldDefiniion(this, seriesModel, seriesModel.FieldDefinitions[1]);
               FieldDefinitions.Add(field);
               ColumnDefinitions.Add(new ColumnDefinition(field, 15));
            }
         }
      }

      protected override void InitializeElementIds()
      {
         if (GraphModel.GraphSeriesModels.Count == 0)
         {
            // No series means no rows.
            PositionMap = new ArrayList(0);
         }
         else
         {
            IGraphSeriesModel longestSeries = null;
            int longestFieldIndex = -1;
            // Starting at int.MinValue lets the first bottom-axis field found, even an empty one,
            // become the longest.
            int longestSeriesLength = int.MinValue;
            double[] horizontalAxisArray = null;
            for (int i = 0; i < GraphModel.GraphSeriesModels.Count; i++)
            {
               IGraphFieldDefinition[] fieldDefinitions = GraphModel.GraphSeriesModels[i].FieldDefinitions;
               for (int j = 0; j < fieldDefinitions.Length; j++)
               {
                  if (fieldDefinitions[j].AxisType == AxisType.BottomAxis)
                  {
                     Array horizontalAxisValues = fieldDefinitions[j].GetValues(GraphModel.GraphSeriesModels[i]);

                     // Strict greater-than keeps the first series on a tie; for example, lengths
                     // 8, 12 and 12 select the second series.
                     if (horizontalAxisValues.Length > longestSeriesLength)
                     {
                        longestSeries = GraphModel.GraphSeriesModels[i];
                        longestFieldIndex = j;
                        longestSeriesLength = horizontalAxisValues.Length;
                        // The cast requires the bottom-axis values to be a double array.
                        horizontalAxisArray = (double[])horizontalAxisValues;
                     }
                  }
               }
            }

            // Now I have the longest horizontal series.  Build the index array.
            PositionMap = new ArrayList(horizontalAxisArray.Length);
            // Rows are indexes 0 through length minus 1 of that series, so 12 points give
            // positions 0 to 11.
            for (int i = 0; i < horizontalAxisArray.Length; i++)
            {
               PositionMap.Add(i);
            }
         }
      }

       #endregion Methods 
   }

   #endregion // Class GeneralCurveTableEditorModel
}
