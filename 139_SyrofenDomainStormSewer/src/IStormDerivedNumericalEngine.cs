namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The storm-derived engine (102's StormDerivedNumericalEngine), which derives catchment and
	/// link results on request: a product's data set manager hands it the retriever of that
	/// product's calculation options.
	/// </summary>
	public interface IStormDerivedNumericalEngine
	{
		void SetCalculationOptionsRetriever(ICalculationOptionsRetriever retriever);
	}
}
