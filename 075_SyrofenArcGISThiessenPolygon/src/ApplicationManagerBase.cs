namespace Syrofen.ArcGIS
{
	/// <summary>
	/// The project open in the GIS host: Project is the domain project behind it. (Declared nowhere in
	/// the tree; written from the callers of ApplicationManagerBase.GetInstance().CurrentProject.)
	/// </summary>
	public interface IArcGISProject
	{
		object Project { get; }
	}

	/// <summary>
	/// The GIS host integration's application manager. (Declared nowhere in the tree; written from
	/// its callers.)
	/// </summary>
	public interface IApplicationManager
	{
		IArcGISProject CurrentProject { get; }
	}

	/// <summary>
	/// The one application manager of the GIS host integration: the manager created last is the one
	/// GetInstance answers.
	/// </summary>
	public abstract class ApplicationManagerBase : IApplicationManager
	{
		private static IApplicationManager m_Instance;

		protected ApplicationManagerBase()
		{
			m_Instance = this;
		}

		public static IApplicationManager GetInstance()
		{
			return m_Instance;
		}

		public abstract IArcGISProject CurrentProject { get; }
	}
}
