/*
 * Provides the shared base for tree nodes that show patterns kept by a support element manager,
 * with each node keyed by a pattern category and an element ID handed to the base class. Labels
 * are read and written through a "Label" modeling field that is fetched once and cached, and
 * written labels are cut to the field's text length. Child lists come from scanning the values of
 * the "PatternCategory" field and asking the subclass to build a node for each matching element
 * through NewChildPatternTreeNode. Subclasses answer the permission, checked, root and element ID
 * questions, and a root node reports itself as not synchronizable.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{

    public abstract class PatternTreeNodeModelBase : TreeNodeModelBase, ISynchronizableTreeNodeModel
    {
		#region Private Members

		/// <summary>
		/// Source of both field lookups and of the element IDs used to build children.
		/// </summary>
		private ISupportElementManager m_managerPattern;
		private IField m_fieldPatternCategoryField;
		private IField m_fieldLabel;

		#endregion



        #region Constructors
		/// <summary>
		/// Initializes a pattern node.
		/// </summary>
		/// <param name="patternCategory">Category of the node.</param>
		/// <param name="amanagerPattern">Manager of all patterns.</param>
		/// <param name="id">Element ID of pattern.</param>
        public PatternTreeNodeModelBase(Syrofen.Domain.LibraryObjects.PatternCategoryEnum patternCategory, ISupportElementManager amanagerPattern, int id)
            : base ((int)patternCategory, id)
		{

			m_managerPattern = amanagerPattern;
		}


		#endregion



		#region Fields

		/// <summary>
		/// Gets the pattern category field.
		/// </summary>
		/// <value>The pattern category field.</value>
		private IField PatternCategoryField
		{
			get
			{
				// The field is looked up on first use and then reused for the life of the node.
				if (m_fieldPatternCategoryField == null)
				{
					m_fieldPatternCategoryField = PatternManager.SupportElementField("PatternCategory");
				}
				return m_fieldPatternCategoryField;
			}
		}


		/// <summary>
		/// Gets the label field.
		/// </summary>
		/// <value>The label field.</value>
		protected IField LabelField
		{
			get
			{
				if (m_fieldLabel == null)
				{
					m_fieldLabel = PatternManager.ModelingElementField("Label");
				}
				return m_fieldLabel;
			}
		}


		#endregion



		#region ITreeNodeModel Interface

        public abstract bool AllowDrop(ITreeNodeModel anodeSource);

		public abstract bool AllowEdit();

		public abstract bool AllowLabelEdit();

		public bool AllowNew()
		{
			return true;
		}

		public abstract bool AllowRemove();

		public abstract bool GetChecked();

		public abstract ITreeNodeModel[] GetChildTreeNodeModels();

		public bool GetInitiallyExpanded()
		{
			return true;
		}

		public abstract bool GetHasChildren();

		public virtual string GetLabel()
		{
			// The node's Identifier is the element key whose label value is read.
			return (string)LabelField.GetValue((int)Identifier);
		}

        /// <summary>
        /// Sets the label.
        /// </summary>
        /// <param name="label">Label.</param>
        public void SetLabel(string label)
        {
			if(LabelField is IDomainField)
			{
				// The maximum length comes from the field's declared type; a field that is not an
				// IDomainField skips the cut entirely.
				int length = ((IDomainField)LabelField).FieldType.TextLength();
				if(label.Length > length)
				{
					// With a text length of 10 and a 15-character label, only the first 10
					// characters are stored.
					label = label.Substring(0, length);
				}
			}

			((IEditField)LabelField).SetValue((int)Identifier, label);
        }

		public void SetExpanded(bool expanded)
		{
		}

		public virtual int ImageIndex
		{
			get
			{
				return -1;
			}
		}

		public abstract ITreeNodeModel NewChildPatternTreeNode(int id);

		public bool IsSynchronizable
		{
			get
			{
				// Every node except the root can be synchronized.
				return !IsRootNode;
			}
		}

		public abstract bool IsRootNode
		{
			get;
		}

		public abstract int ElementID
		{
			get;
		}

        #endregion


		#region Other Protected

		protected ISupportElementManager PatternManager
		{
			get
			{
				return m_managerPattern;
			}
		}


		protected bool HasChildren(Syrofen.Domain.LibraryObjects.PatternCategoryEnum acategory)
		{
			IHmIDToObjectDictionary categoryDict = (IHmIDToObjectDictionary)PatternCategoryField.GetValues();
			IHmIDToObjectDictionaryEnumerator dictEnum = categoryDict.GetEnumerator();

			bool hasChildren = false;
			// The scan stops at the first element whose category matches, so one match is enough
			// to return true.
			while (dictEnum.MoveNext())
			{
				if ((Syrofen.Domain.LibraryObjects.PatternCategoryEnum)dictEnum.Value == acategory)
				{
					hasChildren = true;
					break;
				}
			}
			return hasChildren;
		}


		protected ITreeNodeModel[] GetChildren(Syrofen.Domain.LibraryObjects.PatternCategoryEnum acategory)
		{
			// Returning early skips the ID walk when no element has this category.
			if (!HasChildren(acategory))
			{
				return new ITreeNodeModel[0];
			}

			// The manager's element count is the most children there can be, so it serves as the
			// starting capacity.
			ArrayList childTreeNodeModels = new ArrayList(PatternManager.Count);

			HmIDCollection patternIDs = PatternManager.ElementIDs();
			IHmIDToObjectDictionary categoryDict = (IHmIDToObjectDictionary)PatternCategoryField.GetValues();

			for (int i = 0; i < patternIDs.Count; i ++)
			{
				// Each element's category is found by its ID, and children keep the order that
				// ElementIDs returns.
				Syrofen.Domain.LibraryObjects.PatternCategoryEnum thisCategory = (Syrofen.Domain.LibraryObjects.PatternCategoryEnum)categoryDict[patternIDs[i]];
				if (thisCategory == acategory)
				{
					ITreeNodeModel node = NewChildPatternTreeNode( patternIDs[i] );
					childTreeNodeModels.Add(node);
				}
			}
			return (ITreeNodeModel[])childTreeNodeModels.ToArray(typeof(ITreeNodeModel));
		}


		#endregion
    }

}
