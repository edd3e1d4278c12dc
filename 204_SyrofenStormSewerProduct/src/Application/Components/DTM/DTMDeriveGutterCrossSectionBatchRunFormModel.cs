/*
 * Runs a batch update of gutter cross sections from a terrain model over a chosen scope of
 * gutters. Begin snapshots four derivation settings and Cancel writes them back, so edits made
 * through the lazily created editor model only stick when the form is confirmed.
 * RunUpdateGutterCrossSections works in four steps: it picks the source terrain model, gathers
 * gutter ids for the scope, keeps only gutters whose active-topology flag is true, and hands them
 * to an update action. HasElementSelected caches the selection, which the current-selection scope
 * later reuses.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.Actions.Tools;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewerProduct.Application.Components.DTM
{
	public class DTMDeriveGutterCrossSectionBatchRunFormModel : SyrofenFormModel
	{
		/// <summary>
		/// These three constants are the field name, field type and element type used together to
		/// look up the active-topology flag on gutters. Every gutter query below keeps only
		/// elements where this flag is true.
		/// </summary>
		const string ActiveTopologyIsActiveFieldName = "HMIActiveTopologyIsActive";
		const int ActiveTopologyIsActiveFieldType = 3;
		const int GutterElementTypeId = 10;

		DTMSettingElementManager m_currentElement;
		DTMDeriveGutterCrossSectionBatchRunEditorModel m_editorModel;
		IFeatureManager m_featureManager;

		GutterCrossSectionRunScopeTypeEnum m_scope = GutterCrossSectionRunScopeTypeEnum.All;
		/// <summary>
		/// HasElementSelected fills this array and GetGutterIdsInCurrentSelection reuses it. The
		/// feature manager is only queried again while the array is still null.
		/// </summary>
		ElementIdentifier[] m_elementIdentifiers;

		double m_minimumGutterSectionDistance;
		double m_gutterDepth;
		double m_bankSearchDistance;
		double m_inletInlineTolerance;
		/// <summary>
		/// Terrain model given at construction. When it is null, the run falls back to the setting
		/// manager's active terrain model.
		/// </summary>
		DTMSettingElement m_otherSourceDTM;
		
		public DTMDeriveGutterCrossSectionBatchRunFormModel( IApplicationModel applicationModel, DTMSettingElementManager dtmSettingMan, DTMSettingElement otherSourceDTM, IFeatureManager featureManager ) : base("DTMDeriveGutterCrossSectionBatchRunFormModel", applicationModel)
		{
			m_currentElement = dtmSettingMan;
			m_featureManager = featureManager;

			m_otherSourceDTM = otherSourceDTM;
		}

		public DTMSettingElementManager CurrentElement
		{
			get{return m_currentElement;}
		}

		public GutterCrossSectionRunScopeTypeEnum GutterCrossSectionRunScope
		{
			get { return m_scope; }
			set { m_scope = value; }
		}

		public DTMDeriveGutterCrossSectionBatchRunEditorModel DTMDeriveGutterCrossSectionBatchRunEditorModel
		{
			get
			{
				if(m_editorModel == null)
				{
					// Created through a virtual factory on first access, so a subclass can supply
					// its own editor model. Begin, Cancel and the selection-set lookup all go
					// through this property.
					m_editorModel = NewDTMDerivedGutterCrossSectionBatchRunEditorModel();
				}
				return m_editorModel;
			}
		}

		public override void Begin()
		{
			// Snapshot of the four derivation settings on the setting manager, taken before
			// base.Begin so Cancel can restore them.
			m_minimumGutterSectionDistance = DTMDeriveGutterCrossSectionBatchRunEditorModel.DTMSettingElementManager.MinimumGutterSectionSpace;
			m_gutterDepth = DTMDeriveGutterCrossSectionBatchRunEditorModel.DTMSettingElementManager.GutterDepth;
			m_bankSearchDistance = DTMDeriveGutterCrossSectionBatchRunEditorModel.DTMSettingElementManager.BankSearchDistance;

			m_inletInlineTolerance = DTMDeriveGutterCrossSectionBatchRunEditorModel.DTMSettingElementManager.InletInPathTolerance;

			base.Begin ();
		}

		public override void Cancel()
		{
			DTMDeriveGutterCrossSectionBatchRunEditorModel.DTMSettingElementManager.MinimumGutterSectionSpace = m_minimumGutterSectionDistance;
			DTMDeriveGutterCrossSectionBatchRunEditorModel.DTMSettingElementManager.GutterDepth = m_gutterDepth;
			DTMDeriveGutterCrossSectionBatchRunEditorModel.DTMSettingElementManager.BankSearchDistance = m_bankSearchDistance;
			DTMDeriveGutterCrossSectionBatchRunEditorModel.DTMSettingElementManager.InletInPathTolerance = m_inletInlineTolerance;

			base.Cancel ();
		}
		public override void Dispose()
		{
			// Checks the field rather than the property, because reading the property would create
			// an editor model just to dispose it.
			if(m_editorModel != null)
			{
				m_editorModel.Dispose();
			}
			base.Dispose ();
		}

		virtual protected DTMDeriveGutterCrossSectionBatchRunEditorModel NewDTMDerivedGutterCrossSectionBatchRunEditorModel()
		{
			return new DTMDeriveGutterCrossSectionBatchRunEditorModel(DomainDataSet, CurrentProject.NumericPresentationManager, CurrentElement);
		}

		virtual protected IDomainDataSet DomainDataSet
		{
			get
			{
				return CurrentProject.DomainDataSet;
			}
		}

		virtual protected IDomainProject CurrentProject
		{
			get
			{	
				return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			}
		}

		public void RunUpdateGutterCrossSections( int selectionSetId, out bool closeDialog )
		{
			// closeDialog stays true on every path except a missing selection set. In that case
			// the dialog stays open so the user can pick a set.
			closeDialog = true;

			DTMSettingElement otherSourceDTM;
			// Uses the terrain model given at construction, otherwise the manager's active one.
			// With neither, the method warns and returns without running.
			if(m_otherSourceDTM == null)
			{
				otherSourceDTM = m_currentElement.GetActiveDTM();
			}
			else
			{
				otherSourceDTM = m_otherSourceDTM;
			}
			
			if(otherSourceDTM == null)
			{
				MessageBoxLibrary.ShowWarning((System.Windows.Forms.IWin32Window)ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["NoActiveTerrainModelForGeneratingCutterCrossSections"], DomainApplicationModel.Description.Label);
				return;
			}
			
			
			HmIDCollection gutterIds;
		
			// Each known scope warns and returns when it finds no gutters. For example, with
			// CurrentSelection and only non-gutter elements selected, the filtered collection is
			// empty and the NoGutterInCurrentSelection warning shows. An unlisted scope falls back
			// to all gutters without the empty check.
			switch(m_scope)
			{
				case GutterCrossSectionRunScopeTypeEnum.All:
					gutterIds = GetAllGutterIds();

					if(gutterIds == null || gutterIds.Count == 0)
					{
						MessageBoxLibrary.ShowWarning((System.Windows.Forms.IWin32Window)ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["NoGutterInDeriveGutterCrossSection"],  DomainApplicationModel.Description.Label);
						return;
					}
						
					break;

				case GutterCrossSectionRunScopeTypeEnum.CurrentSelection:
					gutterIds = GetGutterIdsInCurrentSelection();

					if(gutterIds == null || gutterIds.Count == 0)
					{
						MessageBoxLibrary.ShowWarning((System.Windows.Forms.IWin32Window)ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["NoGutterInCurrentSelection"],  DomainApplicationModel.Description.Label);
						return;
					}
					
					break;

				case GutterCrossSectionRunScopeTypeEnum.SelectionSet:

					bool hasSelectionSetSelected;
					gutterIds = GetGutterIdsInSelectionSet(out hasSelectionSetSelected);
					// A missing set is reported before emptiness, so the user can correct the
					// choice without the dialog closing.
					if(!hasSelectionSetSelected)
					{
						MessageBoxLibrary.ShowWarning((System.Windows.Forms.IWin32Window)ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["NoSelectionSetSelected"],  DomainApplicationModel.Description.Label);
						closeDialog = false;
						return;
					}

					if(gutterIds == null || gutterIds.Count == 0)
					{
						MessageBoxLibrary.ShowWarning((System.Windows.Forms.IWin32Window)ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["NoGutterInSelectionSet"],  DomainApplicationModel.Description.Label);
						return;
					}
					
					break;
					
				default:
					gutterIds = GetAllGutterIds();
					break;
			}

			// The action comes from the product's action factory, receives the gathered ids and
			// the terrain model field set at construction, and executes at once.
			UpdateGutterCrossSectionsAction updateGutterCrossSectionsAction = (DomainApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetUpdateGutterCrossSectionsAction(gutterIds, m_otherSourceDTM));
			updateGutterCrossSectionsAction.Execute();
	
		}

		public bool HasElementSelected()
		{
			// Refreshes the cached selection. A later current-selection run reuses this cache, so
			// calling this first keeps the run in step with what is selected now.
			m_featureManager.GetSelectedElementIdentifiers( CurrentProject, out m_elementIdentifiers );
			if(m_elementIdentifiers != null && m_elementIdentifiers.Length > 0)
			{
				return true;
			}
			return false;
		}

		public bool HasSelectionSet()
		{
			return (DomainDataSet.SelectionSetManager.Count > 0);
		}
		
		HmIDCollection GetGutterIdsInCurrentSelection()
		{
			if(m_elementIdentifiers == null)
			{
				m_featureManager.GetSelectedElementIdentifiers( CurrentProject, out m_elementIdentifiers );
			}

			IField activeTopologyField = DomainDataSet.FieldManager.DomainElementField( 
				ActiveTopologyIsActiveFieldName, 
				ActiveTopologyIsActiveFieldType, 
				GutterElementTypeId );

			// Keeps an element only when its type id is the gutter type and its active-topology
			// flag is true. For example, selecting two gutters (one inactive) plus a junction
			// yields one id.
			HmIDCollection results = new HmIDCollection(m_elementIdentifiers.Length);
			for(int i = 0 ; i < m_elementIdentifiers.Length; i++ )
			{
				ElementIdentifier eleId = m_elementIdentifiers[i];
				int elementId = eleId.ID;
				if(eleId.ElementTypeID == GutterElementTypeId && (bool)activeTopologyField.GetValue(elementId))
				{
					results.Add(elementId);
				}
			}

			return results;
		}
		
		HmIDCollection GetGutterIdsInSelectionSet(out bool hasSelectionSetSelected)
		{
			IField selectSetElementIdsField = DomainDataSet.SelectionSetManager.SelectionSetField( "SelectionSetElementIDs" );
			int selectionSetId = DTMDeriveGutterCrossSectionBatchRunEditorModel.SelectionSetId;
			// Selection set ids below 1 mean no set is chosen. The out flag lets the caller tell
			// this case apart from a set that holds no gutters.
			if(selectionSetId < 1)
			{
				hasSelectionSetSelected = false;
				return null;
			}

			hasSelectionSetSelected = true;
			HmIDCollection allElementsInSelectionSet = (HmIDCollection)selectSetElementIdsField.GetValue(selectionSetId);	

			IField activeTopologyField = DomainDataSet.FieldManager.DomainElementField( 
				ActiveTopologyIsActiveFieldName, 
				ActiveTopologyIsActiveFieldType, 
				GutterElementTypeId );

			HmIDCollection results = new HmIDCollection(allElementsInSelectionSet.Count);
			for(int i = 0 ; i < allElementsInSelectionSet.Count; i++ )
			{
				int elementId = allElementsInSelectionSet[i];
				// Set members carry only ids, so each element's type is looked up in the data set
				// before the same gutter and active-topology test.
				if(DomainDataSet.DomainElementTypeID(elementId) == GutterElementTypeId && (bool)activeTopologyField.GetValue(elementId))
				{
					results.Add(elementId);
				}
			}

			return results;
		}

		HmIDCollection GetAllGutterIds()
		{
			IField activeTopologyField = DomainDataSet.FieldManager.DomainElementField( 
				ActiveTopologyIsActiveFieldName, 
				ActiveTopologyIsActiveFieldType, 
				GutterElementTypeId );

			IDomainElementManager allGutterElementManager = DomainDataSet.DomainElementManager(GutterElementTypeId);
			FilterContextCollection allActiveTopologyFilter = new FilterContextCollection();

			// Filtering on the active flag happens inside the element manager query, with an empty
			// sort collection, rather than in a loop over the gutters.
			allActiveTopologyFilter.Add( activeTopologyField, ComparisonOperator.EqualTo, true );

			HmIDCollection allGutterIds = (HmIDCollection)allGutterElementManager.SelectElementIDs( new SortContextCollection(), allActiveTopologyFilter );
			return allGutterIds;
		}

	}
}
