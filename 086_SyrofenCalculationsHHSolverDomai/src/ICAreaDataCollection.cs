/*
 * Describes a list of ICAreaData items that can be read and written. Its Validate method takes a
 * field label, element type, id and scenario and returns a list of user notifications.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICAreaDataCollection : ICAreaDataList, System.Collections.Generic.IList<ICAreaData>, System.Collections.Generic.ICollection<ICAreaData>, System.Collections.Generic.IEnumerable<ICAreaData>, System.Collections.IEnumerable, IWriteable, IReadable
	{
		IList<IUserNotification> Validate(String fieldLabel, Int32 elementTypeID, Int32 id, Int32 scenarioID);
	}
}
