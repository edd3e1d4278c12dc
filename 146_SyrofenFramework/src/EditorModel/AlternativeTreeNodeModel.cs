/*
 * Tree node for an alternative, created with the Alternative node type and carrying an alternative
 * type id next to its identifier. CompareTo only tests equality. It returns 0 for another instance
 * of exactly this class with the same node type and identifier, and -1 in every other case,
 * including null. The type id is not compared.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
	public class AlternativeTreeNodeModel : TreeNodeModelBase
	{
		private int alternativetypeid=-1;
		public AlternativeTreeNodeModel (int identifier,int alternativetypeid)
			: base((int)AlternativesNodeType.Alternative, identifier)
		{
			this.alternativetypeid = alternativetypeid;
		}

		public AlternativesNodeType AlternativesNodeType
		{
			get
			{
				return (AlternativesNodeType)Type;
			}
		}

		public int AlternativeTypeId
		{
			get
			{
				return alternativetypeid;
			}
		}

		#region IComparable Members

		public override int CompareTo(object aobject)
		{
			// make sure the types are the same
			if (aobject == null || GetType() != aobject.GetType()) 
				return -1;

			AlternativeTreeNodeModel node = (AlternativeTreeNodeModel) aobject;
			if (node.AlternativesNodeType == this.AlternativesNodeType &&
				(int)node.Identifier == (int)this.Identifier) 
				return 0;

			return -1;
		}

		#endregion
	}
}
