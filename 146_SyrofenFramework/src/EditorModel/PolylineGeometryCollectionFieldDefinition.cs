/*
 * Polyline geometry field backed by a collection table editor. Old and new values are the point
 * lists of the old and current editors' collection managers, and an array written to the field
 * replaces the current manager's points before that manager is stored in the attribute.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    public class PolylineGeometryCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        public PolylineGeometryCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, Syrofen.Framework.Adapting.IElementEditorModel aeditormodel, Syrofen.Framework.Manager.NumericPresentationManager anpm, Syrofen.Support.Support.IField anattribute, string aname)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute)
        {
        }

        public PolylineGeometryCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, Syrofen.Framework.Adapting.IElementEditorModel aeditormodel, Syrofen.Framework.Manager.NumericPresentationManager anpm, Syrofen.Support.Support.IField anattribute)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute)
        {
        }

        public override object OldValue
        {
            get
            {
                // The cast through object lets the editor model be cast to
                // CollectionFieldListManagerEditorModelBase; its manager must be a
                // GeometryPolylinePointCollection or the cast throws.
                return ((GeometryPolylinePointCollection)((CollectionFieldListManagerEditorModelBase)(object)CollectionTableEditorModelOld).CollectionFieldListManager).GeometryPoints();
            }
        }

        public override object NewValue
        {
            get
            {
                return ((GeometryPolylinePointCollection)((CollectionFieldListManagerEditorModelBase)(object)CollectionTableEditorModel).CollectionFieldListManager).GeometryPoints();
            }
        }

        protected override void SetAttributeValue(int aid, object avalue)
        {
            // Unlike the polygon variant, an array here is a flat GeometryPoint array applied to
            // the current table editor's manager, and that manager itself is then written as the
            // attribute value for aid.
            if (avalue is Array)
            {
                ((GeometryPolylinePointCollection)((CollectionFieldListManagerEditorModelBase)(object)CollectionTableEditorModel).CollectionFieldListManager).SetPoints((Syrofen.Support.Support.GeometryPoint[])avalue);
                ((IEditField)Attribute).SetValue(aid, ((CollectionFieldListManagerEditorModelBase)(object)CollectionTableEditorModel).CollectionFieldListManager);
            }
            else
                base.SetAttributeValue(aid, avalue);
        }
    }
}
