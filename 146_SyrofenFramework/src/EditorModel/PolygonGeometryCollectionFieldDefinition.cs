/*
 * Polygon geometry field backed by a collection table editor. Old and new values are read from the
 * old and current editors' collection managers as point arrays, and array writes are pushed into
 * the attribute's stored polygon collection.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    public class PolygonGeometryCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        public PolygonGeometryCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, Syrofen.Framework.Adapting.IElementEditorModel aeditormodel, Syrofen.Framework.Manager.NumericPresentationManager anpm, Syrofen.Support.Support.IField anattribute, string aname)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute)
        {
        }

        public PolygonGeometryCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, Syrofen.Framework.Adapting.IElementEditorModel aeditormodel, Syrofen.Framework.Manager.NumericPresentationManager anpm, Syrofen.Support.Support.IField anattribute)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute)
        {
        }

        public override object OldValue
        {
            get
            {
                // The double cast through object lets the editor model be cast to
                // CollectionFieldListManagerEditorModelBase whatever its static type; its manager
                // must be a GeometryPolygonPointCollection or the cast throws.
                return ((GeometryPolygonPointCollection)((CollectionFieldListManagerEditorModelBase)(object)CollectionTableEditorModelOld).CollectionFieldListManager).GeometryPoints(false);
            }
        }

        public override object NewValue
        {
            get
            {
                return ((GeometryPolygonPointCollection)((CollectionFieldListManagerEditorModelBase)(object)CollectionTableEditorModel).CollectionFieldListManager).GeometryPoints(false);
            }
        }

        protected override void SetAttributeValue(int aid, object avalue)
        {
            // An array value must be an array of GeometryPoint arrays: the stored polygon
            // collection for that id is fetched, its points replaced, and the same object written
            // back. Any other value goes to the base.
            if (avalue is Array)
            {
                GeometryPolygonPointCollection polyc = (GeometryPolygonPointCollection)Attribute.GetValue(aid);
                polyc.SetPoints((Syrofen.Support.Support.GeometryPoint[][])avalue);
                ((IEditField)Attribute).SetValue(aid, polyc);
            }
            else
                base.SetAttributeValue(aid, avalue);
        }

    }
}
