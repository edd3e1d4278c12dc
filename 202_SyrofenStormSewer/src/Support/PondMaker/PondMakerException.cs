/*
 * Defines the pond maker error codes and an exception that carries one of them, plus an optional
 * text parameter. The message is not fixed when the exception is created. Each time Message is
 * read, it looks up localized text under the key "PM." followed by the code's name in
 * TextManager.Current. The parameter is passed to that lookup when one was supplied.
 */
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.PondMaker
{
	public enum PondMakerExceptionEnum
	{
		SizeMustBeSet,
		VertexAlreadyExistsAt,
		BankRatesAreIncompleteIncomparisonWithTheGiven,
		SlopeNotDefinedForTheGivenHorizontalDistance,
		ThereAreNoMissingTrialsInThisBankRateSetComparedWith,
		FWSElevationIsHigherThanTheTopOfTheBank,
		LastSegmentBackToTheFirstElevationPointCanNotBeRemoved,
		NoTargetPeakOutflowRateSet,
		MissingTrialsExistWhichAreRequiredToComputeTheTargetOutflow,
		ThePreviousTrialHasNoHeadValues,
		StormInflowStormOutflowLoadDiff99OrNotANumberInPreviousTrial,
		ExceededTheAllowedNumberOfTrials100,
        StormInflowIsZero,
        LoadInIsNotGreaterThanLoadOut,
        PreProcessingHasFailed,
        ToleranceRangeMinimumMustBeLessThanMaximum,
        NegativeAreaCalculated,
        StandardStepFailedToProducePositiveResult,
        NotEnoughPonds,
	}

	/// <summary>
	/// Summary description for PondMakerException.
	/// </summary>
	public class PondMakerException : System.ApplicationException
	{
		#region constructor
        /// <summary>
        /// The base message is left empty because the Message override builds the text on demand.
        /// </summary>
        public PondMakerException(Syrofen.StormSewer.PondMakerExceptionEnum exceptionType, string optionalMessageParameter)
            : base(string.Empty)
		{
            m_ExceptionType = exceptionType;
            m_OptionalMessageParameter = optionalMessageParameter;
		} 
        /// <summary>
        /// Leaves the parameter null, which sends Message down the lookup without a parameter.
        /// </summary>
        public PondMakerException(Syrofen.StormSewer.PondMakerExceptionEnum exceptionType)
            : base(string.Empty)
        {
            m_ExceptionType = exceptionType;
        } 
		#endregion 
		
		#region Property Handling
		public Syrofen.StormSewer.PondMakerExceptionEnum ExceptionType { get{return m_ExceptionType;} } 
		#endregion
		
		#region Message Override

		public override string Message
		{
			get
			{
				// Only null selects the plain lookup; an empty string still takes the
				// parameterized path.
				if (m_OptionalMessageParameter != null)
                {
                    // For example, NotEnoughPonds with parameter "3" looks up the key
                    // "PM.NotEnoughPonds" with "3" as its argument.
                    return TextManager.Current["PM." + m_ExceptionType.ToString(), m_OptionalMessageParameter];
                }
                else
                {
                    return TextManager.Current["PM." + m_ExceptionType.ToString()];
                }
			}
		}
		#region Data
        Syrofen.StormSewer.PondMakerExceptionEnum m_ExceptionType;
        private string m_OptionalMessageParameter;
		#endregion
		#endregion
	}
}
