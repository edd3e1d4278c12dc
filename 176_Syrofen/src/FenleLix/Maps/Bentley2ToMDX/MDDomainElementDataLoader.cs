/*
 * Generic base for the FenleLix element loaders. It fixes the read method to Subset, exposes the
 * factory as MDDataLoaderFactory, and keeps a list of fields that are checked against their
 * defaults for each element.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Framework.Adapting;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.User;


namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{

    public abstract class MDDomainElementDataLoader<T> : DomainElementDataLoaderBase<T> where T : FenleLixElement
    {

        public MDDomainElementDataLoader(DomainElementType domType, MDDataLoaderFactory factory)
            : base(domType, LoaderReadMethod.Subset, factory, true)
        {

        }

        /// <summary>
        /// The cast holds because the constructor accepts only an MDDataLoaderFactory.
        /// </summary>
        protected MDDataLoaderFactory MDFactory
        {
            get
            {
                return (MDDataLoaderFactory)Factory;
            }
        }

        List<FieldDefinition> _UnsupportedFieldDefinitions = new List<FieldDefinition>(); 
        public void AddUnsupportedField(FieldDefinition fieldDef)
        {
            _UnsupportedFieldDefinitions.Add(fieldDef); 
        }

        /// <summary>
        /// Calls Equals on each registered field's default to compare it with the element's value,
        /// so the default must not be null, and a value boxed as another type counts as different.
        /// Each mismatch posts one message with the element's ID, its type and the field label.
        /// </summary>
        public void ApplyUnsupportedFieldValidations(int elementID)
        {
            foreach (var fieldDef in _UnsupportedFieldDefinitions)
            {
                var val = GetFieldValue(fieldDef.Label, elementID);
                if (!fieldDef.DefaultValue.Equals(val))
                {
                    Factory.ValidationManager.ApplyMessage(MessageKeys.MDXUnSupportedFieldOutsideDefaultMessage, elementID, (int)MDFactory.DataManager.GetDomainElementTypeForID(elementID), fieldDef.Label);
                }
            }

        }
    }


}
