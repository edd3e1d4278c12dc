/*
 * Shared base for tree nodes tied to a numerical engine type. The engine type's Id becomes the
 * node id, and the subclass chooses the node type.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public abstract class EngineTypeTreeNodeModelBase: ScenarioComparisonTreeNodeModelBase
   {
      #region Public Constructors 
      public EngineTypeTreeNodeModelBase(ScenarioComparisonTreeNodeType type, IScenarioComparison comparison, INumericalEngineType numericalEngineType)
         :base(type, comparison, numericalEngineType.Id)
      {
         this.numericalEngineType = numericalEngineType;
      }
     #endregion

      #region Public Methods
      /// <summary>
      /// True only when the engine type's name appears in the comparison's list of engine types to
      /// compare, since IndexOf returns -1 for an absent name.
      /// </summary>
      public bool IsComparable()
      {
         return (Comparison.GetNumericalEngineTypeNamesToCompare().IndexOf(NumericalEngineType.Name) > -1);
      }
      #endregion
      #region Public Properties
      private INumericalEngineType numericalEngineType;
      public INumericalEngineType NumericalEngineType
      {
         get{return numericalEngineType;}
      }
      #endregion
   }
}
