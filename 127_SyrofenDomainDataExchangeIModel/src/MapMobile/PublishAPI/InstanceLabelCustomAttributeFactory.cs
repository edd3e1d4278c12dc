/*
 * Produces a new standard-schema attribute named InstanceLabelSpecification, the name
 * RemoveInstanceLabelFromFeature looks for on a feature.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
    using Syrofen.Domain.DataExchange.IModel.Support;

    public class InstanceLabelCustomAttributeFactory : CustomAttributeFactoryBase
    {
        public override ICustomAttribute CreateCustomAttribute()
        {
            return new CustomAttribute("InstanceLabelSpecification", SchemaType.Standard);
        }
    }
}
