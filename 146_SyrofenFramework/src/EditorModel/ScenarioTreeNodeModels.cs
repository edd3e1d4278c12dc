/*
 * Tree-node models for scenarios. The base node is built from a type code and an identifier, as
 * TreeNodeModelBase requires, and adds a settable image index. The active-scenario node derives
 * from it and supplies a fixed label that does not depend on its identifier.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    
	#region ScenarioTreeNodeModel class
	public class ScenarioTreeNodeModel : TreeNodeModelBase
	{
		#region class methods
		public ScenarioTreeNodeModel(int atype, object aidentifier) : base(atype, aidentifier)
		{}
		#endregion class methods

		#region properties

		public int ImageIndex
		{
			set
			{
				imageindex = value;
			}
			get
			{
				return imageindex;
			}
		}
		#endregion properties

		#region data members
		int imageindex;
		#endregion data members
	}
	#endregion ScenarioTreeNodeModel class

	#region ActiveScenarioTreeNodeModel
	public class ActiveScenarioTreeNodeModel : ScenarioTreeNodeModel
	{
		#region class methods
        public ActiveScenarioTreeNodeModel(int atype, object aidentifier) : base(atype, aidentifier)
        {
        }
		#endregion class methods

		#region baseclass override

		/// <summary>
		/// Looks the text up under the key currentScenario from the current text manager on every
		/// read, so nothing is cached here.
		/// </summary>
		public string Label
		{
			get
			{
                return TextManager.Current["currentScenario"]; 
			}
		}
		#endregion baseclass override
	}
	#endregion ActiveScenarioTreeNodeModel
}
