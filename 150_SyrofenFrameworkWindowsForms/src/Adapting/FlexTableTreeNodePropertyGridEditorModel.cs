/*
 * Shows a flex-table tree node in the property grid as a single-element model. Its only field is
 * the node's Label, backed by a disconnected string attribute definition and bound to the element
 * through an ObjectAttributeModel. ElementProperties is empty, editing is refused, and
 * UpdateElementID does nothing.
 */
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class FlexTableTreeNodePropertyGridEditorModel : SingleElementEditorModelBase,IPropertyGridEditorModel
    {
        public FlexTableTreeNodePropertyGridEditorModel(FlexTableTreeNodeModelBase node, NumericPresentationManager numericPresentationManager):base("FlexTables",numericPresentationManager,node)
        {
        }
        protected override string[] ElementProperties {
            get { return new string[] { };
            }
        }
        public System.Collections.IList FilteredFieldDefinitions() {
            return this.FieldDefinitions;
        }
        #region ICommitModel Members
        public void UpdateElementID(int id) {
        }
        public override bool AllowEdit {
            get {return false;}
        }
        #endregion
        protected override void InitializeFieldDefinitions() {
            // With no element there is nothing to bind the attribute to, so the grid gets no
            // fields at all.
            if (Element == null) {return;}
            // The definition is not tied to a domain type; it only names the "Label" property and
            // its string type for the attribute model.
            IAttributeDefinition labelDef=new DisconnectedAttributeDefinition("Label",typeof(string));
            ObjectAttributeModel labelAttribute = new ObjectAttributeModel(labelDef, Element, "Label");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, labelAttribute, labelAttribute.Name));
        }
    }
}
