/*
 * Two read-only positional field definitions for the profile element table: one gives the
 * element's label at a row, the other its ID. Neither stores IDs. Each lazily looks up the
 * "SelectionSetElementIDs" definition on its owning editor model and reads the ID at the requested
 * row from it, so that definition must be registered before any value is read. The label
 * definition then turns the ID into text through the "Label" field that the domain-element field
 * delegate returns.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
	#region HmtLabelFieldDefinition
    public class ProfileLabelFieldDefinition : IPositioningFieldDefinition
	{
        /// <summary>
        /// Owning model, used only to find the SelectionSetElementIDs definition by name.
        /// </summary>
        private IElementEditorModel m_elementEditorModel;
        private string m_name = string.Empty;
        private FieldDelegate m_domainElementFieldDelegate;
        /// <summary>
        /// Cached on first use and never refreshed, so reads rely on the model keeping the same
        /// definition object; ResetEditorModel resets that object in place.
        /// </summary>
        private IFieldDefinition m_selectionSetElementIDFieldDefinition;
		public ProfileLabelFieldDefinition(IElementEditorModel aelementEditorModel, FieldDelegate adomainElementFieldDelegate, string aname)
        {
            m_elementEditorModel = aelementEditorModel;
            m_domainElementFieldDelegate = adomainElementFieldDelegate;
            m_name = aname;
        }
        #region IReadOnlyFieldDefinition Members

        public string ValidateAt(int aiPosition, object aobject)
        {
            return null;
        }

        /// <summary>
        /// Writes are rejected with NotSupportedException, unlike ProfileIDFieldDefinition, which
        /// ignores them.
        /// </summary>
        public void SetValueAt(int aiPosition, object aobject)
        {
            throw new NotSupportedException("Field definition is ReadOnly.");
        }

        public bool GetReadOnlyAt(int aiPosition)
        {
            return true;
        }

        public object GetValueAt(int aiPosition)
        {
            // The stored ID is unboxed to int, so the ID definition must return an int at this
            // row. Example: with IDs 40, 41, 57, position 2 gives 57, and the result is the Label
            // field's value for element 57.
            int elementId = (int)((IPositioningFieldDefinition)SelectionSetElementIDFieldDefinition).GetValueAt(aiPosition);
            // The delegate is asked for the field named "Label" on every call; when it returns
            // null the cell shows an empty string.
            IField label = DomainElementFieldDelegate.Invoke("Label");
            if (label != null)
            {
                return label.GetValue(elementId);
            }
            return string.Empty;
        }
        public IChoiceFieldDefinition AsChoiceFieldDefinition()
        {
            return null;
        }

        #endregion IReadOnlyFieldDefinition Members

        #region IFieldDefinition Members

        public string Notes
        {
            get { return string.Empty; }
        }

        public CommandItemCollection ExtraEditCommands
        {
            // A new empty collection on each call, so no extra edit commands are offered.
            get { return new CommandItemCollection(); }
        }

        #endregion IFieldDefinition Members
       
     

        #region IPowerMapFieldDefinition Members

        public object DefaultValue
        {
            get { return string.Empty; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public string Category
        {
            get { return string.Empty; }
        }
        #endregion IPowerMapFieldDefinition Members
        #region ILabeled Members

        public string Label
        {
            // Localized text under "hmiIDFieldDefinition_Label"; the Name given to the constructor
            // is separate from it.
            get { return TextManager.Current["hmiIDFieldDefinition_Label"]; }
        }

        #endregion ILabeled Members

        #region INamable Members

        public string Name
        {
            get { return m_name; }
        }

        #endregion INamable Members

        #region Properties
        private IElementEditorModel ElementEditorModel
        {
            get { return m_elementEditorModel; }
        }

        private FieldDelegate DomainElementFieldDelegate
        {
            get { return m_domainElementFieldDelegate; }
        }

        private IFieldDefinition SelectionSetElementIDFieldDefinition
        {
            get 
            {
                // Resolved on first use rather than in the constructor, because
                // ProfileCollectionElementEditorModel creates this definition before it adds
                // SelectionSetElementIDs.
                if (m_selectionSetElementIDFieldDefinition == null)
                {
                    m_selectionSetElementIDFieldDefinition = ElementEditorModel.FieldDefinitionNamed("SelectionSetElementIDs");
                }
                return m_selectionSetElementIDFieldDefinition;
            }
        }
        #endregion Properties
    }
	#endregion HmtLabelFieldDefinition

	#region HmtIDFieldDefinition
    /// <summary>  
    /// ReadOnly field definition.
    /// </summary>
    public class ProfileIDFieldDefinition : IPositioningFieldDefinition, IFieldDefinitionEx
	{	
		#region Constructor
		/// <summary>
		/// Keeps only the owning model; the ID source is resolved later by name.
		/// </summary>
		public ProfileIDFieldDefinition(IElementEditorModel aeditormodel)
        {
            m_editormodel = aeditormodel;
        }
		#endregion

        #region IReadOnlyFieldDefinition Members

        public bool GetReadOnlyAt(int aiPosition)
        {
            return true;
        }

        public object GetValueAt(int aiPosition)
        {
            // Positions outside 0 to Count-1 of the owning model give null without reaching the ID
            // definition. Example: with Count 3, positions -1 and 3 return null and position 2
            // returns the third ID.
            if (aiPosition > -1 && aiPosition < EditorModel.Count)
            {
                return ((IPositioningFieldDefinition)SelectionSetElementIDFieldDefinition).GetValueAt(aiPosition);
            }
            return null;
        }

        /// <summary>
        /// Writes are ignored without error.
        /// </summary>
        public void SetValueAt(int aiPosition, object aobject)
        {
        }

        #endregion IReadOnlyFieldDefinition Members

        #region IFieldDefinition Members
        public string ValidateAt(int aiPosition, object aobject)
        {
            return null;
        }

        #endregion IFieldDefinition Members

        #region IFieldDefinitionEx Members

        public IChoiceFieldDefinition AsChoiceFieldDefinition()
        {
            return null;
        }

        #endregion IFieldDefinitionEx Members
       
        #region IBaseFieldDefinition Members

        public string Category
        {
            get { return string.Empty; }
        }

        public object DefaultValue
        {
            get { return string.Empty; }
        }

        public CommandItemCollection ExtraEditCommands
        {
            get { return new CommandItemCollection(); }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Integer; }
        }

        public string Notes
        {
            get { return string.Empty; }
        }

        #endregion IBaseFieldDefinition Members
        #region ILabeled Members

        public string Label
        {
            get { return TextManager.Current["domainIDFieldLabel"]; }
        }

        #endregion ILabeled Members

        #region INamable Members

        public string Name
        {
            // A fixed name; ProfileCollectionElementEditorModel finds this definition by
            // "ElementID" when it builds the ID column.
            get { return "ElementID"; }
        }

        #endregion INamable Members

        #region Properties
        protected IElementEditorModel EditorModel
        {
            get { return m_editormodel; }
        }
        private IFieldDefinition SelectionSetElementIDFieldDefinition
        {
            get
            {
                if (m_selectionSetElementIDFieldDefinition == null)
                {
                    // The same cached, lazy lookup as in ProfileLabelFieldDefinition; this
                    // definition is also added before SelectionSetElementIDs.
                    m_selectionSetElementIDFieldDefinition = this.EditorModel.FieldDefinitionNamed("SelectionSetElementIDs");
                }
                return m_selectionSetElementIDFieldDefinition;
            }
        } 
        #endregion Properties

        #region Private Fields
        private IElementEditorModel m_editormodel;
        private IFieldDefinition m_selectionSetElementIDFieldDefinition;
	#endregion
	}
	#endregion HmtIDFieldDefinition    
}
