/*
 * Builds the table editor model for an HmIDCollection field by reflection. It looks up a
 * constructor taking (HmIDCollection, FieldDelegate, string) on CollectionEditorModelType and
 * calls it with the collection, this definition's field delegate and the collection editor model
 * name.
 */
using System;
using System.Reflection;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.EditorModel
{
    public class ProfileCollectionDomainFieldDefinition : HmIDCollectionDomainFieldDefinition
    {
        public ProfileCollectionDomainFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, FieldDelegate afieldDelegate, string aname)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, afieldDelegate, aname)
        {
        }

        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            object obj = null;
            // ProfileCollectionElementEditorModel declares a constructor of exactly this shape.
            ConstructorInfo cons = CollectionEditorModelType.GetConstructor(new Type[] { typeof(HmIDCollection), typeof(FieldDelegate), typeof(string) });
            try
            {
                obj = cons.Invoke(new object[]{acollection ,
                                               FieldDelegate,
                                               CollectionEditorModelName});
            }
            catch { }
           
            return (ITableEditorModel)obj;
        }
    }
}
