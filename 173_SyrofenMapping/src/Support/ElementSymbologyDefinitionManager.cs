/*
 * Base manager for symbology definition elements: it resolves a field-name descriptor to a
 * concrete IField through an IDomainElementManager, labels each new element from a localized text
 * resource, and adds a field-name field and a selection-set field after the inherited supported
 * fields. NewElement returns null here.
 */
using System.Globalization;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Support
{
    abstract public class ElementSymbologyDefinitionManager : ElementSymbologyChildManager
    {
        public ElementSymbologyDefinitionManager(int capacity, SymbologyDefinitionsManager symbologyDefinitionsManager) : base(capacity, symbologyDefinitionsManager)
        {
        }

        /// <summary>
        /// Picks the lookup by the descriptor's runtime type. Any other descriptor is matched by
        /// plain name, first against the manager's supported fields and then against its result
        /// fields. The first match wins, and null is returned when nothing matches.
        /// </summary>
        public IField FieldAt(FieldNameProperties fieldName, IDomainElementManager manager)
        {
            IField field = null;

            if (fieldName is ModelingElementFieldNameProperties)
            {
                field = manager.ModelingElementField(((ModelingElementFieldNameProperties)(fieldName)).Name);
            }
            else if (fieldName is DomainElementFieldNameProperties)
            {
                // Any exception from the alternative-field lookup gives null instead of
                // propagating to the caller.
                try
                {
                    field = manager.DomainDataSet.FieldManager.AlternativeField(
                        ((DomainElementFieldNameProperties)(fieldName)).Name,
                        ((DomainElementFieldNameProperties)(fieldName)).AlternativeTypeName,
                        manager.DomainElementType().Name,
                        0);
                }
                catch
                {
                    field = null;
                }
            }
            else if (fieldName is ResultFieldNameProperties)
            {
                try
                {
                    field = manager.ResultField(((ResultFieldNameProperties)(fieldName)).Name,
                        ((ResultFieldNameProperties)(fieldName)).RecordTypeName);
                }
                catch
                {
                    field = null;
                }
            }
            else
            {
                FieldCollection fields = manager.SupportedFields();

                int i;
                for (i = 0; i < fields.Count; i++)
                {
                    if (fields[i].Name == fieldName.Name)
                    {
                        // A name match on a domain element field is resolved again through
                        // AlternativeField using ids rather than names, so the raw supported field
                        // is not returned.
                        if (fields[i] is IDomainElementField)
                        {
                            return manager.DomainDataSet.FieldManager.AlternativeField(
                                fields[i].Name,
                                ((IDomainElementField)fields[i]).AlternativeType.Id,
                                manager.DomainElementType().Id,
                                0);
                        }
                        else
                        {
                            return fields[i];
                        }
                    }
                }

                // Reached only when no supported field matched, because each match above returns
                // at once.
                fields = manager.SupportedResultFields();

                for (i = 0; i < fields.Count; i++)
                {
                    if (fields[i].Name == fieldName.Name)
                    {
                        return fields[i];
                    }
                }
            }

            return field;
        }

        override protected void InitializeNewElement(int position)
        {
            IElementListManagerElement selctionSet = ElementAt(position);

            // The label number is the element ID plus one, so ID 0 gives "1". Invariant formatting
            // keeps the digits free of culture settings.
            int id = selctionSet.ID + 1;
            selctionSet.Label = TextManager.Current["hms.ElementSymbologyDefinitionManagerInitializeNewElementLabelDefinitionElementID", id.ToString(CultureInfo.InvariantCulture)];
        }

        override protected IElementListManagerElement NewElement()
        {
            return null;
        }

        override protected void InitializeSupportedFields()
        {
            // The base call runs first, so both symbology fields come after the inherited ones.
            base.InitializeSupportedFields();

            SupportedFields().Add(new ElementSymbologyFieldNameField(this));
            SupportedFields().Add(new ElementSymbologySelectionSetField(this));
        }
    }
}
