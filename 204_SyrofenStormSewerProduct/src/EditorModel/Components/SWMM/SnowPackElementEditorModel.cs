/*
 * Editor model for snow pack support elements: it defines the editable snow pack attributes and
 * lets the user pick a catchment for the element from the drawing. The constructor builds a
 * SnowPackElementManager that reads the current element id through a delegate, and a table editor
 * model that shares that manager. InitializeFieldDefinitions adds a label field, the plowable,
 * impervious and pervious attribute groups, the snow removal values, and finally a catchment
 * choice field. That choice field gets its list from InitializeDomainElementList and has an extra
 * command that starts an interactive single pick. The pick runs from SelectCatchment through
 * DoSelectionSinglePick, and its modeless form and drawing pick hand control back through
 * HandleSelectionEnded, which raises the end notifications and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.SWMM;
using Syrofen.Mapping.Forms;

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
    public class SnowPackElementEditorModel : GraphicalSupportElementEditorModelBase
    {
        #region Fields (3) 

        /// <summary>
        /// Bound to this editor model and the manager's domain data set, and shared with the table
        /// editor model, so both work on the same snow pack data.
        /// </summary>
        SnowPackElementManager m_snowPackElementManager;
        SnowPackElementTableEditorModel m_snowPackElementTableEditorModel;
        /// <summary>
        /// Holds the pick started most recently. Each new pick replaces it, so HandleSelectionEnded
        /// unsubscribes from the latest pick only.
        /// </summary>
        SelectionSinglePick m_selectionSinglePick;

        #endregion Fields 

        #region Constructors (1) 

        public SnowPackElementEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
        {
            // GetElementId is passed as a delegate rather than a value, so the manager reads
            // ElementId each time it calls it and follows the element this editor currently points
            // to.
            m_snowPackElementManager = new SnowPackElementManager(this, amanager.DomainDataSet, new ElementIdDelegate(GetElementId));
            // The table editor model receives the same manager instance, so both views read and
            // write the same rows.
            m_snowPackElementTableEditorModel = new SnowPackElementTableEditorModel(m_snowPackElementManager, npm, aapplicationmodel);
        }

        #endregion Constructors 

        #region Events (2) 

        /// <summary>
        /// SelectionStarted is raised after the interactive-mode notification and before the pick
        /// form appears. SelectionEnded is raised from HandleSelectionEnded once the pick
        /// completes.
        /// </summary>
        public event EventHandler SelectionStarted;
        public event EventHandler SelectionEnded;

        #endregion Events 

        #region Protected Methods (1) 

        /// <summary>
        /// The catchment choice field must be the last one added, because the extra "select
        /// catchment" command is attached to FieldDefinitions[Count - 1]. Any field added after it
        /// would receive that command instead. Melt coefficients use the dedicated snow-melt
        /// formatter, and the other numeric fields use temperature, whole-number or decimal
        /// formatters from the NumericPresentationManager.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Add(NewLabelFieldDefinition(this));
            IEditField f;

            f = AttributeNamed("SnowPack_PlowableMinimumMeltCoefficient");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, StandardFormatters.SnowMeltCoefficientFormatter()));

            f = AttributeNamed("SnowPack_PlowableMaximumMeltCoefficient");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, StandardFormatters.SnowMeltCoefficientFormatter()));

            f = AttributeNamed("SnowPack_PlowableBaseTemperature");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Temperature)]));

            f = AttributeNamed("SnowPack_PlowableFreeWaterCapacity");
            // Free-water capacity fields use a plain DomainFieldDefinition with no formatter,
            // unlike the unitized fields around them.
            FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, f.DefaultValue));

            f = AttributeNamed("SnowPack_PlowableInitialSnowDepth");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber)]));

            f = AttributeNamed("SnowPack_PlowableInitialFreeWater");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber)]));

            f = AttributeNamed("SnowPack_ImperviousMinimumMeltCoefficient");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, StandardFormatters.SnowMeltCoefficientFormatter()));

            f = AttributeNamed("SnowPack_ImperviousMaximumMeltCoefficient");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, StandardFormatters.SnowMeltCoefficientFormatter()));

            f = AttributeNamed("SnowPack_ImperviousBaseTemperature");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Temperature)]));

            f = AttributeNamed("SnowPack_ImperviousFreeWaterCapacity");
            FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, f.DefaultValue));

            f = AttributeNamed("SnowPack_ImperviousInitialSnowDepth");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber)]));

            f = AttributeNamed("SnowPack_ImperviousInitialFreeWater");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber)]));

            f = AttributeNamed("SnowPack_ImperviousDepthAtFullCover");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber)]));

            f = AttributeNamed("SnowPack_PlowableImperviousArea");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal)]));

            f = AttributeNamed("SnowPack_PerviousMinimumMeltCoefficient");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, StandardFormatters.SnowMeltCoefficientFormatter()));

            f = AttributeNamed("SnowPack_PerviousMaximumMeltCoefficient");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, StandardFormatters.SnowMeltCoefficientFormatter()));

            f = AttributeNamed("SnowPack_PerviousBaseTemperature");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Temperature)]));

            f = AttributeNamed("SnowPack_PerviousFreeWaterCapacity");
            FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, f.DefaultValue));

            f = AttributeNamed("SnowPack_PerviousInitialSnowDepth");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber)]));

            f = AttributeNamed("SnowPack_PerviousInitialFreeWater");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber)]));

            f = AttributeNamed("SnowPack_PerviousDepthAtFullCover");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber)]));

            f = AttributeNamed("SnowPack_SnowRemovalDepth");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber)]));

            f = AttributeNamed("SnowPack_SnowTransferredOut");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal)]));
            // The attribute name is looked up exactly as spelled here, so it must match the stored
            // attribute name character for character.
            f = AttributeNamed("SnowPack_SnowTransfereredImpervious");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal)]));
            f = AttributeNamed("SnowPack_SnowTransferredPervious");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal)]));

            f = AttributeNamed("SnowPack_SnowMeltImmediate");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal)]));

            f = AttributeNamed("SnowPack_SnowMovedCatchment");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, f.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal)]));

            // In the choice field, each choice's Key is displayed and its Value is stored. The
            // list is built on demand by InitializeDomainElementList. PickOnly restricts the field
            // to the offered choices.
            f = AttributeNamed("SnowPack_SnowCatchment");
            ChoiceDomainFieldDefinition c = new ChoiceDomainFieldDefinition(this, f, f.Name, f.DefaultValue);
            c.ChoiceDisplayMember = "Key";
            c.ChoiceValueMember = "Value";
            c.ChoicesDelegate = InitializeDomainElementList;
            c.PickOnly = true;
            FieldDefinitions.Add(c);

            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["selectSnowCatchment"], new SimpleCommand(new CommandDelegate(SelectCatchment))));
        }

        #endregion Protected Methods 
        #region Properties (1)

        /// <summary>
        /// Exposes the table editor model created in the constructor, which works through the same
        /// SnowPackElementManager.
        /// </summary>
        public SnowPackElementTableEditorModel SnowPackElementTableEditorModel
        {
            get
            {
                return m_snowPackElementTableEditorModel;
            }

        }

        #endregion Properties

        #region Private Methods (6) 

        /// <summary>
        /// Builds the catchment choices for one element. It returns an empty list unless three
        /// things hold: the field is positioning, its value at that element is an int, and that id
        /// exists in the domain data set. When they hold, it wraps the referenced element's own
        /// manager and returns that wrapper's AvailableChoices.
        /// </summary>
        private System.Collections.IList InitializeDomainElementList(IFieldDefinition afd, int index)
        {
            System.Collections.IList l = new System.Collections.ArrayList(1);
            if (afd is IPositioningFieldDefinition)
            {
                IPositioningFieldDefinition pfd = (IPositioningFieldDefinition)afd;

                // The index argument is treated as an element id and converted to a position
                // before the value is read.
                object o = pfd.GetValueAt(this.GetPositionFromId(index));

                // A null value, or one that is not an int (for example, when no catchment is set),
                // falls through to the empty list.
                if (o != null && o is int)
                {
                    int id = (int)o;
                    if (this.Manager.DomainDataSet.Exists(id))
                    {
                        // The wrapper holds just the one referenced id, and its manager is chosen
                        // by that element's domain type id, so the choices are computed from the
                        // catchment's own type.
                        ModelingElementManagerWrapper mew = new ModelingElementManagerWrapper(new HmIDCollection(id), this.Manager.DomainDataSet.DomainElementManager(Manager.DomainDataSet.DomainElementTypeID(id)), true, null, Project.Options.ElementIdentifierFormat);
                        return mew.AvailableChoices(afd, index);
                    }
                }
            }
            return l;
        }

        /// <summary>
        /// Handler for the catchment field's extra command. The pick starts only when this editor's
        /// data set is the project's current one. Otherwise the command does nothing.
        /// </summary>
        void SelectCatchment()
        {
            if (ValidCurrentProject())
            {
                // Only elements of type id 6 are accepted by the pick, and the chosen id is
                // written to the SnowPack_SnowCatchment field.
                DoSelectionSinglePick("SnowPack_SnowCatchment", 6);
            }
        }

        /// <summary>
        /// Starts an interactive pick. It subscribes to the pick's end first, then announces
        /// interactive mode, raises SelectionStarted, shows the assistance form and hands the pick
        /// to the feature manager. The subscription comes first so the end is not missed however
        /// quickly the pick finishes.
        /// </summary>
        void DoSelectionSinglePick(string astringFieldname, params int[] avalidTypeIds)
        {
            m_selectionSinglePick = new SelectionSinglePick(Manager.DomainDataSet, this, astringFieldname, avalidTypeIds);
            m_selectionSinglePick.SelectionEnded += new SelectionEndedEventHandler(HandleSelectionEnded);
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.InteractiveModeStarted);
            if (SelectionStarted != null)
            {
                SelectionStarted(this, EventArgs.Empty);
            }

            // Show is modeless, so this method returns while the user is still picking. Completion
            // arrives through HandleSelectionEnded.
            Form f = new SelectFromDrawingAssistanceForm(m_selectionSinglePick, ((GraphicalApplicationModel)ApplicationModel).FeatureManager);
            f.Show();
            if (ApplicationModel.Context.IsAutoCADObserving)
            {
                ((GraphicalApplicationModel)ApplicationModel).FeatureManager.DoSinglePick(m_selectionSinglePick, false, TextManager.Current["SinglePickSelectionLabel"]);
            }
            else
            {
                ((GraphicalApplicationModel)ApplicationModel).FeatureManager.DoSinglePick(m_selectionSinglePick, false, TextManager.Current["SinglePickSelectionLabel"]);
            }
        }

        /// <summary>
        /// Returns true only when the current project's data source and this editor's data source
        /// report the same FileName and the two data sets have the same Id. For example, the same
        /// file with a different data set id gives false.
        /// </summary>
        private bool ValidCurrentProject()
        {
            IDomainProject p = (IDomainProject)((DomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject;
            IDataSourceConnection currentConnection = (IDataSourceConnection)p.DomainDataSet.DomainDataSetManager.DataSource;
            IDataSourceConnection editorConnection = (IDataSourceConnection)(Manager.DomainDataSet.DomainDataSetManager.DataSource);
            return (currentConnection.GetConnectionProperty(ConnectionProperty.FileName) == editorConnection.GetConnectionProperty(ConnectionProperty.FileName)) && p.DomainDataSet.Id == Manager.DomainDataSet.Id;
        }

        /// <summary>
        /// Reverses the start sequence: it announces that interactive mode has ended, raises
        /// SelectionEnded, then detaches from the pick. Removing a newly created delegate works
        /// because delegate equality compares target and method.
        /// </summary>
        void HandleSelectionEnded(object sender, SelectionEndedEventArgs args)
        {
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.InteractiveModeEnded);
            if (SelectionEnded != null)
            {
                SelectionEnded(this, EventArgs.Empty);
            }
            if (m_selectionSinglePick != null)
            {
                m_selectionSinglePick.SelectionEnded -= new SelectionEndedEventHandler(HandleSelectionEnded);
            }
        }

        /// <summary>
        /// Target of the delegate given to SnowPackElementManager. It returns ElementId as it is at
        /// call time.
        /// </summary>
        int GetElementId()
        {
            return ElementId;
        }

        #endregion Private Methods 

    }

}
