/*
 * Tree node for an alternative type, created with the AlternativeType node type and carrying an
 * index next to its identifier. CompareTo only tests equality. It returns 0 for an instance of the
 * same class with a matching node type and identifier and -1 otherwise, so two nodes that differ
 * only by index count as equal.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
	public class AlternativeTypeTreeNodeModel : TreeNodeModelBase
	{
		private int index;

		public AlternativeTypeTreeNodeModel(int identifier, int index)
			: base((int)AlternativesNodeType.AlternativeType, identifier)
		{
			this.index = index;
		}

		public AlternativesNodeType AlternativesNodeType
		{
			get
			{
				return (AlternativesNodeType)Type;
			}
		}

		public int Index
		{
			get { return index; }
		}

		#region IComparable Members

		public override int CompareTo(object aobject)
		{
			// make sure the types are the same
			if (aobject == null || GetType() != aobject.GetType()) 
				return -1;

			AlternativeTypeTreeNodeModel node = (AlternativeTypeTreeNodeModel) aobject;
			if (node.AlternativesNodeType == this.AlternativesNodeType &&
				(int)node.Identifier == (int)this.Identifier) 
				return 0;

			return -1;
		}

		#endregion
	}
}
