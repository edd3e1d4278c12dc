/*
 * Supplies the table editor model for a cross-section's irregular-channel station/elevation
 * collection. It keeps the name of the owning element's roughness-type field. Each call to
 * NewTableEditorModelFor resolves that name to a binding field definition on the editor model and
 * passes it, with the collection, to a new
 * CrossSectionIrregularChannelStationElevationCollectionTableEditorModel.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class CrossSectionIrregularChannelStationElevationCollectionFieldDefinition : IrregularChannelStationElevationCollectionFieldDefinitionBase
    {
        /// <summary>
        /// Name of the roughness-type field on the owning element editor model, fixed at
        /// construction.
        /// </summary>
        private string m_strRoughnessTypeFieldName;

        public CrossSectionIrregularChannelStationElevationCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, IDomainApplicationModel domainApplicationModel, NumericPresentationManager anpm, IField afield, string aname, CollectionEventArgs arguments, string astrRoughnessTypeFieldName)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, domainApplicationModel, anpm, afield, aname, arguments)
        {
            m_strRoughnessTypeFieldName = astrRoughnessTypeFieldName;
        }

        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            // EditorModel is cast to ElementEditorModelBase to reach BindingFieldDefinitionNamed;
            // an editor model of another type throws InvalidCastException.
            IBindingFieldDefinition ibindingRoughnessTypeFieldDef = ((ElementEditorModelBase)EditorModel).BindingFieldDefinitionNamed(m_strRoughnessTypeFieldName);
            // acollection must be an ICollectionFieldListManager, and a new table model is built
            // on every call.
            return new CrossSectionIrregularChannelStationElevationCollectionTableEditorModel((ICollectionFieldListManager)acollection, Name, NumericPresentationManager, DomainApplicationModel, ibindingRoughnessTypeFieldDef);
        }
    }
}
