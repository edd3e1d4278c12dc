/*
 * Joins the criteria in a list with one And or Or operator, and is itself a criteria.
 */
using System.Collections.Generic;

using Bentley.EngineeringContent.Geometry;
using System.Collections;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    public interface IECCompoundCriteria : IECCriteria
    {
        ECCombinationOperations CombinationOperator { get; set; }
        IList CriteriaList { get; }
        new IECCompoundCriteria Clone ();
    }
}
