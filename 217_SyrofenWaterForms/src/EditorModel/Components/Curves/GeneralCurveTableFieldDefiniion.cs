using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
   #region Class GeneralCurveTableFieldDefiniion

   /// <summary>
   /// Adapts one graph field of one series as a read-only double column in the table.
   /// </summary>
   public class GeneralCurveTableFieldDefiniion : FieldDefinitionBase, IUnitizedFieldDefinition
   {

       #region Fields (2) 

      private IGraphFieldDefinition m_graphFieldDefinition;
      private IGraphSeriesModel m_graphSeriesModel;

       #endregion Fields 

       #region Constructors (1) 

      /// <summary>
      /// Creates a new instance of the GeneralCurveTableFieldDefiniion class.
      /// </summary>
      /// <param name="editorModel">The editor model that owns this field.</param>
      /// <param name="graphSeries">The graph series the values come from.</param>
      /// <param name="graphFieldDefinition">The graph field definition the values come from.</param>
      public GeneralCurveTableFieldDefiniion(IEditorModel editorModel, IGraphSeriesModel graphSeries, IGraphFieldDefinition graphFieldDefinition)
         : base(editorModel)
      {
         m_graphSeriesModel = graphSeries;
         m_graphFieldDefinition = graphFieldDefinition;
      }
      #endregion

       #region Properties (7) 

      protected override string DefaultLabel
      {
         get
         {
            // The two-line header puts the series label above the field label.
            return GraphSeriesModel.Label + "\n" + GraphFieldDefinition.Label;
         }
      }

      public override FieldDataType FieldDataType
      {
         get { return FieldDataType.Real; }
      }

      public override string Name
      {
         get { return GraphFieldDefinition.Name; }
      }

      public Unit DisplayUnit
      {
         // Assumes the wrapped graph field also implements IUnitizedFieldDefinition.
         get { return ((IUnitizedFieldDefinition)GraphFieldDefinition).DisplayUnit; }
      }

      public string DisplayUnitLabel
      {
         get { return DisplayUnit.Label; }
      }


      private IGraphFieldDefinition GraphFieldDefinition
      {
         get { return m_graphFieldDefinition; }
      }


      private IGraphSeriesModel GraphSeriesModel
      {
         get { return m_graphSeriesModel; }
      }

       #endregion Properties 

       #region Methods (3) 

       // Public Methods (3) 

      public override void SetValueAt(int aposition, object avalue)
      {
         //No new values going in!
      }

      /// <summary>
      /// Gets the value for this field definition at a particular position.
      /// </summary>
      /// <param name="aposition">The index within the graph series to retrieve the value from.</param>
      public override object GetValueAt(int aposition)
      {
         object obj = GraphFieldDefinition.GetValueAt(aposition, GraphSeriesModel);
         // A "NaN" value is shown as an empty cell. The cast assumes the graph field returns
         // strings.
         if ((string)obj == "NaN")
         {
            return string.Empty;
         }
         else
         {
            return obj;
         }
      }

      public NumericFormatterEditorModel NumericFormatterEditorModel()
      {
         return ((IUnitizedFieldDefinition)GraphFieldDefinition).NumericFormatterEditorModel();
      }

      #endregion Methods 
   }
   #endregion // Class GeneralCurveTableFieldDefiniion
}
