/*
 * Editor model for an image background layer that adds four fields to those its base builds: image
 * filter, current resolution, image compression and optimal raster mode. The filter and resolution
 * fields are pick lists filled by delegates, and the two flags use the default definition for
 * their field. The resolution list is read from the layer definition at this model's Position in
 * the manager, so it reflects the resolutions stored on that element.
 */
using System;
using System.Collections;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;

namespace Syrofen.Drawing.Control.Adapting
{
    public class BackgroundLayerInputImageEditorModel : BackgroundLayerDefinitionEditorModelBase
    {
        public BackgroundLayerInputImageEditorModel(string astringName, Syrofen.Framework.Manager.IObjectListManager amanager, Syrofen.Framework.Manager.NumericPresentationManager anpm,
                                                    NumericFormatter backgroundLayerUnit, Syrofen.Framework.Application.IApplicationModel applicationModel)
            : base(astringName, amanager, anpm, backgroundLayerUnit, applicationModel)
        {
        }

        #region FieldDefinitions

        protected override void InitializeFieldDefinitions()
        {
            // Base fields come first; the four fields added here are appended after them.
            base.InitializeFieldDefinitions();

            Hashtable lhashAttributes = SupportedAttributeMap();
            IField lifieldData;
            ChoiceFieldDefinition lifd;

            //ImageFilter
            lifieldData = (IField)lhashAttributes["IBackgroundLayerDefinitionData.ImageFilter"];
            lifd = new ChoiceFieldDefinition(this, lifieldData, lifieldData.Name);
            // Shows the localized Key text and stores the ImageFilter value.
            lifd.ChoiceDisplayMember = "Key";
            lifd.ChoiceValueMember = "Value";
            lifd.ChoicesDelegate = AvailableImageFilters;
            lifd.PickOnly = true;
            FieldDefinitions.Add(lifd);

            //CurrentResolution
            lifieldData = (IField)lhashAttributes["IBackgroundLayerDefinitionData.CurrentResolution"]; ;
            // The cast assumes NewFieldDefinition makes a ChoiceFieldDefinition here; unlike the
            // filter, this list shows the Value text and stores the Key, which is the resolution's
            // index.
            lifd = (ChoiceFieldDefinition)FieldDefinition.NewFieldDefinition(this, lifieldData);
            lifd.ChoicesDelegate = AvailableImageResolutions;
            lifd.PickOnly = true;
            lifd.ChoiceDisplayMember = "Value";
            lifd.ChoiceValueMember = "Key";
            FieldDefinitions.Add(lifd);

            //UseImageCompression
            lifieldData = (IField)lhashAttributes["IBackgroundLayerDefinitionData.UseImageCompression"];
            IFieldDefinition lifdnew = FieldDefinition.NewFieldDefinition(this, lifieldData);
            FieldDefinitions.Add(lifdnew);

            //UseOptimalRasterMode
            lifieldData = (IField)lhashAttributes["IBackgroundLayerDefinitionData.UseOptimalRasterMode"];
            lifdnew = FieldDefinition.NewFieldDefinition(this, lifieldData);
            FieldDefinitions.Add(lifdnew);
        }

        #endregion

        #region ChoiceDelegate generators

        private IList AvailableImageFilters(IFieldDefinition fd, int position)
        {
            // Enum.GetNames and Enum.GetValues list members in the same order, so index i pairs
            // each name with its own value.
            string[] names = Enum.GetNames(typeof(ImageFilter));
            int[] values = (int[])Enum.GetValues(typeof(ImageFilter));
            ArrayList choices = new ArrayList(names.Length);

            for (int i = 0; i < names.Length; i++)
            {
                // The text key is the lowercased member name with the prefix imagefilter_, so a
                // member named Xyz looks up imagefilter_xyz.
                choices.Add(new DictionaryEntryEx(TextManager.Current["imagefilter_" + names[i].ToLowerInvariant()], (ImageFilter)values[i],
                                                  DictionaryEntryExStringType.None));
            }

            return choices;
        }

        private IList AvailableImageResolutions(IFieldDefinition fd, int position)
        {
            // The cast requires the element at Position to be a BackgroundLayerFileDefinitionData.
            BackgroundLayerFileDefinitionData bg = (BackgroundLayerFileDefinitionData)BackgroundLayerDefinitionManager.Elements()[Position];

            ImageSize[] imageSizes = bg.ImageResolutions;

            // A null resolution array gives an empty list rather than an error.
            int count = imageSizes == null ? 0 : imageSizes.Length;

            ArrayList arrayList = new ArrayList(count);

            for (int i = 0; i < count; i++)
            {
                // Key is the array index and Value the size's text; with three sizes, the keys are
                // 0, 1 and 2.
                DictionaryEntry de = new DictionaryEntry(i, imageSizes[i].ToString());
                arrayList.Add(de);
            }
            return arrayList;
        }


        #endregion

    }
}
