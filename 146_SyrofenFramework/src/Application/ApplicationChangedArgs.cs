/*
 * Event arguments that carry the kind of application change that happened, plus an optional data
 * object; both are fixed at construction and can only be read afterwards.
 */
namespace Syrofen.Framework.Application
{
	#region Using Directives

	using System;
	
	#endregion

	/// <summary>
	/// Summary description for ApplicationChangedArgs.
	/// </summary>
	public class ApplicationChangedArgs : EventArgs
	{
		#region Private Properties
		private ApplicationChangeType m_applicationchangetype;
		private object m_objectData;
		#endregion

		/// <summary>
		/// Chains to the two-argument constructor with null, so Data is null for changes created
		/// this way.
		/// </summary>
		public ApplicationChangedArgs(ApplicationChangeType achangetype) : this(achangetype, null)
		{
		}

		public ApplicationChangedArgs(ApplicationChangeType achangetype, object aoData)
		{
			m_applicationchangetype = achangetype;
			m_objectData = aoData;
		}

		#region Data

		public ApplicationChangeType ChangeType
		{
			get {return m_applicationchangetype;}
		}

		public object Data
		{
			get {return m_objectData;}
		}
		#endregion
	}
}
