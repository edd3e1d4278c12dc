/*
 * Supplies the table editor that a depth storm-event library collection field opens. Both
 * constructors only pass their arguments to the base, one with an explicit name and one without.
 * NewTableEditorModelFor builds a StormEventLibraryDepthsCollectionTableEditorModel over the given
 * collection, together with the base's RainfallCurveFields and numeric presentation manager. It
 * casts the collection to ICollectionFieldListManager and the owning editor model to
 * StormEventEngineeringLibraryElementEditorModel, so either being another type throws an invalid
 * cast exception.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall
{
    public class DepthStormEventLibraryCollectionFieldDefinition : StormEventLibraryCollectionFieldDefinitionBase
    {
		#region Constructors
        public DepthStormEventLibraryCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField anattribute, string aname, System.Collections.IDictionary ahashtableFields)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, aname, ahashtableFields)
        {
        }

        public DepthStormEventLibraryCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField anattribute, System.Collections.IDictionary ahashtableFields) : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, ahashtableFields)
        {
        }
		#endregion Constructors

		#region Methods
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            return new StormEventLibraryDepthsCollectionTableEditorModel((Syrofen.Domain.ICollectionFieldListManager)acollection, CollectionEditorModelName, NumericPresentationManager, RainfallCurveFields, (StormEventEngineeringLibraryElementEditorModel)EditorModel);
        }
		#endregion Methods
    }
}
