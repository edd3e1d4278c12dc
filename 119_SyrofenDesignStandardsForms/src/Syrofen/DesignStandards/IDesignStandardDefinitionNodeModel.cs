/*
 * Extends a design-standard definition with the fields a hierarchical node needs: expansion state,
 * a parent id, a version and a node type.
 */
namespace Syrofen.DesignStandards
{
    using System;

    public interface IDesignStandardDefinitionNodeModel : IDesignStandardDefinition
    {
        bool Expanded{get; set;}
        string DomainElementTypeLabel { get; }
        int ParentId { get; set; }        
        int Version { get; set; }
        DesignStandardDefinitionNodeType DesignStandardDefinitionNodeType { get; set; }
    }
}
