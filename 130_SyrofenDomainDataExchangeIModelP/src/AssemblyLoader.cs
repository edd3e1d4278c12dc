/*
 * Attaches a resolver to the current AppDomain's AssemblyResolve event between Start and Stop;
 * because the resolver returns null, it supplies no assembly.
 */
#region Namespaces

using System;
using System.Reflection;

#endregion

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	internal class AssemblyLoader
	{
		public AssemblyLoader()
		{
		}

		public void Start()
		{
			AppDomain.CurrentDomain.AssemblyResolve +=
				new ResolveEventHandler( HandleAssemblyResolve );
		}

		public void Stop()
		{
			// A fresh delegate still removes the one added in Start, because delegates compare
			// equal by target and method.
			AppDomain.CurrentDomain.AssemblyResolve -=
				new ResolveEventHandler( HandleAssemblyResolve );
		}

		private Assembly HandleAssemblyResolve( Object sender, ResolveEventArgs args )
		{
			return null;
		}
	}
}
