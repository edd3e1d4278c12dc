/*
 * Builds the editor, table, list, property-grid and report models that the water forms display,
 * wiring each one to the current project's element managers, numeric presentation manager and undo
 * manager, and to the application's event channels. Callers either call a New… method directly or
 * go through the type-dispatch overrides (GetTableEditorModel, GetAlternativeTableEditorModel,
 * PropertyGridEditorModelFor, PrototypePropertyGridEditorModelFor, GetSupportElementEditorModel),
 * each of which answers one type and returns null for every other. Most methods read the project
 * through the inherited CurrentDomainProject, but some go through
 * DomainApplicationModel.ProjectManager.CurrentProject or take an explicit IDomainProject, so the
 * project a model binds to depends on which method is used. Nothing is cached, and every call
 * creates a fresh model.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Calculations.EnergyCost.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;
using Syrofen.Water.Forms.EditorModel.Domain;
using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;
using Syrofen.Water.Forms.EditorModel;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;
namespace Syrofen.Water.Forms.Application
{
	/// <summary>
	/// Abstract, so a concrete subclass completes it; CurrentDomainProject, DomainApplicationModel
	/// and ParentFormUIModel, which every method here reads, are inherited from
	/// GraphicalEditorModelFactory rather than declared in this class.
	/// </summary>
	public abstract class WaterEditorModelFactory : GraphicalEditorModelFactory
	{
		/// <summary>
		/// Only hands the application model to the base class; the factory keeps no state of its
		/// own.
		/// </summary>
		public WaterEditorModelFactory(IDomainApplicationModel aapplicationModel) : base(aapplicationModel)
		{
		}

		/// <summary>
		/// Passes this factory into the tree model as well as the pattern editor model, and reads
		/// the same pattern support element manager that NewPatternEditorModel uses, so both models
		/// work on one set of patterns.
		/// </summary>
		public PatternTreeViewEditorModel NewPatternTreeViewEditorModel(PatternEditorModel aeditorModel, IDictionary supportedPatternTypes)
		{
			return new PatternTreeViewEditorModel(CurrentDomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager), aeditorModel, this, DomainApplicationModel, supportedPatternTypes);
		}
        /// <summary>
        /// Each call returns a new model bound to the pattern manager, the support element event
        /// channel and the undo manager of CurrentDomainProject at the moment of the call.
        /// </summary>
        public PatternEditorModel NewPatternEditorModel()
        {
            return new PatternEditorModel(CurrentDomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager),
                CurrentDomainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel,
                CurrentDomainProject.UndoManager, CurrentDomainProject);
        }
		/// <summary>
		/// Unlike most methods here, this passes the project as
		/// DomainApplicationModel.ProjectManager.CurrentProject with an explicit cast to
		/// IDomainProject; a current project of another type throws InvalidCastException instead of
		/// yielding null.
		/// </summary>
		public PumpDefinitionListViewEditorModel NewPumpDefinitionListViewEditorModel(ITransientPumpDefinitionData iTransientPumpDefinitionData)
		{
			return new PumpDefinitionListViewEditorModel(CurrentDomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager), CurrentDomainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, CurrentDomainProject.UndoManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject), DomainApplicationModel, iTransientPumpDefinitionData);
		}
		/// <summary>
		/// aintPosition and the transient pump definition data are forwarded unchanged; the factory
		/// does not validate the position.
		/// </summary>
		public PumpDefinitionReportEditorModel NewPumpDefinitionReportEditorModel(int aintPosition, ITransientPumpDefinitionData iTransientPumpDefinitionData)
		{
			return new PumpDefinitionReportEditorModel(CurrentDomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager), CurrentDomainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, CurrentDomainProject.UndoManager, DomainApplicationModel, aintPosition, iTransientPumpDefinitionData);
		}
		/// <summary>
		/// Builds the list-view subclass but returns it as EnergyPricingEditorModel, so a caller
		/// that needs list-view members has to cast the result.
		/// </summary>
		public EnergyPricingEditorModel NewEnergyPricingEditorModel()
		{
			return new EnergyPricingListViewEditorModel(CurrentDomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.EnergyPricingElementManager), CurrentDomainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, CurrentDomainProject.UndoManager, CurrentDomainProject);
		}
		/// <summary>
		/// Only the IxtavanPumpStation element type gets a table editor model here; every other
		/// domain type falls through to null, so callers must treat null as "no table for this
		/// type".
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Yikes, this tree is big. Should come up with a slightly more elegant way of structuring this factory.")]
		public override ITableEditorModel GetTableEditorModel(DomainElementType atypeDomain)
		{
			// The switch leaves result either set to the new pump-station table model or null;
			// there is no fallback to the base factory.
			ITableEditorModel result;
			switch (atypeDomain)
			{
                // Only this case creates a model; supporting another element type means adding a
                // case that calls its own New…TableEditorModel, since the customer demand tables
                // below are reached only by direct calls.
                case DomainElementType.IdahoPumpStation:
                    result = NewIxtavanPumpStationTableEditorModel();
				break;
			default:
				result = null;
				break;
			}
			return result;
		}
		/// <summary>
		/// Bound to the CustomerNodeElementManager and the domain (not support) element event
		/// channel; the explicit cast of ParentFormUIModel throws InvalidCastException when the
		/// parent form is not an IGraphicalParentFormUIModel.
		/// </summary>
		public ITableEditorModel NewCustomerDemandTableEditorModel()
		{
			return new DemandNodeCustomerDemandTableEditorModel(CurrentDomainProject.DomainDataSet.DomainElementManager((int)DomainElementType.CustomerNodeElementManager), CurrentDomainProject.NumericPresentationManager, DomainApplicationModel.DomainElementEventChannel, CurrentDomainProject.UndoManager, CurrentDomainProject, DomainApplicationModel, (IGraphicalParentFormUIModel)ParentFormUIModel);
		}
		/// <summary>
		/// Takes exactly the same inputs as NewCustomerDemandTableEditorModel; only the model class
		/// differs.
		/// </summary>
		public ITableEditorModel NewCustomerUnitDemandTableEditorModel()
		{
			return new DemandNodeCustomerUnitDemandTableEditorModel(CurrentDomainProject.DomainDataSet.DomainElementManager((int)DomainElementType.CustomerNodeElementManager), CurrentDomainProject.NumericPresentationManager, DomainApplicationModel.DomainElementEventChannel, CurrentDomainProject.UndoManager, CurrentDomainProject, DomainApplicationModel, (IGraphicalParentFormUIModel)ParentFormUIModel);
		}
		/// <summary>
		/// Dispatches on the raw integer type id; 700 is the only id answered and maps to the
		/// IxtavanPumpStation alternative table, all other ids return null.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Yikes, this tree is big. Should come up with a slightly more elegant way of structuring this factory.")]
		public override ITableEditorModel GetAlternativeTableEditorModel(int aintElementTypeID)
		{
			// Declared as IAlternativeTableEditorModel yet returned as ITableEditorModel, which
			// compiles because the alternative interface is usable as a table editor model.
			IAlternativeTableEditorModel result;
            // Compares against a literal integer instead of a DomainElementType value, so for
            // example 701 or any other id skips this branch and returns null.
            if (aintElementTypeID == 700)
            {
                result = NewIxtavanPumpStationAlternativeTableEditorModel();
            }
			else
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// Alternative-table counterpart of NewCustomerDemandTableEditorModel with the same
		/// manager, channels and parent form; GetAlternativeTableEditorModel does not return it.
		/// </summary>
		public IAlternativeTableEditorModel NewCustomerDemandAlternativeTableEditorModel()
		{
			return new DemandNodeCustomerDemandAlternativeTableEditorModel(CurrentDomainProject.DomainDataSet.DomainElementManager((int)DomainElementType.CustomerNodeElementManager), CurrentDomainProject.NumericPresentationManager, DomainApplicationModel.DomainElementEventChannel, CurrentDomainProject.UndoManager, CurrentDomainProject, DomainApplicationModel, (IGraphicalParentFormUIModel)ParentFormUIModel);
		}
		/// <summary>
		/// Same inputs as the customer demand alternative model, differing only in the unit demand
		/// model class.
		/// </summary>
		public IAlternativeTableEditorModel NewCustomerUnitDemandAlternativeTableEditorModel()
		{
			return new DemandNodeCustomerUnitDemandAlternativeTableEditorModel(CurrentDomainProject.DomainDataSet.DomainElementManager((int)DomainElementType.CustomerNodeElementManager), CurrentDomainProject.NumericPresentationManager, DomainApplicationModel.DomainElementEventChannel, CurrentDomainProject.UndoManager, CurrentDomainProject, DomainApplicationModel, (IGraphicalParentFormUIModel)ParentFormUIModel);
		}
		/// <summary>
		/// Only IxtavanPumpStation yields a property grid model; the id and project arguments are
		/// otherwise ignored and any other type returns null.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Agree with FxCop; FIXME. Move each of these into a conversion command.")]
		public override IReportEditorModel PropertyGridEditorModelFor(DomainElementType atypeElement, int aintId, IProject project)
		{
            // With IdahoPumpStation and aintId 12, the result edits element 12 through the
            // pump-station manager of CurrentDomainProject.
            if (atypeElement == DomainElementType.IdahoPumpStation)
            {
                return NewIxtavanPumpStationPropertyGridEditorModel(aintId);
            }
			return null;
		}
		/// <summary>
		/// Prototype property grids use the manager passed in rather than the project's own
		/// manager, so the model edits the prototype element and not a live one. Types other than
		/// IxtavanPumpStation return null.
		/// </summary>
		public virtual IPropertyGridEditorModel PrototypePropertyGridEditorModelFor(int prototypeElementId, IModelingElementManager prototypeElementManager, int domainElementTypeId, bool allowEdit)
		{
			// The integer is cast to the enum with no range check; an id that matches no member
			// simply fails the comparison below and the method returns null.
			DomainElementType type = (DomainElementType)domainElementTypeId;
            if (type == DomainElementType.IdahoPumpStation)
            {
                // Numeric presentation, undo manager, event channel and parent form still come
                // from the current project and factory; only the element id and manager come from
                // the caller.
                return new IxtavanPumpStationPrototypePropertyGridEditorModel(prototypeElementId, prototypeElementManager, CurrentDomainProject.NumericPresentationManager, DomainApplicationModel.DomainElementEventChannel, CurrentDomainProject.UndoManager, CurrentDomainProject, (IGraphicalParentFormUIModel)ParentFormUIModel);
            }
			return null;
		}
		public virtual IDomainElementEditorModel GetSupportElementEditorModel(int supportElementTypeID)
		{
			// The id is cast without validation, so any value other than
			// UnitDemandLoadElementManager, defined or not, ends in null.
			SupportElementType type = (SupportElementType)supportElementTypeID;
			SupportElementType supportElementType = type;
			if (supportElementType == SupportElementType.UnitDemandLoadElementManager)
			{
				// This list model reads the project through the private DomainProject property
				// rather than CurrentDomainProject.
				return NewUnitDemandElementListViewEditorModel();
			}
			return null;
		}
		/// <summary>
		/// Managers, numeric presentation and undo come from the domainProject argument, while the
		/// event channels, ProjectManager and feature manager come from the factory; the as-cast of
		/// ParentFormUIModel gives null for a non-graphical form, and reading LayoutController then
		/// throws NullReferenceException.
		/// </summary>
		public IListViewEditorModel NewControlListViewEditorModel(IDomainProject domainProject)
		{
			// The support element manager is explicitly cast to IControlManager, so a manager of
			// another type throws InvalidCastException here.
			return new ControlListViewEditorModel((IControlManager)domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager), domainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.DomainElementEventChannel, domainProject.UndoManager, domainProject, (ParentFormUIModel as IGraphicalParentFormUIModel).LayoutController.FeatureManager, DomainApplicationModel, DomainApplicationModel.ProjectManager);
		}
		/// <summary>
		/// Same wiring as the control list, but reads the control action manager and passes the
		/// name through first.
		/// </summary>
		public IListViewEditorModel NewControlActionListViewEditorModel(string name, IDomainProject domainProject)
		{
			return new ControlActionListViewEditorModel(name, (IControlManager)domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager), domainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.DomainElementEventChannel, domainProject.UndoManager, domainProject, (ParentFormUIModel as IGraphicalParentFormUIModel).LayoutController.FeatureManager, DomainApplicationModel, DomainApplicationModel.ProjectManager);
		}
		/// <summary>
		/// Takes the same inputs as NewControlActionListViewEditorModel, differing only in the find
		/// model class.
		/// </summary>
		public IListViewEditorModel NewFindControlActionListViewEditorModel(string name, IDomainProject domainProject)
		{
			return new FindControlActionListViewEditorModel(name, (IControlManager)domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager), domainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.DomainElementEventChannel, domainProject.UndoManager, domainProject, (ParentFormUIModel as IGraphicalParentFormUIModel).LayoutController.FeatureManager, DomainApplicationModel, DomainApplicationModel.ProjectManager);
		}
		/// <summary>
		/// Builds a single action editor rather than a list; the name goes first and a fixed -1
		/// follows it, ahead of the control action manager.
		/// </summary>
		public IControlEditor NewControlActionEditorModel(string name, IDomainProject domainProject)
		{
			return new LogicalControlActionEditorModel(name, -1, (IControlManager)domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager), domainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.DomainElementEventChannel, domainProject.UndoManager, domainProject, (ParentFormUIModel as IGraphicalParentFormUIModel).LayoutController.FeatureManager, DomainApplicationModel, DomainApplicationModel.ProjectManager);
		}
		/// <summary>
		/// Condition editor takes the same fixed -1 as the action editor but no name, and reads the
		/// control condition manager.
		/// </summary>
		public IControlEditor NewControlConditionEditorModel(IDomainProject domainProject)
		{
			return new LogicalControlConditionEditorModel(-1, (IControlManager)domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager), domainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.DomainElementEventChannel, domainProject.UndoManager, domainProject, (ParentFormUIModel as IGraphicalParentFormUIModel).LayoutController.FeatureManager, DomainApplicationModel, DomainApplicationModel.ProjectManager);
		}
		/// <summary>
		/// Condition list and find-condition list below share the control condition manager with
		/// the condition editor, so all three work on the same conditions.
		/// </summary>
		public IListViewEditorModel NewControlConditionListViewEditorModel(IDomainProject domainProject)
		{
			return new ControlConditionListViewEditorModel((IControlManager)domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager), domainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.DomainElementEventChannel, domainProject.UndoManager, domainProject, (ParentFormUIModel as IGraphicalParentFormUIModel).LayoutController.FeatureManager, DomainApplicationModel, DomainApplicationModel.ProjectManager);
		}
		public IListViewEditorModel NewFindControlConditionListViewEditorModel(IDomainProject domainProject)
		{
			return new FindControlConditionListViewEditorModel((IControlManager)domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager), domainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.DomainElementEventChannel, domainProject.UndoManager, domainProject, (ParentFormUIModel as IGraphicalParentFormUIModel).LayoutController.FeatureManager, DomainApplicationModel, DomainApplicationModel.ProjectManager);
		}
		/// <summary>
		/// The editor model must also be an IDomainElementEditorModel, a
		/// DomainElementEditorModelBase and an IEditorModel, since it is cast to each; any other
		/// type throws InvalidCastException.
		/// </summary>
		public IReportModel NewControlActionReportModel(IReportEditorModel aeditorModel, IDomainProject domainProject)
		{
			// The title is looked up by key with an empty argument array; 0 and the editor model's
			// element id are forwarded to the generator as they stand.
			IReportGenerator generator = new XtraReportGenerator(aeditorModel.Name, TextManager.Current["LogicalActionsSummary", new string[0]], 0, ((IDomainElementEditorModel)aeditorModel).ElementId);
			// A single section named after the editor model and captioned with its element label;
			// its fields are added in the order type, label, expanded description.
			IReportSection item = new XtraReportSection(aeditorModel.Name, aeditorModel.ElementLabel, generator);
			DomainElementEditorModelBase base2 = (DomainElementEditorModelBase)aeditorModel;
            item.FieldDefinitions.Add(base2.FieldDefinitionNamed("ControlActionType"));
            item.FieldDefinitions.Add(base2.FieldDefinitionNamed("Label"));
            item.FieldDefinitions.Add(base2.FieldDefinitionNamed("IdahoControlAction_ExpandedDescription"));
			// The generator ends up holding exactly one section, and the report model receives
			// that generator together with the editor model's Count and Position.
			generator.ReportSections.Add(item);
			// The two text keys pick the prefixes for simple and composite actions; the condition
			// and control reports below differ only in these keys, the summary title and the field
			// names.
			return new LogicalControlXtraReportModel(domainProject, generator, base2.Count, "SimpleActionReportPrefix", "CompositeActionReportPrefix", ((IEditorModel)aeditorModel).Position);
		}
		/// <summary>
		/// Same three-field shape as the action report, built from the condition type, label and
		/// expanded condition description.
		/// </summary>
		public IReportModel NewControlConditionReportModel(IReportEditorModel aeditorModel, IDomainProject domainProject)
		{
			IReportGenerator generator = new XtraReportGenerator(aeditorModel.Name, TextManager.Current["LogicalConditionsSummary", new string[0]], 0, ((IDomainElementEditorModel)aeditorModel).ElementId);
			IReportSection item = new XtraReportSection(aeditorModel.Name, aeditorModel.ElementLabel, generator);
			DomainElementEditorModelBase base2 = (DomainElementEditorModelBase)aeditorModel;
            item.FieldDefinitions.Add(base2.FieldDefinitionNamed("ConditionType"));
            item.FieldDefinitions.Add(base2.FieldDefinitionNamed("Label"));
            item.FieldDefinitions.Add(base2.FieldDefinitionNamed("IdahoControlCondition_ExpandedDescription"));
			generator.ReportSections.Add(item);
			return new LogicalControlXtraReportModel(domainProject, generator, base2.Count, "SimpleConditionReportPrefix", "CompositeConditionReportPrefix", ((IEditorModel)aeditorModel).Position);
		}
		/// <summary>
		/// Same shape as the action and condition reports, with control type, label and expanded
		/// control description as its fields.
		/// </summary>
		public IReportModel NewLogicalControlReportModel(IReportEditorModel aeditorModel, IDomainProject domainProject)
		{
			IReportGenerator generator = new XtraReportGenerator(aeditorModel.Name, TextManager.Current["LogicalControlsSummary", new string[0]], 0, ((IDomainElementEditorModel)aeditorModel).ElementId);
			IReportSection item = new XtraReportSection(aeditorModel.Name, aeditorModel.ElementLabel, generator);
			DomainElementEditorModelBase base2 = (DomainElementEditorModelBase)aeditorModel;
            item.FieldDefinitions.Add(base2.FieldDefinitionNamed("ControlType"));
            item.FieldDefinitions.Add(base2.FieldDefinitionNamed("Label"));
            item.FieldDefinitions.Add(base2.FieldDefinitionNamed("IdahoControl_ExpandedDescription"));
			generator.ReportSections.Add(item);
			// Unlike the action and condition reports, the report model gets
			// DomainApplicationModel.ProjectManager.CurrentProject rather than the domainProject
			// argument.
			return new LogicalControlXtraReportModel(DomainApplicationModel.ProjectManager.CurrentProject, generator, base2.Count, "LogicalControlReportPrefix", "SimpleControlReportPrefix", ((IEditorModel)aeditorModel).Position);
		}
		public LogicalControlSetListViewEditorModel NewLogicalControlSetListViewEditorModel(IDomainProject domainProject)
		{
			// The support element event channel is explicitly cast to DomainElementEventChannel,
			// which throws InvalidCastException if the channel is of another type.
			return new LogicalControlSetListViewEditorModel(domainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager), domainProject.NumericPresentationManager, (DomainElementEventChannel)DomainApplicationModel.SupportElementEventChannel, domainProject.UndoManager, domainProject);
		}
		public LogicalControlSetElementListViewEditorModel NewLogicalControlSetElementListViewEditorModel(IObjectListManager amanager, IDomainProject domainProject)
		{
			// Wraps whatever object list manager the caller passes and takes only the project's
			// numeric presentation manager, with no event channel or undo manager.
			return new LogicalControlSetElementListViewEditorModel(amanager, domainProject.NumericPresentationManager);
		}
		public IReportModel NewLogicalControlSetReportModel(IReportEditorModel aeditorModel, IDomainProject domainProject)
		{
			// Here the title lookup is given the element label as its argument, and the generator
			// otherwise matches the other report builders.
			IReportGenerator generator = new XtraReportGenerator(aeditorModel.Name, TextManager.Current["LogicalControlSetSummary", aeditorModel.ElementLabel], 0, ((IDomainElementEditorModel)aeditorModel).ElementId);
			IReportSection item = new XtraReportSection(aeditorModel.Name, aeditorModel.ElementLabel, generator);
			DomainElementEditorModelBase base2 = (DomainElementEditorModelBase)aeditorModel;
            // The section holds the single LogicalControlCollection field, and the resulting
            // report model receives no count, position or prefix keys.
            item.FieldDefinitions.Add(base2.FieldDefinitionNamed("LogicalControlCollection"));
			generator.ReportSections.Add(item);
			return new LogicalControlsSetXtraReportModel(domainProject, generator);
		}
		public ZoneListViewEditorModel NewZoneListViewEditorModel()
		{
			// Reads ProjectManager.CurrentProject and casts it explicitly, so a current project
			// that is not an IDomainProject throws InvalidCastException here.
			IDomainProject currentProject = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
			return new ZoneListViewEditorModel(currentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ZoneElementManager), currentProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, currentProject.UndoManager, (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, DomainApplicationModel);
		}
		public UnitDemandElementListViewEditorModel NewUnitDemandElementListViewEditorModel()
		{
			// DomainProject uses an as-cast, so if the current project is not an IDomainProject it
			// is null and reading DomainDataSet throws NullReferenceException.
			return new UnitDemandElementListViewEditorModel(DomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.UnitDemandLoadElementManager), DomainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainProject.UndoManager, DomainApplicationModel);
		}
		/// <summary>
		/// Same manager and channels as the unit demand list, with the element id forwarded to the
		/// report model.
		/// </summary>
		public IReportEditorModelEx NewUnitDemandElementReportEditorModel(int id)
		{
			return new UnitDemandElementReportEditorModel(DomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.UnitDemandLoadElementManager), DomainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainProject.UndoManager, DomainApplicationModel, id);
		}
        /// <summary>
        /// The three IxtavanPumpStation models all sit on that type's domain element manager and
        /// the graphical parent form, so edits in the grid, table and alternative view reach the
        /// same elements.
        /// </summary>
        public IReportEditorModel NewIxtavanPumpStationPropertyGridEditorModel(int id)
        {
            // The manager is requested with DomainElementType.IdahoPumpStation itself, whereas
            // other methods here pass …ElementManager members of the same enum; both are converted
            // to int before the lookup.
            return new IxtavanPumpStationPropertyGridEditorModel(id,
                                                     CurrentDomainProject.DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.
                                                                                                                  IdahoPumpStation),
                                                     CurrentDomainProject.NumericPresentationManager,
                                                     DomainApplicationModel.DomainElementEventChannel,
                                                     CurrentDomainProject.UndoManager, CurrentDomainProject, (IGraphicalParentFormUIModel)ParentFormUIModel);
        }
        /// <summary>
        /// This is the model GetTableEditorModel returns for IdahoPumpStation, created fresh on
        /// each call.
        /// </summary>
        public ITableEditorModel NewIxtavanPumpStationTableEditorModel()
        {
            return new IdahoPumpStationTableEditorModel(CurrentDomainProject.DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.IdahoPumpStation),
                                                         CurrentDomainProject.NumericPresentationManager,
                                                         DomainApplicationModel.DomainElementEventChannel,
                                                         CurrentDomainProject.UndoManager, CurrentDomainProject, (IGraphicalParentFormUIModel)ParentFormUIModel);
        }

        /// <summary>
        /// This is the model GetAlternativeTableEditorModel returns when the id is 700.
        /// </summary>
        public IAlternativeTableEditorModel NewIxtavanPumpStationAlternativeTableEditorModel()
        {
            return new IdahoPumpStationAlternativeEditorModel(CurrentDomainProject.DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.IdahoPumpStation),
                                                         CurrentDomainProject.NumericPresentationManager,
                                                         DomainApplicationModel.DomainElementEventChannel,
                                                         CurrentDomainProject.UndoManager, CurrentDomainProject, (IGraphicalParentFormUIModel)ParentFormUIModel);
        }

		/// <summary>
		/// Resolves through CurrentDomainProject at call time, so after a project switch the same
		/// support type returns the new project's manager.
		/// </summary>
		private ISupportElementManager SupportElementManagerForType(SupportElementType supportType)
		{
			return CurrentDomainProject.DomainDataSet.SupportElementManager((int)supportType);
		}
		/// <summary>
		/// Protected, unlike the support helper, so subclasses can look up domain element managers
		/// the same way; the energy cost tables below use it.
		/// </summary>
		protected IDomainElementManager DomainElementManagerForType(DomainElementType domType)
		{
			return CurrentDomainProject.DomainDataSet.DomainElementManager((int)domType);
		}
		/// <summary>
		/// Uses as instead of a cast, so it returns null rather than throwing when the current
		/// project is not an IDomainProject.
		/// </summary>
		private IDomainProject DomainProject
		{
			get
			{
				return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			}
		}
		public EnergyCostsTreeEditorModel NewEnergyCostsTreeEditorModel(EnergyCostFormMetaData metaData)
		{
			// Gives the tree model this factory and the whole domain data set, letting it build
			// and reach further models itself.
			return new EnergyCostsTreeEditorModel(this, this.CurrentDomainProject.DomainDataSet, metaData);
		}
		public EnergyCostsFormEditorModel NewEnergyCostsFormEditorModel(int currentScenarioId)
		{
			// Bound to the project's scenario manager; currentScenarioId is forwarded as given and
			// not checked here.
			return new EnergyCostsFormEditorModel(this.CurrentDomainProject.ScenarioManager, CurrentDomainProject.NumericPresentationManager, currentScenarioId, this.DomainApplicationModel.DomainElementEventChannel, this.CurrentDomainProject.UndoManager, this.CurrentDomainProject);
		}
		public virtual EnergyCostsScenarioElementTableEditorModel NewEnergyCostsScenarioPumpTableEditorModel(int currentScenarioId)
		{
            // Pump, variable speed pump battery and turbine tables share one model class and
            // differ only in the name string and element type; the type is passed both as an enum
            // value and as the manager it resolves to.
            return new EnergyCostsScenarioElementTableEditorModel("PumpScenarioElementEditorModel", DomainElementType.PumpElementManager, DomainElementManagerForType(DomainElementType.PumpElementManager),
				CurrentDomainProject.NumericPresentationManager, currentScenarioId, DomainApplicationModel.DomainElementEventChannel, CurrentDomainProject.UndoManager, CurrentDomainProject, DomainApplicationModel);
		}
		public virtual EnergyCostsScenarioElementTableEditorModel NewEnergyCostsScenarioVspbTableEditorModel(int currentScenarioId)
		{
			return new EnergyCostsScenarioElementTableEditorModel("VSBPScenarioElementEditorModel", DomainElementType.VariableSpeedPumpBatteryElementManager, DomainElementManagerForType(DomainElementType.VariableSpeedPumpBatteryElementManager),
				CurrentDomainProject.NumericPresentationManager, currentScenarioId, DomainApplicationModel.DomainElementEventChannel, CurrentDomainProject.UndoManager, CurrentDomainProject, DomainApplicationModel);
		}
		/// <summary>
		/// The tank table takes no scenario id, and its element type is passed as an int instead of
		/// as the enum.
		/// </summary>
		public virtual EnergyCostsScenarioTankTableEditorModel NewEnergyCostsScenarioTankTableEditorModel()
		{
			return new EnergyCostsScenarioTankTableEditorModel((int)DomainElementType.IdahoTankElementManager, DomainElementManagerForType(DomainElementType.IdahoTankElementManager),
				CurrentDomainProject.NumericPresentationManager, DomainApplicationModel.DomainElementEventChannel, CurrentDomainProject.UndoManager, CurrentDomainProject, DomainApplicationModel);
		}
		public virtual EnergyCostsScenarioElementTableEditorModel NewEnergyCostsScenarioTurbineTableEditorModel(int currentScenarioId)
		{
			return new EnergyCostsScenarioElementTableEditorModel("TurbieScenarioElementEditorModel", DomainElementType.TurbineElementManager, DomainElementManagerForType(DomainElementType.TurbineElementManager),
				CurrentDomainProject.NumericPresentationManager, currentScenarioId, DomainApplicationModel.DomainElementEventChannel, CurrentDomainProject.UndoManager, CurrentDomainProject, DomainApplicationModel);
		}
		public EnergyCostsScenarioSummaryEditorModel NewEnergyCostsScenarioSummaryEditorModel(int currentScenarioId)
		{
			// Calculation options are fetched from the scenario manager by the fixed key
			// "EpaNetEngine", so the summary reads that engine's options for the given scenario.
			return new EnergyCostsScenarioSummaryEditorModel(CurrentDomainProject.NumericPresentationManager, CurrentDomainProject.ScenarioManager.CalculationOptionsManager("EpaNetEngine"), currentScenarioId, DomainApplicationModel.DomainElementEventChannel,
				CurrentDomainProject.UndoManager, CurrentDomainProject);
		}
		public IListViewEditorModel NewUnitCarbonEmissionsListViewEditorModel()
		{
			// Resolves the UnitCarbonEmissions manager through the private helper, which gives the
			// same result as calling CurrentDomainProject.DomainDataSet directly.
			return new UnitCarbonEmissionsEditorModel(SupportElementManagerForType(SupportElementType.UnitCarbonEmissions), CurrentDomainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, CurrentDomainProject.UndoManager, CurrentDomainProject);
		}
	}
}
