using System.Resources;

namespace Bentley.Map.Mobile.DgnECPlugin
{
	/// <summary>
	///  Localization Resource Wrapper Class; exposes the Res resources.
	/// </summary>
	internal class Res
	{
		/// <summary>Don't create any instances; The class has only static members.</summary>
		internal Res() {}

		/// <summary> Accessor for the ResourceManager instance used by this class. </summary>
		static public ResourceManager ResManager
		{
			// Created on first access. The base name must match the resource embedded in this
			// assembly, or string lookups fail.
			get
			{	
				if (ReferenceEquals (s_resourceManager, null))
					s_resourceManager = new ResourceManager ("BentleyMapMobileDgnECPlugin.Res", typeof (Res).Assembly);

				return s_resourceManager;
			}
		}

        private static ResourceManager s_resourceManager;
	}
}
