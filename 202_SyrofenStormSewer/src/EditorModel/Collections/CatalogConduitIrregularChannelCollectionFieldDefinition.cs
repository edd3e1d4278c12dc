/*
 * Supplies the grid editor model for a catalog conduit's irregular channel station-elevation
 * collection, adding a friction-method binding to what the base field definition already carries.
 * The constructor stores the roughness-type and friction-method bindings, and
 * NewTableEditorModelFor passes both to the
 * CatalogConduitIrregularChannelCollectionTableEditorModel it creates once and then reuses.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.Calculations.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Manager;
using Syrofen.Calculations.StormSewer;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.StormSewer.Forms.EngineeringLibraries;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class CatalogConduitIrregularChannelCollectionFieldDefinition : IrregularChannelStationElevationCollectionFieldDefinitionBase
    {
        /// <summary>
        /// Null until NewTableEditorModelFor first runs, so TableEditorModel returns null before
        /// then.
        /// </summary>
        private CatalogConduitIrregularChannelCollectionTableEditorModel m_collectionTableEditorModel;
        private IBindingFieldDefinition m_bindingFieldDefinitionRoughnessType;
        private IBindingFieldDefinition m_bindingFieldDefinitionFrictionMethodType;

        public CatalogConduitIrregularChannelCollectionFieldDefinition(string astrCollectionFieldName, Type atypeCollectionTableEditorModel, IElementEditorModel aelementEditorModel, IDomainApplicationModel adomainApplicationModel, NumericPresentationManager anpm, IField afieldCollection, string astrFieldName, IBindingFieldDefinition abindingFieldDefinitionRoughnessType, IBindingFieldDefinition abindingFieldDefinitionFrictionMethodType, CollectionEventArgs acollectionEventArgs)
            : base(astrCollectionFieldName, atypeCollectionTableEditorModel, aelementEditorModel, adomainApplicationModel, anpm, afieldCollection, astrFieldName, acollectionEventArgs)
        {
            m_bindingFieldDefinitionRoughnessType = abindingFieldDefinitionRoughnessType;
            m_bindingFieldDefinitionFrictionMethodType = abindingFieldDefinitionFrictionMethodType;
        }

        public ITableEditorModel TableEditorModel
        {
            get
            {
                return m_collectionTableEditorModel;
            }
        }

        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            // Built only on the first call. Later calls return the same instance even when a
            // different collection object is passed, so the table stays bound to the first
            // collection it was given. The argument must be an ICollectionFieldListManager or the
            // cast throws.
            if (m_collectionTableEditorModel == null)
                m_collectionTableEditorModel = new CatalogConduitIrregularChannelCollectionTableEditorModel((ICollectionFieldListManager)acollection, Name, NumericPresentationManager, DomainApplicationModel, m_bindingFieldDefinitionRoughnessType, m_bindingFieldDefinitionFrictionMethodType);

            return m_collectionTableEditorModel;
        }
    }
}
