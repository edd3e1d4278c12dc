using System;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.Utility;

namespace Bentley.EngineeringContent.Storage
{
	/// <summary>
	/// Arguments passed to ECExecutingStateQuery events.
	/// </summary>
	[Serializable]
	public class ECExecutingStateQueryEventArgs : ECCancelableEventArgs
	{
		private ECWorkingDataStates m_dataState;
		/// <summary>
		/// Starts as null; a handler is expected to set it to return the query result.
		/// </summary>
		private IECWorkingStateInstanceCursor m_cursor;

		/// <summary>
		/// The data state that triggered the query.
		/// </summary>
		public ECWorkingDataStates DataState
		{
			get { return m_dataState; }
		}

		/// <summary>
		/// Workspace data store should set the cursor value in its ECExecutingStateQuery event handler to pass back the query result.
		/// </summary>
		public IECWorkingStateInstanceCursor Cursor
		{
			get { return m_cursor; }
			set { m_cursor = value; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dataState">The data state that triggered the query.</param>
		public ECExecutingStateQueryEventArgs(ECWorkingDataStates dataState)
		{
			m_dataState = dataState;
			// Stays null when no handler supplies a result, so readers must handle a null cursor.
			m_cursor = null;
		}
	}

	/// <summary>
	/// Args of ECPopulatedInstance event.
	/// </summary>
	[Serializable]
	public class ECPopulatedInstanceEventArgs : EventArgs
	{
		private IECInstance m_instance;

		/// <summary>
		/// The EC instance initialized with data before being handed out by the store.
		/// </summary>
		public IECInstance Instance
		{
			get { return m_instance; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="instance">The populated EC instance.</param>
		public ECPopulatedInstanceEventArgs(IECInstance instance)
		{
			// The instance may be null when the parameterless constructor is used.
			m_instance = instance;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public ECPopulatedInstanceEventArgs() : this(null)
		{
		}
	}
}
