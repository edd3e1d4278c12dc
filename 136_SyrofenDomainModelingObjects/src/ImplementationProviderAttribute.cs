using System;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Names, on a concrete class, the creator type that stands for it as the implementation of
	/// an interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ImplementationProviderAttribute : Attribute
	{
		private readonly Type creatorType;

		public ImplementationProviderAttribute(Type creatorType)
		{
			this.creatorType = creatorType;
		}

		public Type CreatorType
		{
			get { return creatorType; }
		}
	}

	/// <summary>
	/// Stands for TImplementation as the implementation of TInterface.
	/// </summary>
	public sealed class ImplementationCreator<TImplementation, TInterface>
	{
	}
}
