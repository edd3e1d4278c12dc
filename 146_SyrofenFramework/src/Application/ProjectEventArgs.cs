namespace Syrofen.Framework.Application
{
	#region Using Directives

	using System;
	
	#endregion

	/// <summary>
	/// Summary description for ProjectEventArgs.
	/// </summary>
	public class ProjectEventArgs : EventArgs
	{
		private IProject m_iproject;
		/// <summary>
		/// Carries the project an open, close or change notification refers to; the project may be
		/// any IProject the raiser passes.
		/// </summary>
		public ProjectEventArgs(IProject aproject)
		{
			m_iproject = aproject;
		}

		public IProject Project
		{
			get {return m_iproject;}
		}

		// Whatever the sender of the event passes on with the project; null when it has nothing.
		public object ExtraProperty { get; set; }
	}

	/// <summary>
	/// Summary description for CancelProjectEventArgs.
	/// </summary>
	public class CancelProjectEventArgs : ProjectEventArgs
	{
		private bool m_boolCancel;
		/// <summary>
		/// Cancel starts false, so a handler that does nothing lets the operation go ahead.
		/// </summary>
		public CancelProjectEventArgs(IProject aproject):base(aproject)
		{
			m_boolCancel = false;
		}

		/// <summary>
		/// Any handler may set this to true; nothing here resets it once set.
		/// </summary>
		public bool Cancel
		{
			get{return m_boolCancel;}
			set{m_boolCancel = value;}
		}
	}

	/// <summary>
	/// Summary description for ChangedProjectEventArgs.
	/// </summary>
	public class ChangedProjectEventArgs : ProjectEventArgs
	{
		private IProject m_iprojectOld;
		/// <summary>
		/// The current project goes to the base Project property and the previous one to
		/// OldProject, so handlers compare the two.
		/// </summary>
		public ChangedProjectEventArgs(IProject aprojectCurrent,IProject aprojectOld):base(aprojectCurrent)
		{
			m_iprojectOld = aprojectOld;
		}

		public IProject OldProject
		{
			get {return m_iprojectOld;}
		}
	}
}
