/*
 * Presents two boolean settings of an entitlement license options element as editor fields.
 * InitializeFieldDefinitions builds both fields the same way. A DisconnectedAttributeDefinition
 * describes the value as a bool with no unit, no choice validation and a label key. An
 * ObjectAttributeModel ties that description to the named property of Element, and
 * FieldDefinition.NewFieldDefinition wraps it before it is appended to FieldDefinitions. Fields
 * appear in FieldDefinitions in the order they are added.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
   /// <summary> Editor model for entitlement license option parameters. </summary>
   public class EntitlementLicenseOptionsEditorModel : SingleElementEditorModelBase
   {      
      #region ' Constructors '
      public EntitlementLicenseOptionsEditorModel(IEntitlementLicenseOptions aoElement)
         :base("EntitlementLicenseOptionsEditorModel", aoElement)
      {
      }
      #endregion

      #region ' SingleElementEditorModelBase Members '
      protected override void InitializeFieldDefinitions()
      {
         IAttributeDefinition attributedefinition = new DisconnectedAttributeDefinition(
            "EnableEntitlements",
            typeof(bool),
            string.Empty,
            Unit.None,
            ChoiceValidaterFactory.Current.None(),
            "EnableEntitlementsLabel",
            string.Empty,
            string.Empty,
            true);
         // The string names the element property this field is bound to, and it repeats the
         // definition's own name.
         IField fieldmodel = new ObjectAttributeModel(attributedefinition, Element, "EnableEntitlements");

         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldmodel));

         // The same local variables are reused for the second field. The first field is already in
         // FieldDefinitions, so reassigning them does not affect it.
         attributedefinition = new DisconnectedAttributeDefinition(
            "ShowEntitlementOptionsOnStartup",
            typeof(bool),
            string.Empty,
            Unit.None,
            ChoiceValidaterFactory.Current.None(),
            "ShowEntitlementOptionsOnStartupLabel",
            string.Empty,
            string.Empty,
            true);
         fieldmodel = new ObjectAttributeModel(attributedefinition, Element, "ShowEntitlementOptionsOnStartup");

         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldmodel));
      } //InitializeFieldDefinitions

     protected override string[] ElementProperties
      {
         // A new empty array is returned on every read, so this model reports no element property
         // names.
         get { return new string[] { }; }
      }
      #endregion
   } //EntitlementLicenseOptionsEditorModel class
} //Namespace
