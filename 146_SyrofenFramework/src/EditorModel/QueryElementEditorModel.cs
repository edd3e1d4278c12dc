/*
 * Creates one field definition for every field the element manager reports as supported, and gives
 * each definition notes taken from translated text. The notes key is the field name plus a suffix,
 * so each field needs a matching text entry.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Query editor for a database/table adapter based element.
    /// </summary>
    public class QueryElementEditorModel : DisconnectedObjectEditorModelBase, IDisconnectedElementEditorModelInternal
    {
        #region Constructors

        public QueryElementEditorModel(IObjectListManager amanager, NumericPresentationManager anpm)
            : base("QueryElementEditorModel", amanager, anpm)
        { }
        #endregion Constructors

        protected override void InitializeFieldDefinitions()
        {
            FieldCollection fields = ElementManager.SupportedFields();
            for (FieldCollection.IFieldCollectionEnumerator iter = fields.GetEnumerator();
                iter.MoveNext(); )
            {
                // Definitions are added in the enumeration order of the supported fields, each
                // named after its field.
                FieldDefinitions.Add(new QueryElementFieldDefintion(this, iter.Current,
                    iter.Current.Name));
            }
        }
    }

    /// <summary>
    /// Field definition whose notes come from the field's description text.
    /// </summary>
    public class QueryElementFieldDefintion : FieldDefinition
    {
        #region Constructors

        public QueryElementFieldDefintion(IAttributeDefinition aad)
            : base(aad) { }

        public QueryElementFieldDefintion(IElementEditorModel deemb, IField aad, string asName)
            : base(deemb, aad, asName) { }
        #endregion Constructors

        #region Properties

        public override string Notes
        {
            get
            {
                // For a field named Length the key is Length_Description, and the text manager's
                // result is returned as is.
                return TextManager.Current[Name + "_Description"];
            }
        }
        #endregion Properties
    }
}
