/*
 * Declares a disposable numerical engine that can validate a collection of scenarios.
 */
using System;

namespace Syrofen.Domain
{
    public interface IValidatingNumericalEngine : INumericalEngine, IDisposable
	{
		void Validate( ModelingElementCollection scenarios );
	}
}
