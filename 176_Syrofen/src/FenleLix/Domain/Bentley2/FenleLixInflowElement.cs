/*
 * Adds a single double Inflow value to the base element data.
 */
using System;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixInflowElement : FenleLixElement
    {
        public Double Inflow { get; set; }
    }
}
