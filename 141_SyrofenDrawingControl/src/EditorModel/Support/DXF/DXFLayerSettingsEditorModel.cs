/*
 * Exposes one editable integer setting, SignificantDigits, for DXF export on the given element. It
 * is built from a disconnected attribute definition with no unit, no validator and a default of 2,
 * and bound to the element's SignificantDigits through an attribute model. No element properties
 * are listed.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using ChoiceValidaterFactory = Syrofen.Framework.Support.ChoiceValidaterFactory;
using ObjectAttributeModel = Syrofen.Framework.Manager.ObjectAttributeModel;

namespace Syrofen.Drawing.Control.EditorModel.Support.DXF
{
   public class DXFLayerSettingsEditorModel : SingleElementEditorModelBase
   {
      public DXFLayerSettingsEditorModel(string asName, object aoElement)
         : base(asName, aoElement)
      { }

      protected override void InitializeFieldDefinitions()
      {
         IAttributeDefinition attDef = new DisconnectedAttributeDefinition(
            "SignificantDigits", typeof(int), string.Empty, Unit.None,
            ChoiceValidaterFactory.Current.None(), "DXFExport_SignificantDigits", string.Empty, string.Empty, 2);
         IField field = new ObjectAttributeModel(attDef, Element, "SignificantDigits");
         FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
      }

      protected override string[] ElementProperties
      {
         get { return new string[] { }; }
      }
   }
}
