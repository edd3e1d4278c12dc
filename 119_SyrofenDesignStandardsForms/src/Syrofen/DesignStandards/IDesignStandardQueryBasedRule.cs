/*
 * Extends a design-standard rule with a read-write DomainQueryElement, the query that this kind of
 * rule holds.
 */
namespace Syrofen.DesignStandards
{
    #region Using Directives
    
    using Syrofen.DesignStandards.Calculations;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Framework.Support;
    
    
    #endregion

    public interface IDesignStandardQueryBasedRule : IDesignStandardRule
    {
        /// <summary>
        /// Setting this replaces the rule's query.
        /// </summary>
        DomainQueryElement Query { get; set; }                          
    }
}
