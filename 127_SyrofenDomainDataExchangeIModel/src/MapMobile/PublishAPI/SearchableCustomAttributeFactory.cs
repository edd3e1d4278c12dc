/*
 * Produces a new Custom-schema attribute named Searchable, the name SearchableItem.Searchable
 * checks for.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
    using Syrofen.Domain.DataExchange.IModel.Support;

    public class SearchableCustomAttributeFactory : CustomAttributeFactoryBase
    {
        public override ICustomAttribute CreateCustomAttribute()
        {
            return new CustomAttribute("Searchable");
        }
    }
}
