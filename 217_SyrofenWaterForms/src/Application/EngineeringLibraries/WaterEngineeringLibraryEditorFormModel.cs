/*
 * Edits engineering libraries for the water product and carries an optional transient pump
 * definition object down to the explorer control model. Every constructor funnels into the last
 * one, which fills in defaults, stores the pump data and then turns tree checkboxes on or off for
 * batch mode. The explorer control model is created lazily on first access and cached, so it keeps
 * whatever pump data is stored at that moment.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Application.EngineeringLibraries;

namespace Syrofen.Water.Forms.Application.EngineeringLibraries
{
	public class WaterEngineeringLibraryEditorFormModel : EngineeringLibraryEditorFormModel
	{
		#region Fields

		/// <summary>
		/// Stays null unless the six-argument constructor receives a value, and is read only when
		/// the explorer control model is first created.
		/// </summary>
		private ITransientPumpDefinitionData m_itransientPumpDefinitionData;
		#endregion

		#region Constructors

		/// <summary>
		/// Defaults to editable, a library type name array holding a single null entry, no node
		/// types to select and no transient pump data.
		/// </summary>
		public WaterEngineeringLibraryEditorFormModel(IApplicationModel aapplicationmodel, bool useBatchMode)
			: this(aapplicationmodel, false, null, useBatchMode)
		{
		}

		public WaterEngineeringLibraryEditorFormModel(
			IApplicationModel aapplicationmodel,
			bool aboolIsReadOnly,
			string astringEngineeringLibraryTypeName, 
            bool useBatchMode
			)
			: this(aapplicationmodel, aboolIsReadOnly, new string[] { astringEngineeringLibraryTypeName }, new EngineeringLibraryExplorerTreeNodeType[0], useBatchMode)
		{
		}

		public WaterEngineeringLibraryEditorFormModel(
			IApplicationModel aapplicationmodel,
			bool aboolIsReadOnly,
			string astringEngineeringLibraryTypeName,
			EngineeringLibraryExplorerTreeNodeType[] aarrayNodeTypesToSelect, 
            bool useBatchMode)
			: this(aapplicationmodel, aboolIsReadOnly, new string[] { astringEngineeringLibraryTypeName }, aarrayNodeTypesToSelect,
                    useBatchMode)
		{
		}

		public WaterEngineeringLibraryEditorFormModel(
			IApplicationModel aapplicationmodel,
			bool aboolIsReadOnly,
			string[] astringEngineeringLibraryTypeNames,
			EngineeringLibraryExplorerTreeNodeType[] aarrayNodeTypesToSelect, 
            bool useBatchMode)
			: this(aapplicationmodel, aboolIsReadOnly, astringEngineeringLibraryTypeNames, aarrayNodeTypesToSelect,
                    useBatchMode, null)
		{
		}

		public WaterEngineeringLibraryEditorFormModel(
			IApplicationModel aapplicationmodel,
			bool aboolIsReadOnly,
			string[] astringEngineeringLibraryTypeNames,
			EngineeringLibraryExplorerTreeNodeType[] aarrayNodeTypesToSelect,
            bool useBatchMode,
            ITransientPumpDefinitionData itransientPumpDefinition
			)
			: base(aapplicationmodel, aboolIsReadOnly, astringEngineeringLibraryTypeNames, aarrayNodeTypesToSelect)
		{
            // This has to be assigned before the next statement: reading
            // EngineeringLibraryControlModel there creates and caches the explorer model, which
            // captures this field, so assigning it afterwards would leave the explorer holding
            // null pump data.
            m_itransientPumpDefinitionData = itransientPumpDefinition;

            // set batch check mode
            EngineeringLibraryControlModel.TreeEditorModel.SetSupportsCheckBoxes(useBatchMode);
		}

		#endregion

		#region Properties

		public override EngineeringLibraryExplorerControlModel EngineeringLibraryControlModel
		{
			get
			{
				if (m_controlmodelEngineeringLibraryTree == null)
				{
					// Cached in the base class field, so later reads return this same instance.
					m_controlmodelEngineeringLibraryTree = new WaterEngineeringLibraryExplorerControlModel(NewEngineeringLibraryExplorerTreeEditorModel(), DomainApplicationModel, SupportElementEventChannel, m_itransientPumpDefinitionData);
				}

				return m_controlmodelEngineeringLibraryTree;
			}
		}

		#endregion
	}
}
