/*
 * A project file that exposes its domain data set and data source; through this interface the
 * global user options can be set but not read.
 */
using Syrofen.Domain;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Represents a domain database 
    /// </summary>
    public interface IDomainDatabaseProjectFile : IProjectFile
    {
        Syrofen.Domain.IDomainDataSet DomainDataSet { get; }

        IDomainGlobalUserOptions DomainGlobalUserOptions { set; }
        IDataSource DomainDataSource { get; }
    }
}
