using System;

namespace Syrofen.Framework.Adapting
{
    using Syrofen.Domain;
    using EditorModel;
    using Framework.Support;
    using Framework.Application;
    using Syrofen.Support.Support;
    using Syrofen.Support.Library;

    /// <summary>Action that edits the label of a group of elements
    /// assumes all the elements are of a similar type.</summary>
    public class UndoableElementRelabelingAction : UndoableDomainElementActionBase
    {
        /// <summary>The IDomainElementEditorModel that
        /// is connected to the domain elements being edited.</summary>
        /// <value name="DomainElementEditorModel"/>
        private IDomainElementEditorModel DomainElementEditorModel { get { return m_domainEditorModel; } }
        /// <summary>The domain element IDs being relabeled.</summary>
        /// <value name="IDs"/>
        private HmIDCollection IDs { get { return m_ids; } }
        /// <summary>The new labels for each element.</summary>
        /// <value name="NewLabels"/>
        private IHmIDToObjectDictionary NewLabels { get { return m_mapNewLabels; } }
        /// <summary>The old labels for each element.</summary>
        /// <value name="OldLabels"/>
        private IHmIDToObjectDictionary OldLabels { get { return m_mapOldLabels; } }
        /// <summary>The IDomainElementEditorModel that
        /// links to the elements being Edited.</summary>
        /// <param name="aelements"/>
        private IDomainElementEditorModel m_domainEditorModel;
        /// <summary>The Domain Element IDs being edited.</summary>
        /// <param name="m_ids"/>
        private HmIDCollection m_ids;
        /// <summary>The new labels that the IDs will have after this action.</summary>
        /// <param name="m_mapLabels"/>
        private IHmIDToObjectDictionary m_mapNewLabels;
        /// <summary>The old labels that the IDs had before the action started.</summary>
        /// <param name="m_mapOldLabels"/>
        private IHmIDToObjectDictionary m_mapOldLabels;

        /// <summary>Constructs an UndoableElementRelabelingAction which
        /// sets the labels of all the given domain elements.  Useful for
        /// when domain element naming conventions change.</summary>
        /// <param name="domainEditorModel">The IDomainElementEditorModel
        /// that is attacht to the Element Manager containing the IDs</param>
        /// <param name="ids">The domain elements to relabel</param>
        /// <param name="newLabels">The new labels for all the elements [int,string]</param>
        /// <param name="domainEventChannel">The channel that handles
        /// events associated with the project editing process.</param>
        /// <param name="project">The project winthin which the elements
        /// exist.</param>
        public UndoableElementRelabelingAction(IDomainElementEditorModel domainEditorModel,
                                                HmIDCollection ids,
                                                IHmIDToObjectDictionary newLabels,
                                                DomainElementEventChannel domainEventChannel,
                                                IDomainProject project) :
            base(domainEventChannel, project)
        {
            this.m_ids = ids;
            this.m_mapNewLabels = newLabels;
            this.m_domainEditorModel = domainEditorModel;

            // Old labels are read at construction, so the action must be built before any label is
            // changed.
            this.CreateMemento();
        }

        /// <summary>Gives the label of the Action for display.</summary>
        /// <value name="label"/>
        public override string Label
        {
            get { return TextManager.Current["elementRelabeling"]; }
        }

        /// <summary>Renames the elements</summary>
        protected override void DoActionBasic()
        {
            IDomainFieldDefinition labelField = (IDomainFieldDefinition)this.DomainElementEditorModel.FieldDefinitionNamed("Label");

            // Each id must have an entry in NewLabels; labels are always written as local values.
            for (int i = 0; i < this.IDs.Count; ++i)
                ((IFieldDefinitionInternal)labelField).SetValueInternal(this.IDs[i], true, NewLabels[this.IDs[i]]);
        }

        /// <summary>Renames the elements with the NEW values</summary>
        protected override void RedoActionBasic()
        {
            this.DoActionBasic();
        }

        /// <summary>Renames the elements with the Old values.</summary>
        protected override void UndoActionBasic()
        {
            IDomainFieldDefinition labelField = (IDomainFieldDefinition)this.DomainElementEditorModel.FieldDefinitionNamed("Label");

            // Old labels come from GetValues and are cast to IHmIDToObjectDictionary; each id must
            // have an entry.
            for (int i = 0; i < this.IDs.Count; ++i)
                ((IFieldDefinitionInternal)labelField).SetValueInternal(this.IDs[i], true, OldLabels[this.IDs[i]]);
        }

        /// <summary>Notifies the rest of the application that the 
        /// actions succeded.</summary>
        protected override void DoSucceeded()
        {
            // The base DoSucceeded is not called here, unlike the other actions.
            IDomainFieldDefinition labelField = (IDomainFieldDefinition)this.DomainElementEditorModel.FieldDefinitionNamed("Label");

            DomainElementEventChannel.NotifyElementsModified(this.DomainElementEditorModel.ElementTypeID,
                                                             this.IDs,
                                                             new HmIDCollection(new int[] { labelField.AttributeId }),
                                                             Project);
        }

        // gets the old values to restore on undo
        private void CreateMemento()
        {
            // Reading old labels needs a "Label" field that is a DomainFieldDefinition; any other
            // type throws.
            DomainFieldDefinition labelField = (DomainFieldDefinition)this.DomainElementEditorModel.FieldDefinitionNamed("Label");
            IHmIDToObjectDictionary oldValues = (IHmIDToObjectDictionary)labelField.GetValues(this.IDs);

            this.m_mapOldLabels = oldValues;
        }
    }
}
