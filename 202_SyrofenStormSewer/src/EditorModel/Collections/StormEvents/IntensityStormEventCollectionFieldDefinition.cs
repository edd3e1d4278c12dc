/*
 * Intensity version of the storm-event collection field definition. Both constructors forward all
 * arguments unchanged to StormEventCollectionFieldDefinitionBase, including the rainfall-curve
 * field dictionary. The class adds only the factory for the table editor model that edits a storm
 * event's intensity rows.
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
    public class IntensityStormEventCollectionFieldDefinition : StormEventCollectionFieldDefinitionBase
	{
        public IntensityStormEventCollectionFieldDefinition
        (
            string					    acollectionEditorModelName,
            Type						acollectionEditorType,
            IElementEditorModel			aeditormodel,
            NumericPresentationManager	anpm,
            IField						anattribute,
            string						aname,
            IDictionary                 ahashtableFields
        ) : base( acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, aname, ahashtableFields )
        {
        }

        public IntensityStormEventCollectionFieldDefinition
        (
            string					    acollectionEditorModelName,
            Type						acollectionEditorType,
            IElementEditorModel			aeditormodel,
            NumericPresentationManager	anpm,
            IField						anattribute,
            IDictionary                 ahashtableFields
        ) : base(  acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, ahashtableFields )
        {
        }

        /// <summary>
        /// The body is empty, so this definition does nothing for this call.
        /// </summary>
        protected override void CacheEditValueOld( int aid )
        {
        }

        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
			// The collection must be an ICollectionFieldListManager and the owning model an
			// IntensityStormEventsCollectionEditorModel, or the cast throws InvalidCastException.
			// RainfallCurveFields is handed on as the table's time-field dictionary.
			return new StormEventIntensitiesCollectionTableEditorModel( (ICollectionFieldListManager)acollection, CollectionEditorModelName, NumericPresentationManager, RainfallCurveFields, (IntensityStormEventsCollectionEditorModel)EditorModel  );
	    }
    }
}
