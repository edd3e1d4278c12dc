/*
 * Supplies the table editor that an intensity storm-event library collection field opens. Both
 * constructors only forward their arguments to the base, one with an explicit name and one
 * without. NewTableEditorModelFor builds a StormEventLibraryIntensitiesCollectionTableEditorModel
 * from the given collection, the base's RainfallCurveFields and its numeric presentation manager.
 * The collection is cast to ICollectionFieldListManager and the owning editor model to
 * StormEventEngineeringLibraryElementEditorModel, so either being of another type throws an
 * invalid cast exception.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall
{
    public class IntensityStormEventLibraryCollectionFieldDefinition : StormEventLibraryCollectionFieldDefinitionBase
    {
		#region Constructors
        public IntensityStormEventLibraryCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField anattribute, string aname, System.Collections.IDictionary ahashtableFields)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, aname, ahashtableFields)
        {
        }

        public IntensityStormEventLibraryCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField anattribute, System.Collections.IDictionary ahashtableFields)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, ahashtableFields)
        {
        }
		#endregion Constructors

		#region Methods
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            return new StormEventLibraryIntensitiesCollectionTableEditorModel((Syrofen.Domain.ICollectionFieldListManager)acollection, CollectionEditorModelName, NumericPresentationManager, RainfallCurveFields, (StormEventEngineeringLibraryElementEditorModel)EditorModel);
        }
		#endregion Methods
    }
}
