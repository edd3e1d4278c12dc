using System;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// Marks a type or member that code-coverage tools should leave out of their figures. It has
	/// no effect at run time.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false, AllowMultiple = false)]
	public sealed class ExcludeFromCodeCoverageAttribute : Attribute
	{
	}
}
