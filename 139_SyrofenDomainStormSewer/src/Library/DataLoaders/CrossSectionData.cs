/*
 * Holds a cross-section's rise and invert on top of the shared element data.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{ 
    public class CrossSectionData : ElementDataBase, ICrossSectionData
    {
        public double Rise { get; set; }
        public double Invert { get; set; }
    }    
}
