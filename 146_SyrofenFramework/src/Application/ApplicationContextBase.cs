
/*
 * Application context holding a mode fixed at construction and an AutoCAD-observing flag that
 * stays writable afterwards.
 */
namespace Syrofen.Framework.Application
{
	public class ApplicationContextBase:IApplicationContext
	{
		//#region member variables
		ApplicationMode m_applicationmode;
		bool m_boolAutoCADObserving;
		//#endregion 

		//#region constructor
		public ApplicationContextBase(ApplicationMode amode):this(amode,false)
		{
	
		}

		public ApplicationContextBase(ApplicationMode amode, bool aboolAutoCADObserving)
		{
			m_applicationmode = amode;
			m_boolAutoCADObserving = aboolAutoCADObserving;
		}
		//#endregion constructor

		//#region properties
		public ApplicationMode ApplicationMode
		{
			get { return m_applicationmode; }
		}

		/// <summary>
		/// The only mutable state; the mode has no setter.
		/// </summary>
		public bool IsAutoCADObserving
		{
			get
			{
				return m_boolAutoCADObserving;
			}
			set
			{
				m_boolAutoCADObserving = value;
			}
		}
		//#endregion properties
	}
}
