/*
 * Data input that validates itself, keeping fatal errors and warnings in separate lists; Validate
 * is told whether a compute run is underway.
 */
using System.Collections.Generic;

using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFormValidation : IDataInput
	{
		IList<IUserNotification> FatalErrorMessages
		{
			get;
		}
		IList<IUserNotification> WarningMessages
		{
			get;
		}
		void Validate(bool isComputing);
	}
}
