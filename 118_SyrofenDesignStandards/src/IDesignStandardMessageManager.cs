/*
 * The contract for a named, versioned collection of design standard messages tied to a domain data
 * set.
 */
using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.DesignStandards
{
  public interface IDesignStandardMessageManager
  {
    void Add(List<IDesignStandardMessage> messages);
    IDomainDataSet DomainDataSet { get; set; }
    int Id { get; }
    bool LazyRead { get; }
    int Version { get; }
    string Name { get; }
  }
}
