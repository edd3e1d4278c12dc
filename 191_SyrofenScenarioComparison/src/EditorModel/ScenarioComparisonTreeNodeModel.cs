/*
 * Root tree node for a scenario comparison. Its node id is the comparison id, and its label reads
 * from and writes straight through to the comparison's label, so renaming the node renames the
 * comparison.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.Domain;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public class ScenarioComparisonTreeNodeModel: ScenarioComparisonTreeNodeModelBase
   {
      #region Public Constructors 
      public ScenarioComparisonTreeNodeModel(IScenarioComparison comparison)
         :base(ScenarioComparisonTreeNodeType.Comparison, comparison, comparison.ComparisonID)
      {
      }
     #endregion

      #region Public Properties
      public  override string Label
      {
         get{return Comparison.Label;}
         set{Comparison.Label= value;}
      }
		#endregion
   }
}
