/*
 * Describes a two-field curve plot series. The constructor stores the vertical axis definition at
 * index 0 and the horizontal one at index 1 of the base field array, and the two properties read
 * them back from those positions.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
   #region Class CurvePlotGraphSeriesModelBase

   public class CurvePlotGraphSeriesModelBase : GraphSeriesModelBase, ICurvePlotGraphSeriesModel
   {
      /// <summary>
      /// Passes 1 and ChartType.None to the base, and the array order fixes which property returns
      /// which axis.
      /// </summary>
      public CurvePlotGraphSeriesModelBase(string name, ICurvePlotUnitizedGraphFieldDefinition verticalAxisGraphFieldDefinition, ICurvePlotUnitizedGraphFieldDefinition horizontalAxisGraphFieldDefinition)
         : base(1, name, ChartType.None, new IGraphFieldDefinition[] { verticalAxisGraphFieldDefinition, horizontalAxisGraphFieldDefinition })
      { }

      #region Public Properties

      public ICurvePlotUnitizedGraphFieldDefinition VerticalAxisGraphFieldDefinition
      {
         get { return (ICurvePlotUnitizedGraphFieldDefinition)FieldDefinitions[0]; }
      }

      public ICurvePlotUnitizedGraphFieldDefinition HorizontalAxisGraphFieldDefinition
      {
         get { return (ICurvePlotUnitizedGraphFieldDefinition)FieldDefinitions[1]; }
      }

      #endregion // Public Properties
   }
   #endregion // Class CurvePlotGraphSeriesModelBase
}
