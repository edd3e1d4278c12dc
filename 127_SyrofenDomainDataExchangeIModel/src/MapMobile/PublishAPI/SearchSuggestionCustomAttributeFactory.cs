/*
 * Produces a new attribute named SearchSuggestion with the default Custom schema; SearchableItem
 * adds and removes it together with Searchable.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
    using Syrofen.Domain.DataExchange.IModel.Support;

    public class SearchSuggestionCustomAttributeFactory : CustomAttributeFactoryBase
    {
        public override ICustomAttribute CreateCustomAttribute()
        {
            return new CustomAttribute("SearchSuggestion");
        }
    }
}
