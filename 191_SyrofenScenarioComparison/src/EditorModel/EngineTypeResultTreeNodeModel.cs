/*
 * Tree node for the stored comparison results of one numerical engine type, labelled with when
 * those results were produced.
 */
using System;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public class EngineTypeResultTreeNodeModel: EngineTypeTreeNodeModelBase
   {
      #region Public Constructors 
      public EngineTypeResultTreeNodeModel(IScenarioComparison comparison, INumericalEngineType engineType)
         :base(ScenarioComparisonTreeNodeType.NumericalEngineTypeResult, comparison, engineType)
      {
      }
      #endregion

      #region Public Properties
      /// <summary>
      /// Fetched from the comparison's result connection by engine type name on every access, so
      /// the label follows whatever header is currently stored.
      /// </summary>
      public IScenarioComparisonCalculationOptionsHeader ComparisonEngineTypeHeader
      {
         get
         {
           return Comparison.ComparisonResultConnection.GetCalculationOptionsReader(NumericalEngineType.Name).Header;
         }
       }
      public  override string Label
      {
         get
         {
            // The "g" format gives the timestamp as a short date and short time in the current
            // culture.
            return TextManager.Current["hsc.info.CalculationOptionsResultLabel", ComparisonEngineTypeHeader.TimeStamp.ToString("g")];
         }
         set
         {
            throw new NotSupportedException();
         }
      }
      #endregion
   }
}
