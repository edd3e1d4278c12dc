/*
 * Edits a single element's OutfallSelected property through one pick-only choice field whose
 * options come from the active outfall ID collection given at construction. The constructor stores
 * its dependencies and then seeds the field with the first active outfall. Choices are built when
 * the field asks for them, and each ID is labelled with the project's element identifier format. A
 * drawing-selection command raises SingleElementSelectionStarted, shows a select-from-drawing form
 * and starts a single pick. When the pick ends, a positive ID is written into the field and
 * SingleElementSelectionEnded is relayed. A picked ID counts as valid only when it is in that same
 * active outfall collection.
 */
using System;
using System.Data;
using System.Collections;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using System.Collections.Generic;
using Tks = Syrofen.Support.Support.TextManager;


namespace Syrofen.StormSewerProduct.Support.File.Export.FenleLix
{
    public class MicroDraiangeExportOutfallSelectionEditorModel : SingleElementEditorModelBase
    {

        /// <summary>
        /// The active outfall collection must be stored before InitializeFieldValue runs, since
        /// that method reads its first ID. It also expects the field definitions to exist already
        /// and the collection to hold at least one ID.
        /// </summary>
        public MicroDraiangeExportOutfallSelectionEditorModel(IApplicationModel aapplicationModel,
                                                              IDomainDataSet adomainDataSet, 
                                                              IFeatureManager afeatureManager,
                                                              MicroDraiangeExportOutfallSelectionElement amicroDraiangeExportOutfallSelectionElement,
                                                              HmIDCollection acollActiveOutfall)
            : base("MicroDraiangeExportOutfallSelectionEditorModel", amicroDraiangeExportOutfallSelectionElement)
        {
            m_DomainDataSet = adomainDataSet;
            m_featureManager = afeatureManager;
            m_applicationModel = aapplicationModel;
            m_collActiveOutfall = acollActiveOutfall;
            InitializeFieldValue();
        }

        /// <summary>
        /// Raised before the drawing pick is launched and after it finishes, in each case only when
        /// a handler is attached.
        /// </summary>
        public event EventHandler SingleElementSelectionStarted;
        public event SelectionEndedEventHandler SingleElementSelectionEnded; 

        /// <summary>
        /// Because of the as cast, this is null if Element is not a
        /// MicroDraiangeExportOutfallSelectionElement.
        /// </summary>
        public MicroDraiangeExportOutfallSelectionElement OutfallSelectionElement
        {
            get { return (Element as MicroDraiangeExportOutfallSelectionElement); }
        }

        /// <summary>
        /// Assumes the outfall choice field is the last entry in FieldDefinitions, as
        /// InitializeFieldDefinitions adds it last. The first active outfall ID becomes its
        /// starting value.
        /// </summary>
        private void InitializeFieldValue()
        {
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Value = m_collActiveOutfall[0];
        }

        protected override void InitializeFieldDefinitions()
        {
            IAttributeDefinition adef = null;
            IField fld = null;

            // The attribute is an int keyed by the same name that FieldDefinitionNamed and
            // SelectionSinglePick use later. ObjectAttributeModel binds it to the element's
            // OutfallSelected property, matching ElementProperties.
            adef = new DisconnectedAttributeDefinition("MicroDraiangeExportOutfallSelection.OutfallSelected", typeof(int), null, Unit.None, null, "MicroDraiangeExportOutfallSelection.OutfallSelected", null, null, 0);
            fld = new ObjectAttributeModel(adef, this.Element, "OutfallSelected");
            // The new definition is then reached as the last entry to configure it. Key is
            // displayed and Value is stored, matching the DictionaryEntryEx(label, id) pairs built
            // by ChoicesHandleOutfallSelected, and a SelectOutfall command is attached that runs
            // the drawing pick.
            this.FieldDefinitions.Add(new ChoiceFieldDefinition(
                                this,
                                (IEditField)fld,
                                ((IEditField)fld).Name
                                ));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = ChoicesHandleOutfallSelected;
            // Select From Drawing Command is added
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("SelectOutfall", new SimpleCommand(ExtraEditCommandDrawingElementSelection)));
        }


