using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormDerivedEngine
{
	/// <summary>
	/// The Storm sewer Cumulative Graph calculation engine.
	/// </summary>
	public class StormDerivedNumericalEngine : NumericalEngineBase,IStormDerivedNumericalEngine
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StormDerivedNumericalEngine"/> class.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		/// <param name="numericalEngineTypeName">The numerical engine type name.</param>
		public StormDerivedNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName)
			: base(domainDataSet, numericalEngineTypeName)
		{
		}

		#region IStormDerivedNumericalEngine Members

		/// <summary>
		/// Sets the calculation options retriever.
		/// </summary>
		/// <param name="retriever">The retriever to use to acquire the calculation options when a derived calc is executed.</param>
		public void SetCalculationOptionsRetriever(ICalculationOptionsRetriever retriever)
		{
			((StormDerivedResultDataConnection)ResultDataConnection).CalculationOptionsRetriever = retriever;
		}

		#endregion

		#region INumericalEngine Members

		/// <summary>
		/// Creates a new <see cref="IResultDataConnection"/>
		/// </summary>
		/// <returns>A new <see cref="IResultDataConnection"/>.</returns>
		protected override IResultDataConnection NewResultDataConnection()
		{
			// SetCalculationOptionsRetriever casts ResultDataConnection to
			// StormDerivedResultDataConnection, so this must keep returning that type or the cast
			// throws. The retriever is therefore stored on the connection rather than on the
			// engine.
			return new StormDerivedResultDataConnection(DomainDataSet, this);
		}


		/// <summary>
		/// This numerical engine does not actually run anything.
		/// </summary>
		/// <param name="scenarios">The scenarios.</param>
		protected override void RunImpl(ModelingElementCollection scenarios)
		{

		}

		#endregion
	}
}
