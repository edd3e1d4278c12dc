/*
 * Tree node for a symbology group, which can hold nested groups, annotation definitions and color
 * coding definitions. GetChildren and HasChildren follow the same steps as the element type node.
 * They pick children from the three managers whose ParentElementType equals this node's Type and
 * whose ParentElementID equals its element's ID, skip inactive ones when
 * OnlyConsiderActiveTreeNodes is set, and sort the result by Index. Group nodes are created with
 * type code 1, so a nested group's children are those whose ParentElementType is 1. The icon
 * follows the element's Expanded flag, and the label can be edited.
 */
using System;
using System.Collections;

using Syrofen.Framework.Adapting;

using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
	public class ElementSymbologyGroupTreeNodeModel
		: ElementSymbologyTreeNodeModel
	{
		#region Fields

		#endregion

		#region Private Methods

		#endregion
		
		#region Constructors

		public ElementSymbologyGroupTreeNodeModel(int atype, ElementSymbology aelement, ElementSymbologyTreeNodeModel aparentNodelModel, string alabel, ElementSymbologyManagerCollection amanagerCollection)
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

				if (this.OnlyConsiderActiveTreeNodes == true && child.Active == false)
				{
					continue;
				}

				// For example, a group node with type 1 and element ID 4 collects only entries
				// whose ParentElementType is 1 and whose ParentElementID is 4.
				if (thistype == child.ParentElementType && thisid == child.ParentElementID)
				{
					// A nested group gets type 1 again, so the same lookup repeats at any depth of
					// groups.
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

			// Each pass moves the smallest remaining Index into the ordered list, and on a tie the
			// model found first is kept.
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

				// Outside the active-only view the children's Index values are renumbered 0 to n-1
				// in sorted order, which changes the stored elements and not only the node models.
				if (this.OnlyConsiderActiveTreeNodes == false)
				{
					int index = orderedtreeNodeModelArrayList.Count - 1;
                    ((ElementSymbologyChild)((ElementSymbologyTreeNodeModel)orderedtreeNodeModelArrayList[index]).ElementSymbology).Index = index; // resets index!!
				}
			}

			return (ITreeNodeModel[]) orderedtreeNodeModelArrayList.ToArray(typeof(ITreeNodeModel));
		}
		
		#endregion

		#endregion

		#region Properties

		public override int ImageIndex
		{
			get
			{
				// Icon 4 when expanded and 3 when collapsed; this reads the same flag that the
				// base Expanded setter writes.
				if (this.ElementSymbology.Expanded)
				{
					return 4;
				}
				else
				{
					return 3;
				}
			}
		}

		public override bool AllowLabelEdit
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Runs the same search as GetChildren without building nodes and returns at the first
		/// matching child.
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
	}
}
