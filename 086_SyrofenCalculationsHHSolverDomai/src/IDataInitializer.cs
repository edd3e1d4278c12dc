/*
 * Reports its calculation type and a table-output flag, and increments counts in a given
 * configuration.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IDataInitializer
	{
		CalculationType GetCalculationType();

		void IncrementCalculationCount(ICalculationTypeConfiguration configuration);

		bool GetTableOutput();
	}
}
