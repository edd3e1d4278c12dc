using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.Exceptions;
using Bentley.EngineeringContent.Utility;

namespace Bentley.EngineeringContent.Storage
	{
	/// <summary>
	/// Cursor over a list. This can be a list of instances and/or references
	/// </summary>
	///	<forPublication/>
	public class SimpleListInstanceCursor : SimpleECInstanceCursor
		{
		#region Constructors

		/// <summary>
		/// ctor
		/// </summary>
		public SimpleListInstanceCursor ()
			: this (null)
			{
			}

		/// <summary>
		/// dtor
		/// </summary>
		~SimpleListInstanceCursor ()
			{
			// Finalizer path clears no references and only marks the cursor disposed.
			Dispose (false);
			}

		/// <summary>
		/// ctor
		/// </summary>
		public SimpleListInstanceCursor (IList<IECInstance> instances)
			{
			m_instances = instances;
			m_index = 0;
			}
		#endregion

		#region Organization
		/// <summary>
		/// Close 
		/// </summary>
		protected override void DoClose ()
			{
			m_instances = null;
			}

		/// <summary>
		/// Dispose
		/// </summary>
		protected override void Dispose (bool isDisposing)
			{
			// Guard keeps repeated Dispose calls from redoing local cleanup; base.Dispose below
			// still runs every time.
			if (!m_isDisposed)
				{
				if (isDisposing)	// if disposing then dispose all children
					{
					m_instances = null;
					}
				m_isDisposed = true;
				}
			base.Dispose (isDisposing);
			}
		#endregion

		#region Internal types and data
		bool						m_isDisposed;		// is disposed
		#endregion

		#region Functionality
		/// <summary>
		/// Read the next instance
		/// </summary>
		protected override IECInstance DoRead ()
			{
			// m_index only grows, so once past the end every later read returns null.
			if (m_index < m_instances.Count)
				return m_instances[m_index++];
			return null;
			}

		/// <summary>
		/// Read the next instance reference or 'deflate' the next instance
		/// </summary>
		protected override IECInstanceReference DoReadReference ()
			{
			if (m_index < m_instances.Count)
				{
				// Shares m_index with DoRead, so mixing Read and ReadReference calls walks one
				// position, never two.
				IECInstance inst = m_instances[m_index++];
				return new ECInstanceReference (inst.InstanceId, inst.ClassDefinition);
				}
			return null;
			}

		/// <summary>
		/// Get a count of the matches
		/// </summary>
		protected override int GetResultCount ()
			{
			// Total list size, not the count still unread: with five instances, after two reads
			// this still returns 5.
			return m_instances.Count;
			}
		#endregion

		#region Properties
		/// <summary>
		/// Instances to page through
		/// </summary>
		protected IList<IECInstance>	m_instances;

		/// <summary>
		/// Next index
		/// </summary>
		int							m_index;
		#endregion
		}

	/// <summary>
	/// Cursor over a list. This can be a list of instances and/or references
	/// </summary>
	/// This cursor can also forward calls to the retry tracking to a supplied base cursor.
	///	<forPublication/>
	public class SimpleListWorkingStateInstanceCursor : SimpleECWorkingStateInstanceCursor
		{
		#region Constructors

		/// <summary>
		/// ctor
		/// </summary>
		public SimpleListWorkingStateInstanceCursor ()
			: this (null)
			{
			}

		/// <summary>
		/// dtor
		/// </summary>
		~SimpleListWorkingStateInstanceCursor ()
			{
			Dispose (false);
			}

		/// <summary>
		/// ctor
		/// </summary>
		public SimpleListWorkingStateInstanceCursor (IList<IECInstance> instances)
			{
			m_instances = instances;
			m_index = 0;
			}

		/// <summary>
		/// ctor
		/// </summary>
		public SimpleListWorkingStateInstanceCursor (IECWorkingStateInstanceCursor srcCursor, IList<IECInstance> instances)
			{
			m_instances = instances;
			m_index = 0;
			// The source cursor is owned from here on: Close and Dispose both dispose it.
			m_srcCursor = srcCursor;
			}
		#endregion

		#region Organization
		/// <summary>
		/// Close 
		/// </summary>
		protected override void DoClose ()
			{
			// Close disposes the source too, so a closed cursor stops forwarding change-history
			// and state calls.
			if (m_srcCursor != null)
				m_srcCursor.Dispose ();
			// Nulled after disposal so a later Close or Dispose does not dispose it twice.
			m_srcCursor = null;
			m_instances = null;
			}

		/// <summary>
		/// Dispose
		/// </summary>
		protected override void Dispose (bool isDisposing)
			{
			if (!m_isDisposed)
				{
				if (isDisposing)	// if disposing then dispose all children
					{
					// Only on explicit disposal; from the finalizer the source may already have
					// been finalized itself.
					if (m_srcCursor != null)
						m_srcCursor.Dispose ();
					m_srcCursor = null;
					m_instances = null;
					}
				m_isDisposed = true;
				}
			base.Dispose (isDisposing);
			}
		#endregion

		#region Internal types and data

		bool						m_isDisposed;		// is disposed
		IECWorkingStateInstanceCursor	m_srcCursor;		// source cursor
		#endregion

		#region Functionality
		/// <summary>
		/// Read the next instance
		/// </summary>
		protected override IECInstance DoRead ()
			{
			if (m_index < m_instances.Count)
				return m_instances[m_index++];
			return null;
			}

		/// <summary>
		/// Read the next instance reference or 'deflate' the next instance
			/// </summary>
		protected override IECInstanceReference DoReadReference ()
			{
			// Same shared position as DoRead.
			if (m_index < m_instances.Count)
				{
				IECInstance inst = m_instances[m_index++];
				return new ECInstanceReference (inst.InstanceId, inst.ClassDefinition);
				}
			return null;
			}

		/// <summary>
		/// Get a count of the matches
			/// </summary>
		protected override int GetResultCount ()
			{
			// Whole list size, unaffected by how many instances were read.
			return m_instances.Count;
			}
		#endregion

		#region Properties
		/// <summary>
		/// Instances to page through
		/// </summary>
		protected IList<IECInstance>	m_instances;

		/// <summary>
		/// Next index
		/// </summary>
		int							m_index;
		#endregion

		#region IECWorkingStateInstanceCursor implementations
		/// <summary>
		/// Notify the cursor that change history for the instance should be retained
		/// </summary>
		public void RetainChangeHistory (IECInstance instance)
			{
			// With no source cursor, the history calls do nothing.
			if (m_srcCursor != null)
				m_srcCursor.RetainChangeHistory (instance);
			}

		/// <summary>
		/// Notify the cursor that change history for the instance should be retained
				/// </summary>
		public void RetainChangeHistory (IECInstanceReference instanceRef)
			{
			if (m_srcCursor != null)
				m_srcCursor.RetainChangeHistory (instanceRef);
			}

		/// <summary>
		/// Notify the cursor that all change history should be discarded
			/// </summary>
		public void ClearChangeHistory ()
			{
			if (m_srcCursor != null)
				m_srcCursor.ClearChangeHistory ();
			}
		
		/// <summary>
		/// Get the state for the instance
		/// </summary>
		public ECWorkingDataStates GetStateOf (IECInstance instance)
			{
			if (m_srcCursor != null)
				return m_srcCursor.GetStateOf (instance);

			// With no source cursor, every instance reports Undefined.
			return ECWorkingDataStates.States_Undefined;
			}

		/// <summary>
		/// Get the state for the reference
				/// </summary>
		public ECWorkingDataStates GetStateOf (IECInstanceReference instanceRef)
			{
			if (m_srcCursor != null)
				return m_srcCursor.GetStateOf (instanceRef);

			return ECWorkingDataStates.States_Undefined;
			}
		#endregion
		}
	}
