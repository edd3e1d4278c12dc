/*
 * Holds one ticked explorer node: its kind and both Guids are fixed at construction, and only the
 * tick state can change afterwards. The batch import dictionaries of the synchronizable list and
 * tree models hold items through this interface.
 */
using System;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	/// <summary>
	/// A node ticked in the engineering library explorer: its kind, the library and the reference
	/// it stands for.
	/// </summary>
	public interface ICheckedEngineeringLibraryItem
	{
		EngineeringLibraryExplorerTreeNodeType NodeType { get; }

		Guid LibraryGuid { get; }

		Guid ReferenceGuid { get; }

		bool Checked { get; set; }
	}

	public class CheckedEngineeringLibraryItem : ICheckedEngineeringLibraryItem
	{
		private readonly EngineeringLibraryExplorerTreeNodeType m_nodeType;
		private readonly Guid m_libraryGuid;
		private readonly Guid m_referenceGuid;
		/// <summary>
		/// Starts false, so a new item is unticked until Checked is set.
		/// </summary>
		private bool m_checked;

		public CheckedEngineeringLibraryItem(EngineeringLibraryExplorerTreeNodeType anodeType, Guid alibraryGuid, Guid areferenceGuid)
		{
			m_nodeType = anodeType;
			m_libraryGuid = alibraryGuid;
			m_referenceGuid = areferenceGuid;
		}

		public EngineeringLibraryExplorerTreeNodeType NodeType
		{
			get { return m_nodeType; }
		}

		public Guid LibraryGuid
		{
			get { return m_libraryGuid; }
		}

		public Guid ReferenceGuid
		{
			get { return m_referenceGuid; }
		}

		public bool Checked
		{
			get { return m_checked; }
			set { m_checked = value; }
		}
	}
}
