using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.Framework;
using Syrofen.Calculations.GVFSolver;

namespace Syrofen.Calculations.StormSewer
{
    //the validation of catchbasin
    public interface ICatchbasinValidation : IGravityStructureValidation, IElementValidation
    {
	    //validate a catchbasin whose element category type is calculation inlet
	    void ValidateCatalogInlet(int conduitId,int catalogInletId,bool isValidating);
	    //catchbasin grate length
	    void ValidateGrateLength(int catchbasinId,double grateLength,bool isValidating);
	    //catchbasin curb opening length
	    void ValidateCurbOpeningLength(int catchbasinId,double curbOpeningLength,bool isValidating);
	    //catchbasin grate clogging factor
	    void ValidateCloggingFactor(int catchbasinId,double grateCloggingFactor,bool isValidating);
	    //inlet in sag and percentage capture
	    void ValidateInletInSagAndPercentageCapture(int catchbasinId,GVFInlet inlet,double percentCapacity,bool isValidating);
    }
}
