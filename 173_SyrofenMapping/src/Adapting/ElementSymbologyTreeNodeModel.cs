/*
 * Abstract base for the symbology tree nodes. It wraps an ElementSymbology held as the
 * TreeNodeModelBase Identifier, keeps the parent node, and holds the manager collection that
 * subclasses read through the protected manager properties when they list children. The
 * constructor writes the passed label onto the element, and Label, Checked and Expanded read or
 * write the element's own fields, so the node never keeps its own copy of them. The defaults
 * describe a leaf: no children, no new items, no drops, no label editing, removable, and icon 0.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
	public abstract class ElementSymbologyTreeNodeModel
		: TreeNodeModelBase
	{
		#region Fields

		private ElementSymbologyManagerCollection m_ElementSymbologyManagerCollection;

		private ElementSymbologyTreeNodeModel m_treenodeParent;

		/// <summary>
		/// Defaults to false, so all children, inactive ones included, are listed and their indices
		/// renumbered. The child nodes built in GetChildren do not inherit this flag from their
		/// parent.
		/// </summary>
		private bool m_onlyConsiderActiveTreeNodes;

		#endregion

		#region Private Methods

		#endregion

		#region Constructors

		public ElementSymbologyTreeNodeModel(int atype, ElementSymbology aelement, ElementSymbologyTreeNodeModel aparentNodelModel, string alabel, ElementSymbologyManagerCollection amanagerCollection)
			: base(atype, aelement)
		{
			m_treenodeParent = aparentNodelModel;

			// Overwrites the element's Label with the argument; GetChildren passes child.Label, so
			// in that path the label is unchanged.
			aelement.Label = alabel;

			m_ElementSymbologyManagerCollection = amanagerCollection;
		}

		#endregion

		#region Protected Methods

		#endregion

		#region ITreeNodeModel Interface

		#region Public Methods

		public virtual ITreeNodeModel[] GetChildren()
		{
			return null;
		}

		#endregion

		#endregion

		#region IComparable Implementation

		public override int CompareTo(Object aobject)
		{
			return base.CompareTo (aobject);
		}

		#endregion

		#region Public Methods

		public virtual bool AllowDrop(ElementSymbologyTreeNodeModel aTreeNodeModel)
		{
			return false;
		}

		#endregion

		#region Properties

		public virtual bool AllowNew
		{
			get
			{
				return false;
			}
		}
		
		public virtual bool AllowRemove
		{
			get
			{
				return true;
			}
		}
		
		public virtual bool AllowLabelEdit
		{
			get
			{
				return false;
			}
		}

		public virtual bool Checked
		{
			get
			{ 
				// The check state mirrors the element's Visible flag and cannot be set through
				// this node.
				return ElementSymbology.Visible;
			}
		}

		public virtual bool Expanded
		{
			get
			{
				return ElementSymbology.Expanded;
			}

			set
			{ 
				ElementSymbology.Expanded = value;
			}
		}

		public string Label
		{
			get
			{
				return ElementSymbology.Label;
			}
				
			set
			{
				ElementSymbology.Label = value;
			}
		}
		
		public virtual bool HasChildren
		{
			get
			{
				return false;
			}
		}

		public ElementSymbologyTreeNodeModel Parent
		{
			get
			{
				return m_treenodeParent;
			}

			set
			{
				m_treenodeParent = value;
			}
		}

		/// <summary>
		/// Unless a subclass overrides it, the expanded icon is the same as the normal icon.
		/// </summary>
		public virtual int ExpandedImageIndex
		{
			get
			{
				return this.ImageIndex;
			}
		}

		public virtual int ImageIndex
		{
			get
			{
				return 0;
			}
		}

		public ElementSymbology ElementSymbology
		{
			get
			{
                // Casts the base Identifier back to ElementSymbology; this throws if Identifier
                // holds a different type.
                return (ElementSymbology)this.Identifier;
			}
		}

		public bool OnlyConsiderActiveTreeNodes
		{
			get
			{
				return m_onlyConsiderActiveTreeNodes;
			}

			set
			{
				m_onlyConsiderActiveTreeNodes = value;
			}
		}
		
		protected ElementSymbologyManagerCollection ElementSymbologyManagerCollection
		{
			get
			{
				return m_ElementSymbologyManagerCollection;
			}
		}

		/// <summary>
		/// Every manager accessor reads through the collection passed to the constructor, so a null
		/// collection makes them throw NullReferenceException.
		/// </summary>
		protected ElementSymbologyGroupManager ElementSymbologyGroupManager
		{ 
			get
			{
				return m_ElementSymbologyManagerCollection.ElementSymbologyGroupManager;
			}
		}

		protected ElementSymbologyNodeElementTypeManager ElementSymbologyNodeElementTypeManager
		{ 
			get
			{
				return m_ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager;
			}
		}

		protected ElementSymbologyLinkElementTypeManager ElementSymbologyLinkElementTypeManager
		{ 
			get
			{
				return m_ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager;
			}
		}

		protected ElementSymbologyPolygonElementTypeManager ElementSymbologyPolygonElementTypeManager
		{ 
			get
			{
				return m_ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager;
			}
		}

		protected ElementSymbologyAnnotationDefinitionManager ElementSymbologyAnnotationDefinitionManager
		{ 
			get
			{
				return m_ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager;
			}
		}

		protected ElementSymbologyColorCodingDefinitionManager ElementSymbologyColorCodingDefinitionManager
		{ 
			get
			{
				return m_ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager;
			}
		}

		#endregion
	}
}
