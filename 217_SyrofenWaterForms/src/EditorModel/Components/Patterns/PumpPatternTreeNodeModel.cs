/*
 * Tree-node model for a pump pattern: a leaf that can be edited, renamed and removed, and that can
 * be dropped only onto a root node.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
	public class PumpPatternTreeNodeModel: PumpPatternTreeNodeModelBase 
	{
		public PumpPatternTreeNodeModel(int id, ISupportElementManager amanager) : base (id, amanager){}

		#region ITreeNodeModel
		public override bool AllowDrop(ITreeNodeModel anodeTarget)
		{
			// Each check casts the target to PatternTreeNodeModelBase, so a target of any other
			// type throws InvalidCastException rather than returning false.
			if(((PatternTreeNodeModelBase)anodeTarget).Type==TreeNodeModelType.Utility)
			{
				return false;
			}

			if(((PatternTreeNodeModelBase)anodeTarget).Type==TreeNodeModelType.Scenario)
			{
				return false;
			}

			if(((PatternTreeNodeModelBase)anodeTarget).Type==TreeNodeModelType.Simulation)
			{
				return false;
			}

			if(((PatternTreeNodeModelBase)anodeTarget).Type==TreeNodeModelType.Report)
			{
				return false;
			}
	
			// The Utility, Scenario, Simulation and Report types are rejected first, so a root
			// node of any of those types is still refused.
			if(((PatternTreeNodeModelBase)anodeTarget).IsRootNode)
			{
				return true;
			}

			return false;
		}

		public override bool AllowEdit()
		{
			return true;
		}

		public override bool AllowLabelEdit()
		{
			return true;
		}

		public override bool AllowRemove()
		{
			return true;
		}

		public override bool GetChecked()
		{
			return false;
		}

		public override bool GetHasChildren()
		{
			return false;
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels()
		{
			// Returns null rather than an empty array, in line with GetHasChildren reporting no
			// children.
			return null;
		}

		public override ITreeNodeModel NewChildPatternTreeNode(int id)
		{
			return null;
		}

		/// <summary>
		/// Gets the index of the image to show in the Tree Node.
		/// </summary>
		public override int ImageIndex
		{
			get
			{
				// The image index is the node's Type value itself, so the image list must be
				// ordered to match the type numbering.
				return Type;
			}
		}

		/// <summary>
		/// Indicates whether this tree node is a root node.
		/// </summary>
		public override bool IsRootNode
		{
			get
			{
				return false;
			}
		}

		public override int ElementID
		{
			get
			{
				return (int)Identifier;
			}
		}

		#endregion ITreeNodeModel
	}
}
