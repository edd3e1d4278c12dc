/*
 * Gives the field picker a single root node, built on the element manager registered under the
 * default node element type ID and labelled with the localized "fields" text. Child nodes are left
 * to the inherited field-picker implementation.
 */
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.EditorModel
{
    public class ProfileAttributeOptionsFieldsPickerTreeEditorModel : GraphOptionsFieldsPickerTreeEditorModel
    {
        private int m_defaultNodeElementTypeId;
        public ProfileAttributeOptionsFieldsPickerTreeEditorModel(Syrofen.Support.User.IMessageHandler aimessagehandler, NumericPresentationManager npm, int defaultNodeElementTypeId, GraphDefaultsManager commonGraphFields, GraphDefaultsManager graphDefaultsManager)
            : base(aimessagehandler,npm,commonGraphFields,graphDefaultsManager)
        {
            m_defaultNodeElementTypeId = defaultNodeElementTypeId;
        }
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            ArrayList linkForRoot = new ArrayList();
            // ElementManagers is indexed directly by the type ID passed to the constructor, so a
            // manager must be registered under that ID.
            IDomainElementManager manager = (IDomainElementManager)GraphElement.ElementManagers[DefaultNodeElementTypeId];
            IDomainDataSetType selectiontype = manager.DomainDataSet.DomainDataSetType();
            // The root node is built on the manager itself, and its label comes from TextManager
            // under the key "fields".
            ITreeNodeModel linkRoot = new GraphOptionsTreeNodeModel(0, manager, TextManager.Current["fields"], null);
            linkForRoot.Add(linkRoot);
            // ToArray with the element type gives an ITreeNodeModel[] of length one.
            return (ITreeNodeModel[])linkForRoot.ToArray(typeof(ITreeNodeModel));
        }
        private int DefaultNodeElementTypeId
        {
            get { return m_defaultNodeElementTypeId; }
        }
    }
}
