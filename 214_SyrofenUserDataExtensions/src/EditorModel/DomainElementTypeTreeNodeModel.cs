/*
 * A tree node for one domain element type in the user data extension tree, whose children are
 * UDXFieldTreeNodeModel nodes built on demand. Children come from two sources in a fixed order:
 * every element of UDXElementManager, then those elements of SharedUDXManager whose
 * SharedDomainElementTypeIds list contains UDXElementManager.ElementTypeId. HasChildren counts the
 * same two sources without building any nodes, so the two filters must stay identical. Only adding
 * new items is permitted; drop, edit, label edit and remove all report false. The label is looked
 * up through TextManager from the standard name for the type's id.
 */
namespace Syrofen.UserDataExtensions.EditorModel
{
	using System;
	using System.Collections;	
	using System.Windows.Forms;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Framework;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Support;
	using Syrofen.UserDataExtensions.Application;
    using Syrofen.UserDataExtensions.Domain;


    public class DomainElementTypeTreeNodeModel : UDXTreeNodeModelBase, IDomainElementTypeIdentifiable
	{
		#region Private members

		IDomainElementType m_elementTypeDomain = null;

		// Info for displaying in the UI
		int m_intImageIndex = 0;
		bool m_boolExpanded = false;

		#endregion

		/// <summary>
		/// aelementType.Id is read in the base-constructor arguments, so a null element type throws
		/// NullReferenceException before the body runs; that Id becomes Identifier, which
		/// DomainElementTypeId later casts back to int.
		/// </summary>
		public DomainElementTypeTreeNodeModel(UDXProject aproject, UDXElementManager amanagerUDX, IDomainElementType aelementType, int aintImageIndex) : base(null,aproject, amanagerUDX, TreeNodeType.DomainElementType, aelementType.Id)
		{
			m_elementTypeDomain = aelementType;
			m_intImageIndex = aintImageIndex;
		}

		#region Public overrides

		public override bool AllowDrop(Syrofen.Framework.Adapting.ITreeNodeModel asourceNodemodel, Syrofen.Framework.Adapting.ITreeNodeModel atargetNodeModel)
		{
			return false;
		}

		public override bool AllowEdit()
		{
			return false;
		}

		public override bool AllowLabelEdit()
		{
			return false;
		}

		public override bool AllowNew()
		{
			return true;
		}

		public override bool AllowRemove()
		{
			return false;
		}

		public override ITreeNodeModel[] GetChildren()
		{
			return GetUserDataExtensions();
		}

		

		public override bool HasChildren()
		{
			// Gives the same answer as asking whether GetChildren returns a non-empty array,
			// because GetSharedUDXManagerCount applies the same filter as the second loop of
			// GetUserDataExtensions.
			return UDXElementManager.Count + GetSharedUDXManagerCount() > 0;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the ID of the node as a specific DomainElementTypeID.
		/// </summary>
		public int DomainElementTypeId
		{
			get{ return (int)this.Identifier; }
		}
		
		public override int ImageIndex
		{
			get { return m_intImageIndex; }
		}
		
		public override string Label
		{
			get { return Syrofen.Support.Support.TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainElementTypeId)]; }
			// Assignments are ignored, so the label always stays derived from DomainElementTypeId.
			set{}
		}
						
		public bool Expanded
		{
			get { return m_boolExpanded; }
			set { m_boolExpanded = value; }
		}
			
		

		#endregion

		#region Private Members

		private ITreeNodeModel[] GetUserDataExtensions()
		{
            // The capacity is an upper bound; the shared loop may add fewer nodes than
            // SharedUDXManager.Count.
            ArrayList alist = new ArrayList(UDXElementManager.Count + SharedUDXManager.Count);

			// First add all of the UDX's originating from this manager
			for(int i=0;i<UDXElementManager.Count;i++) 
			{
                ITreeNodeModel nodeInfoMatrix = new UDXFieldTreeNodeModel(Project, UDXElementManager, i, this);
                alist.Add(nodeInfoMatrix);
			}

			// Then add all of the UDX's that are available to this domain type
			for(int i=0;i<SharedUDXManager.Count;i++) 
			{
				UDXElement udx = SharedUDXManager.ElementAt(i);
				// IndexOf above -1 means the type id is in the list; for example, ElementTypeId 5
				// with shared ids [3, 5] gives index 1, so the element is included.
				if(udx.SharedDomainElementTypeIds.IndexOf(UDXElementManager.ElementTypeId) > -1)
				{
                    // Here i counts positions in SharedUDXManager, not in UDXElementManager, and
                    // the extra true argument is what sets these nodes apart from the ones added
                    // in the first loop.
                    ITreeNodeModel nodeInfoMatrix = new UDXFieldTreeNodeModel(Project, UDXElementManager, i, this, true);
                    alist.Add(nodeInfoMatrix);
				}
			}


            return (ITreeNodeModel[])alist.ToArray(typeof(ITreeNodeModel));
		}
		
		/// <summary>
		/// Must keep the same filter as the shared loop in GetUserDataExtensions, or HasChildren
		/// and GetChildren will disagree.
		/// </summary>
		private int GetSharedUDXManagerCount()
		{
            int count = 0;
			for(int i=0;i<SharedUDXManager.Count;i++) 
			{
				UDXElement udx = SharedUDXManager.ElementAt(i);
				if(udx.SharedDomainElementTypeIds.IndexOf(UDXElementManager.ElementTypeId) > -1)
				{
                    count++;
                }
			}

            return count;
		}

		IDomainElementType DomainElementType
		{
			get{ return m_elementTypeDomain; }
		}

		#endregion
	}
}
