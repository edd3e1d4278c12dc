using System;
using Syrofen.Calculations.StormSewer;

namespace Syrofen.Calculations.Zendadex
{
	/// <summary>
	/// ISewerEngineDataLoader
	/// </summary>
	public interface ISewerEngineDataLoader : IEngineDataLoader, IDisposable
	{
		/// <summary>
		/// Gets the pattern data reader.
		/// </summary>
		/// <value>The pattern data reader.</value>
		IPatternDataReader PatternDataReader { get; }

		/// <summary>
		/// Gets or sets the progress.
		/// </summary>
		/// <value>The progress.</value>
		int Progress { get; set; }
	}
}
