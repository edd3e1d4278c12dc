/*
 * Declares the invert and ground-elevation lookups that LinkHelper calls on whichever node helper
 * matches a bounding node's type.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.GravityDerived.Support
{
    public abstract class NodeHelper : DomainElementHelper
	{
        public NodeHelper(IDomainDataSet dataSet)
            :base(dataSet) { }

        public abstract double GetInvert(int elementID, int physID);
        public abstract double GetGroundElevation(int elementID, int physID);
	}
}