        /// <summary>
        /// Lists the one element property this editor handles; the name must match the property
        /// passed to ObjectAttributeModel above.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return (new string[] { "OutfallSelected" });
            }
        }


        private void SelectionSinglePick_SelectionStarted()
        {
            if (this.SingleElementSelectionStarted != null)
            {
                SingleElementSelectionStarted(this, EventArgs.Empty);
            }
        }
        private void SelectionSinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
        {
            try
            {
                // Only a positive Id is stored: for example, 57 is written into the outfall field
                // at the current Position. Zero or below leaves the field as it was, yet the ended
                // event below is still relayed with the original sender and args.
                if (e.Id > 0)
                {
                    (FieldDefinitionNamed("MicroDraiangeExportOutfallSelection.OutfallSelected") as IPositioningFieldDefinition).SetValueAt(Position, e.Id);
                }
                if (this.SingleElementSelectionEnded != null)
                {
                    SingleElementSelectionEnded(sender, e);
                }
            }
            catch (Exception ex)
            {
             // The failure is traced at Debug1 with this method's name and then thrown on to the
             // caller.
             TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "SelectionSinglePick_SelectionEnded", ex);
                throw ex;
            }
        }
        /// <summary>
        /// Launch the selection form.
        /// </summary>
        private void ExtraEditCommandDrawingElementSelection()
        {
            try
            {

                // Order matters here: listeners hear that selection started, the end handler is
                // hooked up, and only then are the form shown and the pick begun, so a pick that
                // ends quickly still reaches SelectionSinglePick_SelectionEnded.
                SelectionSinglePick_SelectionStarted();
                SelectionSinglePick.SelectionEnded += new SelectionEndedEventHandler(SelectionSinglePick_SelectionEnded);

                // The form and the pick below share the same SelectionSinglePick instance, so its
                // validator and element types apply to both.
                Syrofen.Mapping.Forms.SelectFromDrawingAssistanceForm selectForm = new Syrofen.Mapping.Forms.SelectFromDrawingAssistanceForm(SelectionSinglePick, FeatureManager);
                Syrofen.Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface);
                Syrofen.Framework.Windows.Forms.Library.FormLibrary.Show(selectForm, ApplicationModel.UserInterface.OwnerWindow);

                // Any platform type other than All uses the feature manager's prompted single pick
                // with a localized prompt. All instead treats the manager as an
                // IStandAloneFeatureManager.
                if (FeatureManager.PlatformType != PlatformType.All)
                    FeatureManager.DoSinglePick(SelectionSinglePick, false, Tks.Current["selectFromDrawingPrompt"]);
                else
                    (FeatureManager as IStandAloneFeatureManager).DoSingleElementPick(SelectionSinglePick);
            }
            catch (Exception ex)
            {
               TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "ExtraEditCommandDrawingElementSelection()", ex);
                throw ex;
            }
        }
        /// <summary>
        /// Ignores both parameters and builds one entry per active outfall ID, in collection order.
        /// For example, IDs {12, 40} give two entries whose keys are the formatted labels and whose
        /// values are 12 and 40.
        /// </summary>
        private IList ChoicesHandleOutfallSelected(IFieldDefinition afieldDefinition, int aiID)
        {
            IList collOutfallsList = new ArrayList();

            int iOutfallElementType = (int)DomainElementType.OutfallElementManager;
            IField fldLabel = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.OutfallElementManager);

            HmIDCollection.IHmIDCollectionEnumerator enumOutfalls = m_collActiveOutfall.GetEnumerator();
            while (enumOutfalls.MoveNext())
            {
                int iOutfallID = enumOutfalls.Current;
                string strLabel  = (string)fldLabel.GetValue(iOutfallID);

                // Each ID gets its own wrapper over a one-ID collection and the outfall manager,
                // so DisplayLabel can format the label with the current project's
                // ElementIdentifierFormat. This requires ApplicationModel to be an
                // IProjectApplicationModel with a current project.
                ModelingElementManagerWrapper oOutfallManager = new ModelingElementManagerWrapper(
                                                                new HmIDCollection(new int[] { iOutfallID }),
                                                                 this.DomainDataSet.DomainElementManager(iOutfallElementType), 
                                                                 true, 
                                                                 null,
                                                                 (ApplicationModel as IProjectApplicationModel).ProjectManager.CurrentProject.Options.ElementIdentifierFormat);

                collOutfallsList.Add(new DictionaryEntryEx(oOutfallManager.DisplayLabel(iOutfallID, strLabel), iOutfallID, DictionaryEntryExStringType.None));
            }

            return (collOutfallsList);
        }

        private Syrofen.Domain.IDomainDataSet DomainDataSet
        {
            get
            {
                return m_DomainDataSet;
            }
        }
        private IFeatureManager FeatureManager
        {
            get
            {
                return m_featureManager;
            }
        }
        private IApplicationModel ApplicationModel
        {
            get
            {
                return m_applicationModel;
            }
        }
        /// <summary>
        /// Created on first access and reused afterwards. It writes to the outfall field, stores a
        /// single ID, accepts outfall and pond element types, and passes each candidate to
        /// IsValidOutfallElement.
        /// </summary>
        private SelectionSinglePick SelectionSinglePick
        {
            get
            {
                if (m_selectionSinglePick == null)
                {
                    m_selectionSinglePick = new SelectionSinglePick(this.DomainDataSet, 
                                                                    this,
                                                                    "MicroDraiangeExportOutfallSelection.OutfallSelected", 
                                                                    0, // store single ID
                                                                    new GenericGetOneObjectWithOneParameterEventHandler<int, bool>(IsValidOutfallElement), 
                                                                    new int[]{(int)DomainElementType.OutfallElementManager, (int)DomainElementType.PondElementManager});
                }
                return (m_selectionSinglePick);
            }
        }

        /// <summary>
        /// Returns false for a pond or for an outfall outside the active collection, even though
        /// the pick's element types include ponds.
        /// </summary>
        private bool IsValidOutfallElement(int outfallID)
        {
            return (AvailableOutfalls.Contains(outfallID));
        }
        /// <summary>
        /// Built on first use with capacity equal to the active outfall count, so repeated validity
        /// checks are set lookups.
        /// </summary>
        private Hashset AvailableOutfalls
        {
            get
            {
                if (m_AvailableOutfallsSet == null)
                {
                    m_AvailableOutfallsSet = new Hashset(m_collActiveOutfall.Count);
                    m_AvailableOutfallsSet.AddAll(m_collActiveOutfall);
                }
                return (m_AvailableOutfallsSet);
            }
        }
        private Syrofen.Domain.IDomainDataSet m_DomainDataSet;
        private Syrofen.Mapping.Support.IFeatureManager m_featureManager;
        private IApplicationModel m_applicationModel;

        private SelectionSinglePick m_selectionSinglePick;
        private Hashset m_AvailableOutfallsSet;
        /// <summary>
        /// Feeds the field's initial value, the choice list and the set of valid picks.
        /// </summary>
        private HmIDCollection m_collActiveOutfall;
    }
}
