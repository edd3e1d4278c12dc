/*
 * Provides a settings file whose storage element is a new TreeExpandedStateManager, built with the
 * fixed id 1 each time one is requested.
 */
using System;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Adapting
{
	public class TreeExpandedStateSettingsFile : SimpleSettingsFile
	{
		private static readonly Int32 SOLE_ID = 1;

		public TreeExpandedStateSettingsFile(String astringLabel, String astringFullPath) : base(astringLabel, astringFullPath) { }

		protected override IStorageElement NewStorageElement(object[] aarrayArg)
		{
			return new TreeExpandedStateManager(SOLE_ID);
		}
	}
}
