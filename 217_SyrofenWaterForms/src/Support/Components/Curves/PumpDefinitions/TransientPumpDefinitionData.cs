/*
 * Declares a source of pump curve choices drawn from a domain project, and names four ways a pump
 * calculation can be done.
 */
namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
	#region Using Directives

	using System.Collections;

	using Syrofen.Domain;
	using Syrofen.Domain.LibraryObjects;
	using Syrofen.Framework.Application;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;

	#endregion

	public interface ITransientPumpDefinitionData
	{
		IList GetCurveChoiceList(IDomainProject project);
	}

	public enum PumpCalculationType
	{
		Power,
		DesignPoint,
		Extended,
		MultiplePoint
	}
}
