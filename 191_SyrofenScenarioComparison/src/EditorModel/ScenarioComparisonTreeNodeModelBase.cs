/*
 * Base for the scenario comparison tree nodes. It converts the node type to an int for the
 * framework tree node and stores the comparison the node belongs to. It leaves the label to
 * subclasses, which decide whether it may be set.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.ScenarioComparison.Domain;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public abstract class ScenarioComparisonTreeNodeModelBase : TreeNodeModelBase
   {
      #region Private Variables
      private IScenarioComparison m_comparison;
      #endregion

      #region Public Custructor
      public ScenarioComparisonTreeNodeModelBase(ScenarioComparisonTreeNodeType type, IScenarioComparison comparison, int treeNodeId)
          : base((int)type, treeNodeId)
      {
         m_comparison = comparison;
      }
     #endregion

      #region Public Properties
      public  IScenarioComparison Comparison
      {
         get{return m_comparison;}
      }
      #endregion
        #region Abstract Methods
        public abstract string Label
      {
         get;
         set;
      }
		#endregion
   }
}
