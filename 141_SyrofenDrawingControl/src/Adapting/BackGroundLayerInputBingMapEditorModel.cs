/*
 * Builds the editor fields for a Bing Maps background layer: a control point count, the map key, a
 * flag that selects the product key, a displayed key and the imagery set. The fields bind to
 * different targets. The control point count binds to the element's control point manager. The key
 * and the flag bind to the global user options. The displayed key binds to this model. The imagery
 * set binds straight to the element. The constructor must store the options before building
 * fields, because the build step needs them. The displayed key becomes read-only whenever the
 * UseBentleyBingMapKey field holds true, which a delegate checks at display time.
 */
using System.Collections;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

using Syrofen.Maps.BingMaps;
namespace Syrofen.Drawing.Control.Adapting
{
    public class BackGroundLayerInputBingMapEditorModel : SingleElementEditorModelBase
    {
        public BackGroundLayerInputBingMapEditorModel(IBackgroundLayerBingMapsDefinitionData bingMapsDefinition, 
            NumericPresentationManager anpm, IGlobalUserOptions globalUserOptions, ILicensedFeatureSet licensedFeatureSet, string helpfile) 
            : base("BackGroundLayerInputBingMapEditorModel", anpm, bingMapsDefinition)
        {
            GlobalUserOptions = globalUserOptions;
            // Picks the key to show: the licensed product key when UseBentleyBingMapKey is set,
            // otherwise the key stored in the options. Within this class the value is set only
            // here, at construction.
            BingMapKeyDisplay = (GlobalUserOptions.UseBentleyBingMapKey ? licensedFeatureSet.GetProductBingMapKey() : GlobalUserOptions.BingMapKey);
            HelpFile = helpfile;
            // Runs after the options are assigned, because InitializeFieldDefinitions returns
            // early and builds nothing while GlobalUserOptions is null.
            InitializeFieldDefinitions();
        }

