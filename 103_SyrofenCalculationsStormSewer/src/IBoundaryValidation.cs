/*
 * Declares outfall validation: one method checks an outfall's tailwater against its ground
 * elevation, and the other reports an invalid boundary condition type key.
 */
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormSewer
{
    //the validation of outfall and boundary condition
    public interface IBoundaryValidation : IElementValidation
    {
	    void ValidateTailWaterGroundElevation(int outfallId,double tailWater,double groundElevation,bool isValidating);
	    void CreateInvalidBoundaryConditionType(int outfallId,string boundaryConditionTypeKey,bool isValidating);
    }
}
