/*
 * Base for hydrology and hydraulics loaders: keeps the domain data set and engine input passed at
 * construction for subclasses, and exposes a notification list.
 */
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using System.Collections.Generic;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support
{
	/// <summary>
	/// This is the most basic, fundamental data loader for
	/// hydrology and hydraulics.
	/// </summary>
	public abstract class SupportDataLoaderBase
	{
		public SupportDataLoaderBase(IDomainDataSet domainDataSet, INumericalEngineInput engineInput)
		{
			DomainDataSet = domainDataSet;
			EngineInput = engineInput;

			// Starts empty; because the setter is private, callers add to this one list rather
			// than replacing it.
			UserNotifications = new List<IUserNotification>();
		}

		public IList<IUserNotification> UserNotifications { get; private set; }
		protected IDomainDataSet DomainDataSet { get; private set; }
		protected INumericalEngineInput EngineInput { get; private set; }
	}
}