        /// <summary>
        /// These five names match the names of the fields built in InitializeFieldDefinitions.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return new string[] { "NumberOfControlPoints", "BingMapKey", "BingMapsImagerySet", "UseBentleyBingMapKey", "BingMapKeyDisplay" };
            }
        }

        public string BingMapKeyDisplay { get; set; }

        protected override void InitializeFieldDefinitions()
        {
            if (GlobalUserOptions == null) return;
            // Clearing first keeps a repeated call from adding a second copy of each field.
            FieldDefinitions.Clear();

            IAttributeDefinition attributeDefinition = null;
            IField lifieldData = null;

            attributeDefinition = new DisconnectedAttributeDefinition("NumberOfControlPoints", typeof(int), string.Empty,
                Unit.None, ChoiceValidaterFactory.Current.FromChoiceDelegate(null), "BingMaps_NumberOfControlPoints", string.Empty, string.Empty, 4);
            // Binds to the control point manager of the element viewed as a virtual maps
            // definition, not to the element itself.
            lifieldData = new ObjectAttributeModel(attributeDefinition, VirtualMapsDefinitionData.ControlPointManager, "NumberOfControlPoints");
            // The casts below act on the definition just added and assume NewFieldDefinition
            // produced a ChoiceFieldDefinition for it, or an InvalidCastException is thrown; the
            // list shows each choice's Key text and stores its Value.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, lifieldData, lifieldData.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetControlPointCountChoices;

            attributeDefinition = new DisconnectedAttributeDefinition("BingMapKey", typeof(string), string.Empty,
                Unit.None, ChoiceValidaterFactory.Current.None(), "BingMaps_BingMapKey", TextManager.Current["category_general"], string.Empty, string.Empty);
            // Binds to the global user options rather than the element; the field is marked
            // read-only and gets an extra edit command.
            lifieldData = new ObjectAttributeModel(attributeDefinition, GlobalUserOptions, "BingMapKey");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, lifieldData, lifieldData.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("edit", new SimpleCommand(EditBingMapKey)));

            attributeDefinition = new DisconnectedAttributeDefinition("UseBentleyBingMapKey", typeof(bool), string.Empty,
                Unit.None, ChoiceValidaterFactory.Current.None(), "BingMaps_UseBentleyBingMapKey", TextManager.Current["category_general"], string.Empty, true);
            lifieldData = new ObjectAttributeModel(attributeDefinition, GlobalUserOptions, "UseBentleyBingMapKey");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, lifieldData, lifieldData.Name));

            attributeDefinition = new DisconnectedAttributeDefinition("BingMapKeyDisplay", typeof(string), string.Empty,
                Unit.None, ChoiceValidaterFactory.Current.None(), "BingMaps_BingMapKeyDisplay", TextManager.Current["category_general"], string.Empty, GlobalUserOptions.BingMapKey);
            // Binds to this model's own BingMapKeyDisplay property, so it shows the key chosen in
            // the constructor; GetBingMapKeyReadOnly decides its read-only state each time.
            lifieldData = new ObjectAttributeModel(attributeDefinition, this, "BingMapKeyDisplay");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, lifieldData, lifieldData.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetBingMapKeyReadOnly;

            attributeDefinition = new DisconnectedAttributeDefinition("BingMapsImagerySet", typeof(int), string.Empty,
                Unit.None, ChoiceValidaterFactory.Current.FromChoiceDelegate(null), "BingMaps_BingMapsImagerySet", TextManager.Current["category_general"], string.Empty, 4);
            // The imagery set binds directly to the edited element, and it stores the chosen enum
            // value as an int.
            lifieldData = new ObjectAttributeModel(attributeDefinition, Element, "BingMapsImagerySet");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, lifieldData, lifieldData.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetBingMapTypes;
        }

        private IGlobalUserOptions GlobalUserOptions { get; set; }

        private string HelpFile { get; set; }

        #region Virtual Maps Methods

        private IBackgroundLayerVirtualMapsDefinitionData VirtualMapsDefinitionData
        {
            get { return Element as IBackgroundLayerVirtualMapsDefinitionData; }
        }

        private void EditBingMapKey()
        {
        }

        private void ValidateBingMapKey(string aname)
        {
        }

        /// <summary>
        /// Offers three imagery sets as localized text, each paired with its enum value cast to int
        /// to match the field's int type.
        /// </summary>
        private IList GetBingMapTypes(IFieldDefinition aifd, int aintIdOrPosition)
        {
            IList list = new ArrayList();
            list.Add(new DictionaryEntryEx(TextManager.Current["BingType_Aerial"], (int)EnumBingMapsImagerySet.Aerial, DictionaryEntryExStringType.None));
            list.Add(new DictionaryEntryEx(TextManager.Current["BingType_AerialWithLabels"], (int)EnumBingMapsImagerySet.AerialWithLabels, DictionaryEntryExStringType.None));
            list.Add(new DictionaryEntryEx(TextManager.Current["BingType_Road"], (int)EnumBingMapsImagerySet.Road, DictionaryEntryExStringType.None));
            return list;
        }

        /// <summary>
        /// Offers only one or three control points; the stored value is the count itself.
        /// </summary>
        private IList GetControlPointCountChoices(IFieldDefinition aifd, int aintIdOrPosition)
        {
            IList list = new ArrayList();
            list.Add(new DictionaryEntryEx(TextManager.Current["ControlPoints_One"], 1, DictionaryEntryExStringType.None));
            list.Add(new DictionaryEntryEx(TextManager.Current["ControlPoints_Three"], 3, DictionaryEntryExStringType.None));

            return list;
        }

        /// <summary>
        /// Reads the current value of the UseBentleyBingMapKey field, so the displayed key is
        /// locked exactly when the product key is in use; the cast requires that field to hold a
        /// bool.
        /// </summary>
        private bool GetBingMapKeyReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
        {
            IBindingFieldDefinition bingMapKeyDefinition = BindingFieldDefinitionNamed("UseBentleyBingMapKey");
            return (bool)bingMapKeyDefinition.Value;
        }

        #endregion
    }
}
