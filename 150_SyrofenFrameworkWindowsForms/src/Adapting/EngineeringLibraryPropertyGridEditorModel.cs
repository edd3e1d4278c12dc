/*
 * A read-only property grid model for one element id that shows a single field: an engineering
 * library source field. The field's value comes from a delegate that casts the model's Manager to
 * IEngineeringLibrary. The constructor records the id and then calls InitializePosition. The field
 * list is built by the overridden initializer, and FilteredFieldDefinitions returns it unchanged.
 * New, edit and remove are all refused.
 */
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class EngineeringLibraryPropertyGridEditorModel : DomainElementEditorModelBase,IPropertyGridEditorModel
    {
        public EngineeringLibraryPropertyGridEditorModel(int id, int elementTypeID, IModelingElementManager manager, 
            NumericPresentationManager npm,DomainElementEventChannel channel, UndoManager undomanager,IDomainProject project)
            : base("EngineeringLibraryPropertyGridEditorModel", elementTypeID, manager, npm, channel, undomanager,project) {
            ElementIds.Add(id);
            InitializePosition();
        }
        public System.Collections.IList FilteredFieldDefinitions() {
            return this.FieldDefinitions;
        }
        #region ICommitModel Members
        public override bool AllowNew {
            get { return false; }
        }
         public override bool AllowEdit {
            get { return false; }
        }
        public override bool AllowRemove {
            get { return false; }
        }
        #endregion
        /// <summary>
        /// Starts with an empty id collection, which the constructor then fills with its single id.
        /// </summary>
        protected override void InitializeElementIds() {
            ElementIds = new Syrofen.Support.Support.HmIDCollection();
        }
        protected override void InitializeFieldDefinitions() {
            IField field = new EngineeringLibrarySourceField(new EngineeringLibraryDelegate(this.GetReference));
            // The definition just added is the last in the list, so it is reached by Count - 1 and
            // marked read-only.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ""));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        }
        /// <summary>
        /// The cast throws InvalidCastException if Manager does not implement IEngineeringLibrary.
        /// It runs whenever the field asks for its source through the delegate.
        /// </summary>
        private IEngineeringLibrary GetReference() {
            return (IEngineeringLibrary)Manager;
        }
    }
}
