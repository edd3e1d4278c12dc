// Written for the build: the plug-in's application manager (namespace Syrofen.ArcGIS, which no part
// declares), with only the members the commands use. The GIS core's manager derives from it; the one
// made last is the one the commands reach through GetInstance().
using Syrofen.Framework.Application;

namespace Syrofen.ArcGIS
{
	/// <summary>The parent form the core shows its windows from inside the GIS host.</summary>
	public interface IParentFormSurrogate
	{
		IParentFormUIModel ParentFormUIModel { get; }
	}

	public abstract class ApplicationManagerBase
	{
		private static ApplicationManagerBase s_instance;

		protected ApplicationManagerBase()
		{
			s_instance = this;
		}

		public static ApplicationManagerBase GetInstance()
		{
			return s_instance;
		}

		public abstract IParentFormSurrogate ParentFormSurrogate { get; }

		public IProjectApplicationModel ApplicationModel
		{
			get
			{
				IParentFormSurrogate surrogate = ParentFormSurrogate;
				return surrogate == null || surrogate.ParentFormUIModel == null ? null : surrogate.ParentFormUIModel.ApplicationModel;
			}
		}
	}
}
