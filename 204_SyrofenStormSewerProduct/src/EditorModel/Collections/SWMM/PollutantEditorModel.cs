using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

using Syrofen.StormSewerProduct.Adapting.Collections.SWMM;
using Syrofen.StormSewerProduct.EditorModel.Components;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
	#region Delegates
	//Pollutant and SupportElementManager delegates provided to allow the Adapting
	//library to be created without referencing the SWMM domain library.
	public delegate ISupportElementManager PollutantManagerDelegate();
	/// <summary>
	/// Returns the support element manager when it is needed, so the caller does not have to
	/// reference its type's library.
	/// </summary>
	public delegate ISupportElementManager SupportElementManagerDelegate();
	#endregion
}
