/*
 * Depth version of the storm-event collection field definition. Both constructors pass every
 * argument unchanged to StormEventCollectionFieldDefinitionBase, including the rainfall-curve
 * field dictionary. The only behaviour it adds is building the table editor model that edits a
 * storm event's depth rows.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Library.StormEvents;

namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
    public class DepthStormEventCollectionFieldDefinition : StormEventCollectionFieldDefinitionBase
	{
        public DepthStormEventCollectionFieldDefinition
        (
            string					    acollectionEditorModelName,
            Type						acollectionEditorType,
            IElementEditorModel		    aeditormodel,
            NumericPresentationManager	anpm,
            IField						anattribute,
            string						aname,
            IDictionary                 ahashtableFields
        ) : base( acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, aname, ahashtableFields )
        {
        }

        public DepthStormEventCollectionFieldDefinition
        (
            string					    acollectionEditorModelName,
            Type						acollectionEditorType,
            IElementEditorModel		    aeditormodel,
            NumericPresentationManager		anpm,
            IField						anattribute,
            IDictionary                 ahashtableFields
        ) : base(  acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, ahashtableFields )
        {
        }

        /// <summary>
        /// The body is empty, so this definition does no work for this call.
        /// </summary>
        protected override void CacheEditValueOld( int aid )
        {
        }

        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
			// The collection argument is cast to ICollectionFieldListManager and the owning editor
			// model to DepthStormEventsCollectionEditorModel, and either cast throws
			// InvalidCastException for any other type. RainfallCurveFields becomes the new table's
			// time-field dictionary.
			return new StormEventDepthsCollectionTableEditorModel( (ICollectionFieldListManager)acollection, CollectionEditorModelName, NumericPresentationManager, RainfallCurveFields, (DepthStormEventsCollectionEditorModel)EditorModel );
	    }
    }
}
