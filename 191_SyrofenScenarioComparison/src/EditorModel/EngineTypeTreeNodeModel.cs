/*
 * Tree node for one numerical engine type in a comparison. It shows the engine type's own label,
 * and renaming through the tree throws NotSupportedException.
 */
using System;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public class EngineTypeTreeNodeModel: EngineTypeTreeNodeModelBase
   {
      #region Public Constructors 
      public EngineTypeTreeNodeModel(IScenarioComparison comparison, INumericalEngineType numericalEngineType)
         :base(ScenarioComparisonTreeNodeType.NumericalEngineType, comparison, numericalEngineType)
      {
      }
      #endregion

      #region Public Properties
      public  override string Label
      {
         get{return NumericalEngineType.Label;}
         set{throw new NotSupportedException();}
      }
      #endregion
   }
}
