/*
 * Supplies a collection field definition whose table editor is the gutter station-elevation table
 * built in NewTableEditorModelFor. All constructor arguments are passed unchanged to the
 * irregular-channel base.
 */
using System;

using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class GutterIrregularChannelStationElevationCollectionFieldDefinition : IrregularChannelStationElevationCollectionFieldDefinitionBase
    {
        public GutterIrregularChannelStationElevationCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType
            , IElementEditorModel aeditormodel, Syrofen.Framework.Application.IDomainApplicationModel domainApplicationModel, NumericPresentationManager anpm, IField afield, string aname, Syrofen.Framework.Adapting.CollectionEventArgs arguments)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, domainApplicationModel, anpm, afield, aname, arguments)
    	{
    	}

        /// <summary>
        /// Creates the gutter table editor for the given collection, passing this definition's
        /// name, numeric presentation manager and domain application model. A non-manager object
        /// becomes null through the as cast.
        /// </summary>
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            return new GutterIrregularChannelStationElevationCollectionTableEditorModel((acollection as ICollectionFieldListManager), Name, NumericPresentationManager, DomainApplicationModel);
        }
    }
}
