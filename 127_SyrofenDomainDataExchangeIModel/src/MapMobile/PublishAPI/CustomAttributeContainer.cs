/*
 * Holds a list of custom attributes that is created empty in the constructor and can't be
 * reassigned outside this class, so callers add and remove through the list itself.
 * CustomAttributesSpecified reports whether it has entries.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrofen.Domain.DataExchange.IModel.Support;

    public class CustomAttributeContainer : ICustomAttributeContainer
    {
        public CustomAttributeContainer()
        {
            this.CustomAttributes = new List<ICustomAttribute>();
        }

        public List<ICustomAttribute> CustomAttributes { get; private set; }

        public bool CustomAttributesSpecified
        {
            get
            {
                return this.CustomAttributes.Count > 0;
            }
        }
    }
}
