/*
 * Common base for the engineering-library editor models shown in a property grid. The constructor
 * stores one library element id, positions on it, records whether editing is allowed and
 * subscribes a commit handler to every field definition that exists at that point. Subclasses
 * build their own field definitions, using the read-only reference and source definitions made
 * here, and decide which of them to show through FilteredFieldDefinitions. Each value set and each
 * save after a dialog commits the model, then commits the library when it is editable, and then
 * raises an ItemsReset change so the form refreshes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary;
using Syrofen.Drawing.Control.Application;


namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
    public abstract class StormSewerEngineeringLibraryEditorModelBase : GraphicalSupportElementEditorModelBase, IPropertyGridEditorModel
    {
        #region Members

        /// <summary>
        /// Set once in the constructor and returned unchanged by AllowEdit.
        /// </summary>
        bool m_boolAllowEdit;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Same as the full constructor with editing allowed (true).
        /// </summary>
        public StormSewerEngineeringLibraryEditorModelBase(
            string astringName, int aintElementTypeId,
            IModelingElementManager amanager, NumericPresentationManager npm,
            SupportElementEventChannel channel, UndoManager undomanager,
            IApplicationModel aapplicationmodel, int aintLibraryElementId)
            : this(astringName, aintElementTypeId, amanager, npm, channel, undomanager, 
                   aapplicationmodel, aintLibraryElementId, true)
        {
        }

        public StormSewerEngineeringLibraryEditorModelBase(
            string astringName, int aintElementTypeId,
            IModelingElementManager amanager, NumericPresentationManager npm,
            SupportElementEventChannel channel, UndoManager undomanager,
            IApplicationModel aapplicationmodel, int aintLibraryElementId, bool aboolAllowEdit)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
        {
            // The library element id is added before InitializePosition so positioning sees it.
            ElementIds.Add(aintLibraryElementId);
            InitializePosition();
            m_boolAllowEdit = aboolAllowEdit;
            // Subscribes only to definitions present at this point; any definition added to
            // FieldDefinitions later gets no commit handler.
            InitializePropertyGridEvents();
        }

        #endregion Constructors

        #region Methods

        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

        /// <summary>
        /// Looks the field up on the engineering library rather than on the modeling element
        /// manager.
        /// </summary>
        protected IField EngineeringLibraryFieldNamed(string name)
        {
            return EngineeringLibrary.EngineeringLibraryField(name);
        }

        protected IEditField EngineeringLibraryEditFieldNamed(string name)
        {
            // The "as" cast gives null when the named field is not an IEditField.
            return EngineeringLibraryFieldNamed(name) as IEditField;
        }

        /// <summary>
        /// The guid field resolves its engineering reference through the delegate, so it reads the
        /// reference at the current ElementId when it is used. The definition defaults to 0 and is
        /// read-only.
        /// </summary>
        protected IFieldDefinition NewGuidFieldDefinition()
        {
            EngineeringReferenceGuidField guidField = new EngineeringReferenceGuidField(new EngineeringReferenceDelegate(GetEngineeringReference));
            IFieldDefinition retVal = new DomainFieldDefinition(this, guidField, guidField.Name, 0);
            ((FieldDefinitionBase)retVal).ReadOnly = true;
            return retVal;
        }

        /// <summary>
        /// Built like NewGuidFieldDefinition, but defaults to an empty string; it is also
        /// read-only.
        /// </summary>
        protected IFieldDefinition NewSourceFieldDefinition()
        {
            EngineeringLibrarySourceField sourceField = new EngineeringLibrarySourceField(new EngineeringReferenceDelegate(GetEngineeringReference));
            IFieldDefinition retVal = new DomainFieldDefinition(this, sourceField, sourceField.Name, string.Empty);
            ((FieldDefinitionBase)retVal).ReadOnly = true;
            return retVal;
        }

        /// <summary>
        /// Runs the same steps as CommitFieldDefData; subclasses call it after a modal editor
        /// closes.
        /// </summary>
        protected void SaveEngineeringLibraryData()
        {
            Commit();
            // The library itself is committed only when it reports itself editable; the model's
            // own Commit always runs.
            if (EngineeringLibrary.IsEditable)
            {
                EngineeringLibrary.Commit();
            }
            // Tell the form about the relative position of the element.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Handler for each field definition's ValueSet event; sender and e are not used.
        /// </summary>
        protected void CommitFieldDefData(object sender, EventArgs e)
        {
            Commit();
            if (EngineeringLibrary.IsEditable)
            {
                EngineeringLibrary.Commit();
            }
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        protected void InitializePropertyGridEvents()
        {
            // Every definition present at this point gets the same handler, so any value set in
            // the grid commits at once.
            foreach (DomainFieldDefinition fieldDef in FieldDefinitions)
            {
                fieldDef.ValueSet += new EventHandler(CommitFieldDefData);
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Each subclass returns the ordered subset of its field definitions that the grid should
        /// show.
        /// </summary>
        public abstract IList FilteredFieldDefinitions();

        public override bool AllowEdit
        {
            get { return m_boolAllowEdit; }
        }

        /// <summary>
        /// Manager viewed as an engineering library; null when Manager does not implement
        /// IEngineeringLibrary.
        /// </summary>
        protected IEngineeringLibrary EngineeringLibrary
        {
            get { return Manager as IEngineeringLibrary; }
        }

        #endregion Properties

        /// <summary>
        /// Resolves the library element at the current ElementId; gives null when that element is
        /// not an IEngineeringReference.
        /// </summary>
        private IEngineeringReference GetEngineeringReference()
        {
            return this.EngineeringLibrary.Element(ElementId) as IEngineeringReference;
        }
    }
}
