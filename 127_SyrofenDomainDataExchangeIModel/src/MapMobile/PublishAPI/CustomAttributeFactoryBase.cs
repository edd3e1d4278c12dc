/*
 * Base for factories that each build one preset attribute; the shown subclasses return a new
 * CustomAttribute with a fixed name and schema on every call.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
    using Syrofen.Domain.DataExchange.IModel.Support;

    public abstract class CustomAttributeFactoryBase : ICustomAttributeFactory
    {
        #region ICustomAttributeFactory Interface

        public abstract ICustomAttribute CreateCustomAttribute();

        #endregion
    }
}
