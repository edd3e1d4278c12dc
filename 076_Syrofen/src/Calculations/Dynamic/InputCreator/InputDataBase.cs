/*
 * Empty disposable type; its constructor and Dispose do nothing.
 */
using System;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class InputDataBase : IDisposable
	{
		public InputDataBase()
		{
		}
		public void Dispose()
		{
		}
	}
}
