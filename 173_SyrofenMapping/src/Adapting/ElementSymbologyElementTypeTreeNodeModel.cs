/*
 * Abstract tree node for an element-type symbology entry. Its children are the groups, annotation
 * definitions and color coding definitions whose ParentElementType equals this node's Type and
 * whose ParentElementID equals its element's ID. GetChildren builds one node model for each match
 * from the three managers of the shared collection, then orders the models by each child's Index.
 * HasChildren applies the same matching but stops at the first hit without building nodes. Both
 * skip inactive children when OnlyConsiderActiveTreeNodes is set, so the two stay consistent. The
 * node, link and polygon subclasses add only a fixed icon index.
 */
using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
	public abstract class ElementSymbologyElementTypeTreeNodeModel
		: ElementSymbologyTreeNodeModel, IDomainElementTypeIdentifiable
	{
		#region Private Methods

		#endregion
		
		#region Constructors

		public ElementSymbologyElementTypeTreeNodeModel(int atype, ElementSymbology aelement, ElementSymbologyTreeNodeModel aparentNodelModel, string alabel, ElementSymbologyManagerCollection amanagerCollection)
			: base(atype, aelement, aparentNodelModel, alabel, amanagerCollection)
		{
		}
		
		#endregion
		
		#region Protected Methods

		#endregion
		
		#region ITreeNodeModel Interface

		#region Public Methods

		public override ITreeNodeModel[] GetChildren()
		{
			// Matches collect here in the order groups, annotation definitions, color coding
			// definitions; the ordered list receives them after the sort below.
			ArrayList treeNodeModelArrayList = new ArrayList();
			ArrayList orderedtreeNodeModelArrayList = new ArrayList();

			IList list;
			ElementSymbologyTreeNodeModel treenodeModel = null;
			ElementSymbologyTreeNodeModel current = null;
			ElementSymbologyTreeNodeModel next = null;

			int thistype = this.Type;
			int thisid = this.ElementSymbology.ID;	 
			ElementSymbologyChild child = null;

			// create group treenode models
			list = this.ElementSymbologyGroupManager.Elements();

			for(int i = 0; i < list.Count; i++)
			{
				child = (ElementSymbologyChild) list[i];

				// In the active-only view an inactive child is dropped before the parent test;
				// HasChildren applies the same filter and has to stay in step with it.
				if (this.OnlyConsiderActiveTreeNodes == true && child.Active == false)
				{
					continue;
				}

				// Both parent type and parent ID must match, so an entry whose ID matches but
				// whose type code differs is not picked up.
				if (thistype == child.ParentElementType && thisid == child.ParentElementID)
				{
					// A group node gets type code 1 as its Type, which that group's own
					// GetChildren compares against its children's ParentElementType.
					treenodeModel = new ElementSymbologyGroupTreeNodeModel (1, child, this, child.Label, this.ElementSymbologyManagerCollection);
					treeNodeModelArrayList.Add(treenodeModel);
				}
			}

			// create annotation definitions treenode models
			list = this.ElementSymbologyAnnotationDefinitionManager.Elements();
				
			for(int i = 0; i < list.Count; i++)
			{
				child = (ElementSymbologyChild) list[i];

				if (this.OnlyConsiderActiveTreeNodes == true && child.Active == false)
				{
					continue;
				}
	    
				if (thistype == child.ParentElementType && thisid == child.ParentElementID)
				{
					// just get the reference to the definition logical
					treenodeModel = new ElementSymbologyAnnotationDefinitionTreeNodeModel (5, child, this, child.Label, this.ElementSymbologyManagerCollection);
					treeNodeModelArrayList.Add(treenodeModel);
				}
			}

			// create color coding definitions treenode models
			list = this.ElementSymbologyColorCodingDefinitionManager.Elements();
			
			for(int i = 0; i < list.Count; i++)
			{
				child = (ElementSymbologyChild) list[i];

				if (this.OnlyConsiderActiveTreeNodes == true && child.Active == false)
				{
					continue;
				}
	    
				if (thistype == child.ParentElementType && thisid == child.ParentElementID)
				{
					// just get the reference to the definition logical
					treenodeModel = new ElementSymbologyColorCodingDefinitionTreeNodeModel (6, child, this, child.Label, this.ElementSymbologyManagerCollection);
					treeNodeModelArrayList.Add(treenodeModel);
				}
			}

			// sort treenodemodels and rebuild
			current = null;
			next = null;

			// Selection sort: each pass moves the remaining model with the smallest Index to the
			// ordered list. Because the comparison is strict, the model found earlier wins a tie,
			// which keeps groups ahead of annotation definitions and those ahead of color coding
			// definitions. The work grows with the square of the child count.
			while (treeNodeModelArrayList.Count > 0)
			{
				next = (ElementSymbologyTreeNodeModel) treeNodeModelArrayList[0];

				for(int j = 1; j < treeNodeModelArrayList.Count; j++)
				{
					current = (ElementSymbologyTreeNodeModel) treeNodeModelArrayList[j];

					if (((ElementSymbologyChild)current.ElementSymbology).Index < ((ElementSymbologyChild)next.ElementSymbology).Index)
					{
						next = current;
					}
				}
				
				orderedtreeNodeModelArrayList.Add(next);

				treeNodeModelArrayList.Remove(next);

				// When all children are listed, each stored Index is overwritten with the child's
				// sorted position, so indices 5, 2, 9 become 0, 1, 2. In the active-only view this
				// step is skipped, because renumbering a filtered list would assign positions that
				// leave out the skipped inactive siblings.
				if (this.OnlyConsiderActiveTreeNodes == false)
				{
					int index = orderedtreeNodeModelArrayList.Count - 1;
                    ((ElementSymbologyChild)((ElementSymbologyTreeNodeModel)orderedtreeNodeModelArrayList[index]).ElementSymbology).Index = index; // resets index!!
				}
			}

			// With no matches this returns an empty ITreeNodeModel array, not null.
			return (ITreeNodeModel[]) orderedtreeNodeModelArrayList.ToArray(typeof(ITreeNodeModel));
		}
		
		#endregion

		#endregion
		
		#region Properties

		/// <summary>
		/// Element type nodes cannot be removed, which overrides the base default of true.
		/// </summary>
		public override bool AllowRemove
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns true exactly when GetChildren would return a non-empty array, because it scans
		/// the same managers with the same filter and parent test.
		/// </summary>
		public override bool HasChildren
		{
			get
			{
				IList list;

				int thistype = this.Type;
				int thisid = this.ElementSymbology.ID;	 
				ElementSymbologyChild child = null;
				
				// check group elements
				list = this.ElementSymbologyGroupManager.Elements();
				
				for(int i = 0; i < list.Count; i++)
				{
					child = (ElementSymbologyChild) list[i];
					
					if (this.OnlyConsiderActiveTreeNodes == true && child.Active == false)
					{
						continue;
					}
					
					if (thistype == child.ParentElementType && thisid == child.ParentElementID)
					{
						return true;
					}
				}
				
				// check annotation definitions
				list = this.ElementSymbologyAnnotationDefinitionManager.Elements();
				
				for(int i = 0; i < list.Count; i++)
				{
					child = (ElementSymbologyChild) list[i];
					
					if (this.OnlyConsiderActiveTreeNodes == true && child.Active == false)
					{
						continue;
					}
					
					if (thistype == child.ParentElementType && thisid == child.ParentElementID)
					{
						return true;
					}
				}
				
				// check color coding definitions
				list = this.ElementSymbologyColorCodingDefinitionManager.Elements();
				
				for(int i = 0; i < list.Count; i++)
				{
					child = (ElementSymbologyChild) list[i];
					
					if (this.OnlyConsiderActiveTreeNodes == true && child.Active == false)
					{
						continue;
					}
					
					if (thistype == child.ParentElementType && thisid == child.ParentElementID)
					{
						return true;
					}
				}

				return false;
			}
		}

		#endregion

		#region IDomainElementType Interface

		/// <summary>
		/// Reports the element's ElementTypeID, which is a different value from the
		/// ElementSymbology.ID used to match children.
		/// </summary>
		public int DomainElementTypeId
		{
			get
			{
				return this.ElementSymbology.ElementTypeID;
			}
		}

		#endregion
	}
}
