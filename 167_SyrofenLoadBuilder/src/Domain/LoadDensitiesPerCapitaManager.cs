/*
 * Keeps a list of LoadDensityPerCapita objects, each a load type string paired with a density, and
 * describes them to the framework as two fields. LoadType is a unitless string defaulting to
 * empty; Density is a double in GPD per capita with a positive-range validator, defaulting to 0.0.
 * The constructor calls SupportedFields so both fields exist before any lookup, and Field finds
 * them by name. NewElement builds elements from a string and a double.
 */
using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System;

namespace Syrofen.LoadBuilder.Domain
{
    public class LoadDensitiesPerCapitaManager : ObjectListManagerBase
    {
        public LoadDensitiesPerCapitaManager()
        {
            SupportedFields();
        }

        public override FieldCollection SupportedFields()
        {
            // The fields are built only on the first call while the collection is empty; calling
            // again returns the same instances and avoids a duplicate-key exception from
            // Hashtable.Add.
            if (FieldCollection.Count == 0)
            {
                IField field = new ObjectListAttributeModel(
                    new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LoadDensityPerCapita_LoadType, typeof (string),
                        null, Unit.None, null, LoadBuilderFieldNames.LoadDensityPerCapita_LoadType, null, null, string.Empty),
                    this, "LoadType");
                FieldCollection.Add(field);
                // Each field goes into the ordered collection and into the hashtable under its
                // Name, which is the key Field looks up.
                Fields.Add(field.Name, field);

                field = new ObjectListAttributeModel(
                    new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LoadDensityPerCapita_Density, typeof (double),
                        "capita", Unit.GPDPerCapita, NumericRangeValidater.Positive(),
                        LoadBuilderFieldNames.LoadDensityPerCapita_Density, null, null, 0.0),
                    this, "Density");
                FieldCollection.Add(field);
                Fields.Add(field.Name, field);
            }

            return FieldCollection;
        }

        public IField Field(string astringName)
        {
            // Returns null for a name that was never registered.
            return Fields.Contains(astringName) ? (IField) Fields[astringName] : null;
        }

        public void Clear()
        {
            Elements().Clear();
        }

        public override Type ElementType
        {
            get { return typeof(LoadDensityPerCapita); }
        }

        protected override object NewElement(params object[] aarrayArgs)
        {
            // Expects a string then a boxed double, e.g. ("Commercial", 80.0); a boxed int or a
            // missing second argument throws.
            return new LoadDensityPerCapita((string) aarrayArgs[0], (double) aarrayArgs[1]);
        }

        /// <summary>
        /// Empty, so no defaults are applied after an element is created.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {
        }

        #region Private data

        private IDictionary Fields
        {
            get { return m_hashtableFields; }
        }

        private FieldCollection FieldCollection
        {
            get { return m_collectionFields; }
        }

        /// <summary>
        /// Sized for the two fields created in SupportedFields.
        /// </summary>
        private IDictionary m_hashtableFields = new Hashtable(2);
        private FieldCollection m_collectionFields = new FieldCollection(2);

        #endregion
    }
}
