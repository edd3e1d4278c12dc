/*
 * Collection field definition for profile stationing data. It keeps the domain project and an
 * element id delegate, and uses them to build a StationingDataCollectionTableEditorModel for each
 * collection it edits.
 */
using System;

using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

using ElementIDList = Syrofen.Support.Support.HmIDCollection;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.Profiling
{
    public class StationingDataCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        private IDomainProject m_domainProject = null;
        /// <summary>
        /// Called each time a table model is built, not at construction.
        /// </summary>
        private ElementIdDelegate m_elementIdDelegate = null;

        public StationingDataCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, string aname, object aobjectDefaultValue, IDomainProject domainProject, ElementIdDelegate elementIdDelegate, CollectionEventArgs args)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname, args)
        {
            m_domainProject = domainProject;
            m_elementIdDelegate = elementIdDelegate;
        }

        /// <summary>
        /// Lets callers set EditStatus from outside.
        /// </summary>
        public void SetEditStatus(EditStatus status)
        {
            this.EditStatus = status;
        }

        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            // The delegate is called here, so each table model gets the element id current at the
            // moment it is built; the collection must be an ICollectionFieldListManager.
            return new StationingDataCollectionTableEditorModel((ICollectionFieldListManager)acollection, this.Name, this.NumericPresentationManager, m_domainProject, m_elementIdDelegate(), this.CollectionArguments);
        }
    }
}
