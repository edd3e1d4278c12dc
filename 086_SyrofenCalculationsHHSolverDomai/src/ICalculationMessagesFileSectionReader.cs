/*
 * Reads a section of calculation messages and returns fatal errors, warnings and info
 * notifications as three separate lists.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICalculationMessagesFileSectionReader : IFileSectionReader, IFileSection
	{
		IList<ICalculationUserNotification> ReadFatalErrorMessages();
		IList<ICalculationUserNotification> ReadWarningMessages();
		IList<ICalculationUserNotification> ReadInfoMessages();
	}
}
