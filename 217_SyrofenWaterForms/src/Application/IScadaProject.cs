/*
 * Describes a labeled project that reports whether it holds classic SCADA data.
 */
namespace Syrofen.Water.Forms.Application
{
	#region Using Directives


	using Syrofen.Domain;
	using Syrofen.Framework.Application;
	using Syrofen.Support.Support;

	#endregion

	public interface IScadaProject : IProject, ILabeled
	{
		bool HasClassicSCADAData { get;}
	}
}
