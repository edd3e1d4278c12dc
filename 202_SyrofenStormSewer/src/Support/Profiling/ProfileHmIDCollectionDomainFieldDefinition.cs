/*
 * Collection field definition for profile id collections that builds its table editor model by
 * reflection. It looks for a constructor taking an id collection, a field delegate and a name.
 */
using System;
using System.Reflection;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

using ElementIDList = Syrofen.Support.Support.HmIDCollection;

namespace Syrofen.StormSewer.Support.Profiling
{
    public class ProfileHmIDCollectionDomainFieldDefinition : HmIDCollectionDomainFieldDefinition
    {
        public ProfileHmIDCollectionDomainFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, string aname)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname)
        {
        }

        public ProfileHmIDCollectionDomainFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, FieldDelegate afieldDelegate, string aname)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, afieldDelegate, aname)
        {
        }

        /// <summary>
        /// Looks for a constructor on CollectionEditorModelType taking (HmIDCollection,
        /// FieldDelegate, string) and calls it with the collection, this definition's FieldDelegate
        /// and its model name. If no such constructor exists, ci is null and the call throws inside
        /// the try; that exception and any thrown by the constructor are caught, so both cases give
        /// null.
        /// </summary>
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            object returnvalue = null;
            ConstructorInfo ci = null;

            ci = CollectionEditorModelType.GetConstructor(new Type[] { typeof(HmIDCollection), typeof(FieldDelegate), typeof(string) });
            try
            {
                returnvalue = ci.Invoke(new object[] { acollection, FieldDelegate, CollectionEditorModelName });
            }
            catch
            {
            }

            return (ITableEditorModel)returnvalue;
        }
    }
}
