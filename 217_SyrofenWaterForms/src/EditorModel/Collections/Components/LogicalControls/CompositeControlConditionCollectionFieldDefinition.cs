/*
 * Describes a collection-valued field whose cells are edited with the composite control condition
 * table. The constructor keeps four delegates and a project beside the usual base arguments. When
 * the base class asks NewTableEditorModelFor for a table model, each model built there gets the
 * same delegates and project.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls
{
    /// <summary>
    /// CompositeControlConditionCollectionFieldDefinition
    /// </summary>
    public class CompositeControlConditionCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        /// <summary>
        /// The table calls this to get the manager whose Exists check decides whether a referenced
        /// condition is still present.
        /// </summary>
        private SupportElementManagerDelegate m_controlActionManagerDelegate;
        /// <summary>
        /// The table calls this for the parent element id it hands to the find-condition dialog.
        /// </summary>
        private ElementIdDelegate m_parentElementIdDelegate;
        private FieldDelegate m_controlActionSummaryField;
        private EditorModelDelegate m_parentEditorModelDelegate;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeControlConditionCollectionFieldDefinition"/> class.
        /// </summary>
        /// <param name="controlActionManagerDelegate">Pressure Control Action Manager Delegate</param>
        /// <param name="other parameters">Same as base class.</param>
        public CompositeControlConditionCollectionFieldDefinition(
            string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm,
            IField acollectionField, string aname, object aobjectDefaultValue, 
            SupportElementManagerDelegate controlActionManagerDelegate, ElementIdDelegate parentElementIdDelegate,
            FieldDelegate controlActionSummaryField, EditorModelDelegate parentEditorModelDelegate, IProject assignedProject) :
            base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname, aobjectDefaultValue)
        {
            m_controlActionManagerDelegate = controlActionManagerDelegate;
            m_parentElementIdDelegate = parentElementIdDelegate;
            m_controlActionSummaryField = controlActionSummaryField;
            m_parentEditorModelDelegate = parentEditorModelDelegate;
            this.AssignedProject = assignedProject;
        }

        /// <summary>
        /// The collection object is cast to ICollectionFieldListManager, so a collection of any
        /// other type fails here with an invalid cast.
        /// </summary>
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            return new CompositeControlConditionTableEditorModel((ICollectionFieldListManager)acollection, Name, this.NumericPresentationManager,
                m_controlActionManagerDelegate, m_parentElementIdDelegate, m_controlActionSummaryField, m_parentEditorModelDelegate, this.AssignedProject);
        }


        /// <summary>
        /// Kept only to pass on to each table model, which uses it to build and parent its
        /// find-condition dialog.
        /// </summary>
        private IProject AssignedProject { get; set; }
    }
}
