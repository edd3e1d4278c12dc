using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Application
{
	/// <summary>
	/// The model of the engineering libraries dialog: which library types the explorer tree shows,
	/// whether the libraries may be edited or only picked from, which kinds of node may be picked,
	/// and what was picked.
	/// </summary>
	public class EngineeringLibraryEditorFormModel : SyrofenFormModel
	{
		#region Fields

		protected EngineeringLibraryExplorerControlModel m_controlmodelEngineeringLibraryTree;

		private readonly bool m_boolIsReadOnly;
		private readonly string[] m_engineeringLibraryTypeNames;
		private readonly EngineeringLibraryExplorerTreeNodeType[] m_nodeTypesToSelect;
		private readonly string m_engineeringReferenceLabelToPreselect;
		private readonly SupportElementEventChannel m_supportElementEventChannel = new SupportElementEventChannel();

		private object m_selectedEngineeringElement;
		private IEngineeringLibrary m_selectedEngineeringLibrary;

		#endregion

		#region Constructors

		public EngineeringLibraryEditorFormModel(IApplicationModel aapplicationmodel, bool aboolIsReadOnly, string[] astringEngineeringLibraryTypeNames, EngineeringLibraryExplorerTreeNodeType[] aarrayNodeTypesToSelect)
			: this(aapplicationmodel, aboolIsReadOnly, astringEngineeringLibraryTypeNames, aarrayNodeTypesToSelect, string.Empty)
		{
		}

		/// <summary>
		/// A list holding the one name null shows every library type of the product.
		/// </summary>
		public EngineeringLibraryEditorFormModel(IApplicationModel aapplicationmodel, bool aboolIsReadOnly, string[] astringEngineeringLibraryTypeNames, EngineeringLibraryExplorerTreeNodeType[] aarrayNodeTypesToSelect, string astringEngineeringReferenceLabelToPreselect)
			: base("EngineeringLibraryEditorFormModel", aapplicationmodel)
		{
			m_boolIsReadOnly = aboolIsReadOnly;
			m_engineeringLibraryTypeNames = astringEngineeringLibraryTypeNames;
			m_nodeTypesToSelect = aarrayNodeTypesToSelect ?? new EngineeringLibraryExplorerTreeNodeType[0];
			m_engineeringReferenceLabelToPreselect = astringEngineeringReferenceLabelToPreselect;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Created on first use; subclasses supply their product's explorer model.
		/// </summary>
		public virtual EngineeringLibraryExplorerControlModel EngineeringLibraryControlModel
		{
			get
			{
				if (m_controlmodelEngineeringLibraryTree == null)
				{
					m_controlmodelEngineeringLibraryTree = new EngineeringLibraryExplorerControlModel(NewEngineeringLibraryExplorerTreeEditorModel(), ApplicationModel, SupportElementEventChannel);
				}

				return m_controlmodelEngineeringLibraryTree;
			}
		}

		/// <summary>
		/// True when the dialog is for picking from the libraries rather than editing them.
		/// </summary>
		public bool IsReadOnly
		{
			get { return m_boolIsReadOnly; }
		}

		public EngineeringLibraryExplorerTreeNodeType[] NodeTypeToSelect
		{
			get { return m_nodeTypesToSelect; }
		}

		/// <summary>
		/// Carries the changes made to library elements in the dialog.
		/// </summary>
		public SupportElementEventChannel SupportElementEventChannel
		{
			get { return m_supportElementEventChannel; }
		}

		/// <summary>
		/// The picked engineering reference, folder element or library.
		/// </summary>
		public object SelectedEngineeringElement
		{
			get { return m_selectedEngineeringElement; }
			set { m_selectedEngineeringElement = value; }
		}

		public IEngineeringLibrary SelectedEngineeringLibrary
		{
			get { return m_selectedEngineeringLibrary; }
			set { m_selectedEngineeringLibrary = value; }
		}

		/// <summary>
		/// Guid.Empty while no library is picked.
		/// </summary>
		public Guid SelectedEngineeringLibraryGuid
		{
			get { return m_selectedEngineeringLibrary == null ? Guid.Empty : m_selectedEngineeringLibrary.Guid; }
		}

		#endregion

		#region Methods

		public override void Dispose()
		{
			if (m_controlmodelEngineeringLibraryTree != null)
			{
				m_controlmodelEngineeringLibraryTree.Dispose();
				m_controlmodelEngineeringLibraryTree = null;
			}
			base.Dispose();
		}

		/// <summary>
		/// The explorer tree over the product's libraries of the chosen types, editable unless the
		/// dialog is for picking.
		/// </summary>
		protected EngineeringLibraryExplorerTreeEditorModel NewEngineeringLibraryExplorerTreeEditorModel()
		{
			return new EngineeringLibraryExplorerTreeEditorModel(null,
				DomainApplicationModel.DomainElementEventChannel,
				IsReadOnly,
				(HmiProductBeta)ApplicationDescription.HmiProduct,
				m_engineeringLibraryTypeNames,
				ApplicationModel,
				new TreeExpandedStateManager(TreeExpandedStateID.Libraries),
				m_engineeringReferenceLabelToPreselect);
		}

		#endregion
	}
}
