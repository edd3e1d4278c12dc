/*
 * The contract for a set of design standard definitions, which can be read from a storage stream
 * with a version. It is tied to a domain data set and carries its kind, name, id and editability.
 */
using System.Collections.Generic;
using Syrofen.Support.Storage;
using Syrofen.Domain;

namespace Syrofen.DesignStandards
{
  public interface IDesignStandardManager
  {
    void Add(List<IDesignStandardDefinition> definitions);
    void Read(IStorageReadStream astream, int aiVersion);
    List<IDesignStandardDefinition> DesignStandardDefinitions { get; set; }
    int Version { get; }
    IDomainDataSet DomainDataSet { get; set; }
    DesignStandardDefinitionManagerType ManagerType { get; }
    int Id { get; }
    bool LazyRead { get; }
    string Name { get; }
    bool IsEditable { get; }
    bool Expanded { get; }
  }
}
