/*
 * Carries a background layer change to event handlers: the parent tree node model and the change
 * type, both set once in the constructor and exposed through read-only properties.
 */
using System;

using Syrofen.Drawing.Control.Adapting;

namespace Syrofen.Drawing.Control.Application
{

	public class BackgroundLayerEventArgs : EventArgs
	{
		#region VARIABLES

		private BackgroundLayerTreeNodeModel m_ParentNodeModel;
		private BackgroundLayerChangeType m_ChangeType;

		#endregion VARIABLES

		#region CONSTRUCTOR

		/// <summary>
		/// The object reference passed as aelement is accepted, but only the parent and change type
		/// are kept.
		/// </summary>
		public BackgroundLayerEventArgs(object aelement, BackgroundLayerTreeNodeModel aparent, BackgroundLayerChangeType achangeType)
		{
			m_ParentNodeModel = aparent;
			m_ChangeType = achangeType;
		}

		#endregion CONSTRUCTOR

		#region EVENTS

		public BackgroundLayerTreeNodeModel ParentTreeNodeModel
		{
			get
			{
				return m_ParentNodeModel;
			}
		}

		public BackgroundLayerChangeType ElementSymbolgyChangeType
		{
			get
			{
				return m_ChangeType;
			}
		}



		#endregion EVENTS
	}
}
