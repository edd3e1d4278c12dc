/*
 * Edits a list of external-reference objects held outside the domain, exposing FileString and
 * Description as fields. Editing is allowed, but adding and removing are not, and the permission
 * setters ignore what is assigned to them. GetObjectAt reads objects straight from the list
 * manager by row position.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.EditorModel
{
    public class EditExternalReferenceEditorModel : DisconnectedObjectEditorModelBase
    {
        public EditExternalReferenceEditorModel(IObjectListManager manager, NumericPresentationManager npm) : 
            base("EditExternalReferenceEditorModel", manager, npm)
        {

        }

        public override Boolean AllowEdit
        {
            get {return true;}
            // Assignments are discarded, so these permissions cannot be changed at run time.
            set {}
        }

        public override Boolean AllowNew
        {
            get {return false;}
            set {}
        }

        public override Boolean AllowRemove
        {
            get {return false;}
            set {}
        }

        public EditExternalReferenceData GetObjectAt(Int32 position)
        {
            // An out-of-range position, including any position in an empty list, returns null
            // instead of throwing.
            if (position < 0 || position >= ElementManager.Count)
            {
                return null;
            }

            return (EditExternalReferenceData)((IObjectListManager)ElementManager).Elements()[position];
        }

        #region DisconnectedElementEditorModelBase overrides

        protected override void InitializeFieldDefinitions()
        {
            Hashtable supAttributes = SupportedAttributeMap();
            // Clearing first means that calling the initializer again does not add the two fields
            // a second time.
            FieldDefinitions.Clear();

            FieldDefinition newFieldDefinition = FieldDefinition.NewFieldDefinition(
                this, (IField)supAttributes["EditExternalReferenceData.FileString"]);
            FieldDefinitions.Add(newFieldDefinition);

            newFieldDefinition = FieldDefinition.NewFieldDefinition(
                this, (IField)supAttributes["EditExternalReferenceData.Description"]);
            FieldDefinitions.Add(newFieldDefinition);
        }

        #endregion
    }
}
