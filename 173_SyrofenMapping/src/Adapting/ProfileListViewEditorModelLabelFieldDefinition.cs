/*
 * Read-only text column definition for the profile list view, named Label and given a localized
 * caption. Writes are ignored and validation always passes, so the column only displays values.
 * Values are fetched by position from the editor model's Elements list, and out-of-range positions
 * yield null.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Adapting
{
    public class ProfileListViewEditorModelLabelFieldDefinition : IPositioningFieldDefinition
    {
        public ProfileListViewEditorModelLabelFieldDefinition(ProfileElementEditorModel editormodel)
        {
            this.editormodel = editormodel;
        }
        #region Members

        ProfileElementEditorModel editormodel;
        #endregion Members

        #region IPositioningFieldDefinition Implementation
        /// <summary>
        /// Returning null means there is no validation error.
        /// </summary>
        public String ValidateAt(int aiPosition, object aobject)
        {
            return null;
        }

        /// <summary>
        /// Ignored, in line with GetReadOnlyAt reporting the column as read-only.
        /// </summary>
        public void SetValueAt(int aiPosition, object aobject)
        { }

        public bool GetReadOnlyAt(int aiPosition)
        {
            return true;
        }

        public virtual Object GetValueAt(int aiPosition)
        {
            // Positions outside 0 to Count-1 give null instead of throwing.
            if (aiPosition > -1 && aiPosition < EditorModel.Elements.Count)
                return ((ProfileElementEditorModel)EditorModel.Elements[aiPosition]).Label;
            else
                return null;
        }
        #endregion IPositioningFieldDefinition Implementation

        #region IFieldDefinitionEx Implementation
        public IChoiceFieldDefinition AsChoiceFieldDefinition()
        {
            return null;
        }

        public String Notes
        {
            get
            {
                return null;
            }
        }

        public Syrofen.Framework.Support.CommandItemCollection ExtraEditCommands
        {
            get 
            {
                // A new empty collection is returned on every read, so commands added to it are
                // not kept.
                return new Syrofen.Framework.Support.CommandItemCollection();
            }
        }
        #endregion IFieldDefinitionEx Implementation

        #region IFieldDefinition Implementation
        public Object DefaultValue
        {
            get { return null; }
        }

        public Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return Syrofen.Support.Support.FieldDataType.Text; }
        }
        #endregion IFieldDefinition Implementation

        #region ILabeled Implementation
        public String Category
        {
            get { return null; }
        }

        public virtual String Label
        {
            // The caption is looked up in the current text manager using the lowercased name, here
            // "label".
            get { return Syrofen.Support.Support.TextManager.Current[Name.ToLowerInvariant()]; }
        }
        #endregion ILabeled Implementation

        #region INamable Implementation
        /// <summary>
        /// Label derives its text key from this name, so an override changes both.
        /// </summary>
        public virtual String Name
        {
            get { return "Label"; }
        }
        #endregion INamable Implementation

        protected ProfileElementEditorModel EditorModel
        {
            get { return editormodel; }
        }
    }
}
