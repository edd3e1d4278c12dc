/*
 * Washoff functions: exponential is 0, rating curve 1 and EMC 2.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum WashoffFunctEnum
	{
		ExponentialFunctType,
		RatingCurveFunctType,
		EmcFunctType
	}
}
