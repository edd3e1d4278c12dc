/*
 * Produces a new editor-schema attribute named ClassPriority on each call; because equality goes
 * by name, all such instances are equal.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
    using Syrofen.Domain.DataExchange.IModel.Support;

    public class PriorityCustomAttributeFactory : CustomAttributeFactoryBase
    {
        public override ICustomAttribute CreateCustomAttribute()
        {
            return new CustomAttribute("ClassPriority", SchemaType.Editor);
        }
    }
}
