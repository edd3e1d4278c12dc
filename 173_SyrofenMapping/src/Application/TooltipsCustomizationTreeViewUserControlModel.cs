/*
 * Provides a docked panel model that lazily owns a tooltip customization tree editor model. On
 * Dispose it commits that model and then releases it. NewCustomizationFormModel turns the tree's
 * selected node into an editor form model for the workspace element that the node names. The panel
 * ignores project open, change and close events and offers no property grid model. It also lists
 * the domain element type IDs of the current project.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Framework.Manager;


namespace Syrofen.Mapping.Application
{
	public class TooltipsCustomizationTreeViewUserControlModel : SyrofenDockingUserControlModel
	{
		#region Private fields

		TooltipsCustomizationTreeEditorModel m_treeEditorModelTooltips;
		#endregion

		#region Constructors

		public TooltipsCustomizationTreeViewUserControlModel(IDomainApplicationModel aapplicationModel)
			: base("TooltipCustomizationTreeViewUserControlModel", aapplicationModel)
		{
		}
		#endregion

		#region Event Handlers

		//- ISyrofenForm
		public override void Dispose()
		{
			// The field is tested rather than the property, so disposing a panel whose tree was
			// never shown does not create a tree model only to throw it away.
			if (m_treeEditorModelTooltips != null)
			{
				//- This must be done before the Dispose so that the tree node model can save the check state.

				TooltipsCustomizationTreeEditorModel.Commit();

				m_treeEditorModelTooltips.Dispose();
			}

      // Clearing the field means a later read of the property builds a new tree model instead of
      // returning the disposed one.
      m_treeEditorModelTooltips = null;

			base.Dispose();
		}

		#endregion

		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			return null;
		}

		#region Project manager event handlers

		public override void HandleProjectOpened(ProjectEventArgs e)
		{
		}

		public override void HandleProjectChanged(ProjectEventArgs e)
		{
		}

		public override void HandleProjectClosed(ProjectEventArgs e)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The selected node supplies both the workspace manager and the element ID, so the element
		/// comes from whichever manager (project, shared or factory) that node belongs to.
		/// Identifier is cast to int before the lookup.
		/// </summary>
		public TooltipsCustomizationEditorFormModel NewCustomizationFormModel()
		{
			TooltipsCustomizationTreeNodeModelBase treeNodeModel = (TooltipsCustomizationTreeNodeModelBase)TooltipsCustomizationTreeEditorModel.SelectedNodeModel;

      IWorkspaceTooltipsElement tooltipCustomization = ((IWorkspaceTooltipsElement)treeNodeModel.TooltipsWorkspaceManager.Element((int)treeNodeModel.Identifier));

			return new TooltipsCustomizationEditorFormModel(tooltipCustomization);
		}

		#endregion

		#region Properties

		public TooltipsCustomizationTreeEditorModel TooltipsCustomizationTreeEditorModel
		{
			get
			{
				// Built on the first read with a null first argument and the domain application
				// model and project manager; later reads return the same instance until Dispose
				// clears it.
				if (m_treeEditorModelTooltips == null)
					m_treeEditorModelTooltips = new TooltipsCustomizationTreeEditorModel(null, DomainApplicationModel, DomainApplicationModel.ProjectManager);

				return m_treeEditorModelTooltips;
			}
		}

    /// <summary>
    /// Gets the collections of DomainElementTypeIDs in the current DomainDataSetType 
    /// </summary>
    public HmIDCollection DomainElementTypeIDs
    {
      get
      {
        // A new collection is built on each read, sized to the type count and filled in the order
        // the data set type enumerates its element types.
        DomainElementTypeCollection domainTypes = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainDataSetType().DomainElementTypes();
        HmIDCollection ret = new HmIDCollection(domainTypes.Count);
        foreach (IDomainElementType source in domainTypes)
        {
          ret.Add(source.Id);
        }

        return ret;
      }
    }

    public Support.IMappingApplicationModel MappingApplicationModel
    {
      get
      {
        return (Support.IMappingApplicationModel)ApplicationModel;
      }
    }

		#endregion
	}
}
