/*
 * Abstract base for SCADA tree nodes. Subclasses supply the data-source id, signal id and signal
 * name, while this class keeps the owning ScadaTreeModel and refuses every drop.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System.Windows.Forms;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Forms.Domain.Datasources;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Signals;
using Syrofen.SCADA.Forms.Library;

namespace Syrofen.SCADA.Forms.EditorModel
{
	/// <summary>
	/// 
	/// </summary>
	public abstract class ScadaTreeNodeModelBase : TreeNodeModelBaseEx, IScadaTreeNodeModel
	{
		/// <summary>
		/// 
		/// </summary>
		public abstract int DatasourceID { get; }

		/// <summary>
		/// 
		/// </summary>
		public abstract int SignalID { get; }
		
		/// <summary>
		/// 
		/// </summary>
		public abstract string SignalName { get; }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="atype"></param>
		/// <param name="aidentifier"></param>
		/// <param name="aparent"></param>
		/// <param name="treeModel"></param>
		public ScadaTreeNodeModelBase( int atype, object aidentifier, TreeNodeModelBaseEx aparent, ScadaTreeModel treeModel )
			: base( atype, aidentifier, aparent )
		{
			// Stored once at construction. The setter is private, so a node never changes its
			// owning tree model.
			TreeModel = treeModel;
		}

		/// <summary>
		/// 
		/// </summary>
		public override bool AllowDrop( TreeNodeModelBaseEx anodeModel )
		{
			// Drag-and-drop is refused for every node, matching the tree model's SupportsDragDrop
			// of false.
			return false;
		}

		/// <summary>
		/// 
		/// </summary>
		protected ScadaTreeModel TreeModel { get; private set; }

		/// <summary>
		/// Explicit interface member that exposes the inherited Parent to code holding only an
		/// IScadaTreeNodeModel.
		/// </summary>
		TreeNodeModelBaseEx IScadaTreeNodeModel.Parent
		{
			get { return Parent; }
		}
	}
}
