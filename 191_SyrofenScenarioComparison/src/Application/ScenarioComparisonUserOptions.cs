/*
 * Buffers edits to the difference colour: the value is copied from the global user options at
 * construction, changed through DifferenceColor, and written back only by Commit. Changes are lost
 * if Commit is never called.
 */
namespace Syrofen.ScenarioComparison.Application
{


	using Syrofen.Support.Support;

	using Syrofen.Framework.Application;

	
	public class ScenarioComparisonUserOptions
	{
		DrawingColor cacheDifferenceColor;

		IGlobalUserOptions globalUserOptions;

		public ScenarioComparisonUserOptions(Syrofen.Framework.Application.IGlobalUserOptions globalUserOptions)
		{
			this.globalUserOptions = globalUserOptions;

			this.cacheDifferenceColor = this.GlobalUserOptions.DifferenceBack;
		}

		#region Methods

		/// <summary>
		/// Copies the buffered colour into the global options; before this call, the global value
		/// keeps what it had at construction.
		/// </summary>
		public void Commit()
		{
			this.GlobalUserOptions.DifferenceBack = this.cacheDifferenceColor;
		}


		#endregion

		#region Properties

		public DrawingColor DifferenceColor
		{
			get
			{
				return this.cacheDifferenceColor;
			}

			set
			{
				this.cacheDifferenceColor = value;
			}
		}

		#endregion

		IGlobalUserOptions GlobalUserOptions
		{
			get
			{
				return this.globalUserOptions;
			}
		}
	}
}
