/*
 * Defines a basic tree node, identified by an integer type and an identifier object. CompareTo
 * returns 0 only when both nodes have the same runtime class, equal Type and equal Identifier, and
 * returns -1 otherwise, so it works as an equality test, not an ordering. TreeNodeModel adds no
 * members of its own.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
	public class TreeNodeModelBase : ITreeNodeModel, IComparable
	{
		private object m_identifier;
        private int m_type;
 
		public TreeNodeModelBase(int atype, object aidentifier)
		{
			m_type = atype;
			m_identifier = aidentifier;
		}

		public object Identifier
		{
			get
			{
				return m_identifier;
			}
			set
			{
				m_identifier = value;
			}
		}

		public int Type
		{
			get
			{
				return m_type;
			}
			set
			{
				m_type = value;
			}
		}

		public virtual int CompareTo(object aobject)
		{
			if (aobject == null || GetType() != aobject.GetType())
			{
				return -1;
			}

			ITreeNodeModel itreenodemodelCompare = (ITreeNodeModel) aobject;

			if (Type != itreenodemodelCompare.Type)
			{
				return -1;
			}

			// This node's Identifier must be non-null, or this comparison throws
			// NullReferenceException.
			if (!Identifier.Equals(itreenodemodelCompare.Identifier))
			{
                return -1;
			}

            return 0;
		}
	}

    public class TreeNodeModel : TreeNodeModelBase
    {
        public TreeNodeModel(int atype, Object aidentifier) : base( atype, aidentifier)
        {}
    }
}
