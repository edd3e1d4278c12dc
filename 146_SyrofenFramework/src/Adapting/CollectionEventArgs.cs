/*
 * Event arguments that carry the application model to collection editor models when they are
 * created.
 */
using System;

using Syrofen.Framework.Application;

namespace Syrofen.Framework.Adapting
{
	public class CollectionEventArgs : EventArgs
	{
		public CollectionEventArgs(IApplicationModel applicationModel)
		{
			ApplicationModel = applicationModel;
		}

		public IApplicationModel ApplicationModel
		{ 
			get; private set;
		}
	}
}
