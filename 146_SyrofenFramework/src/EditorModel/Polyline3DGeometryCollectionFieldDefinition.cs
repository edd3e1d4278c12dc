/*
 * Adapts polyline collection fields to 3D points. Old and new values are read as arrays of 3D
 * geometry points from the before and after table editor models. Arrays written back are wrapped
 * into a 3D point collection before being stored on the field, and any other value is handed to
 * the base class.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
    public class Polyline3DGeometryCollectionFieldDefinition : PolylineGeometryCollectionFieldDefinition
    {
        public Polyline3DGeometryCollectionFieldDefinition(String acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField anattribute, String aname, CollectionEventArgs collectionArgs)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, collectionArgs) { }

        public Polyline3DGeometryCollectionFieldDefinition(String acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField anattribute, CollectionEventArgs collectionArgs)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, collectionArgs) { }

        #region DomainFieldDefinitionBase Members
        public override object OldValue
        {
            get
            {
                // The old editor's list manager must be a GeometryPolyline3DPointCollection, or
                // this cast throws InvalidCastException.
                return ((GeometryPolyline3DPointCollection)CollectionTableEditorModelOld.CollectionFieldListManager).GeometryPoints3D();
            }
        }

        public override object NewValue
        {
            get
            {
                // Same conversion as OldValue, but read from the current editor model, so the two
                // values can be compared before and after editing.
                return ((GeometryPolyline3DPointCollection)CollectionTableEditorModel.CollectionFieldListManager).GeometryPoints3D();
            }
        }

        protected override void SetAttributeValue(Int32 aid, Object avalue)
        {
            // An array value must be GeometryPoint3D[] for the cast below. The same unit index is
            // passed for both unit arguments of the new collection.
            if (avalue is System.Array)
            {
                ((GeometryPolyline3DPointCollectionField)Attribute).SetValue(aid, new GeometryPolyline3DPointCollection((GeometryPoint3D[])avalue, UnitConversionManager.UnitIndex.LengthOression, UnitConversionManager.UnitIndex.LengthOression));
            }
            else
            {
                base.SetAttributeValue(aid, avalue);
            }
        }
        #endregion
    }
}
