/*
 * Edits the design and routing outlet structure choices of a worksheet element that is not stored
 * in the domain. It also moves the design choice to and from the selected pond maker support
 * element. Both fields are object attribute models over the element's DesignOutletStructureId and
 * RoutingOutletStructureId properties, offered as pick-only choices over all outlet structure
 * support elements. ChangePondMakerWorksheet selects a pond maker and loads its stored design
 * outlet structure into the element, and CommitOutletStructureToDesignTrial writes the element's
 * design choice back. Until a pond maker ID above zero is set, both fields are read-only and
 * nothing is loaded or written.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    public class PondMakerWorksheetDisconnectedEditorModel : SingleElementEditorModelBase
    {
        #region Fields

        /// <summary>
        /// Support element types queried for the outlet structure choices and for the pond maker
        /// field, respectively.
        /// </summary>
        private const int OutletStructureElementTypeId = 2;
        private const int PondMakerElementTypeId = 121;

        IDomainProject m_Project;
        /// <summary>
        /// Cached on first use by DesignOutletStructureField.
        /// </summary>
        IEditField m_DesignOutletStructureIdField;
        /// <summary>
        /// The selected pond maker. Zero or less means none: the fields become read-only, and
        /// loading and committing do nothing.
        /// </summary>
        int m_PondMakerId;

        #endregion

        #region Constructor

        public PondMakerWorksheetDisconnectedEditorModel(object element, NumericPresentationManager npm, IDomainProject project)
            : base("PondMakerWorksheetDisconnectedEditorModel", npm, element)
        {
            m_Project = project;
            // Called here, after the project is stored, because field setup reads Project. With a
            // null project no fields are defined.
            InitializeFieldDefinitions();
        }

        #endregion

        #region EditorModel interface

        public void ChangePondMakerWorksheet(int newPondMakerId)
        {
            m_PondMakerId = newPondMakerId;
            if (newPondMakerId > 0)
            {
                // A stored null means no outlet structure and is loaded as 0. With an ID of zero
                // or less the element keeps its current value.
                object currentWorksheetOutletId = DesignOutletStructureField.GetValue(PondMakerId);
                PondMakerWorksheetElement.DesignOutletStructureId = currentWorksheetOutletId == null ? 0 : (int)currentWorksheetOutletId;
            }
        }

        public void CommitOutletStructureToDesignTrial()
        {
            if (PondMakerId > 0)
            {
                // The element uses 0 for none, but the pond maker field stores null for none, so 0
                // is converted before writing. Example: picking the none entry gives 0, which
                // clears the pond maker's design outlet structure.
                object valueToSet = PondMakerWorksheetElement.DesignOutletStructureId;
                if (PondMakerWorksheetElement.DesignOutletStructureId == 0)
                {
                    valueToSet = null;
                }

               DesignOutletStructureField.SetValue(m_PondMakerId, valueToSet);
            }
        }

        #endregion

        #region Attributes

        int PondMakerId
        {
            get { return m_PondMakerId; }
            set { m_PondMakerId = value; }
        }

        #endregion

        #region Base class overrides

        protected override void InitializeFieldDefinitions()
        {
            if (Project != null)
            {
                // Both definitions bind to element properties by name, so these names must match
                // ElementProperties and the element's own properties.
                IField field = new ObjectAttributeModel(NewDesignOutletStructureAttributeDefinition(), Element, "DesignOutletStructureId");
                ChoiceFieldDefinition tmpFieldDef = new ChoiceFieldDefinition(this, field, field.Name);
                tmpFieldDef.ChoicesDelegate = AvailableDesignOutletStructures;
                tmpFieldDef.PickOnly = true;
                // Choices are key/value entries: the key is shown and the value, the outlet
                // structure ID, is stored.
                tmpFieldDef.ChoiceDisplayMember = "Key";
                tmpFieldDef.ChoiceValueMember = "Value";
                tmpFieldDef.ReadOnlyDelegate += HandleOutletStructureReadOnly;
                FieldDefinitions.Add(tmpFieldDef);

                field = new ObjectAttributeModel(NewRoutingOutletStructureAttributeDefinition(), Element, "RoutingOutletStructureId");
                tmpFieldDef = new ChoiceFieldDefinition(this, field, field.Name);
                tmpFieldDef.ChoicesDelegate = AvailableRoutingOutletStructures;
                tmpFieldDef.PickOnly = true;
                tmpFieldDef.ChoiceDisplayMember = "Key";
                tmpFieldDef.ChoiceValueMember = "Value";
                tmpFieldDef.ReadOnlyDelegate += HandleOutletStructureReadOnly;
                FieldDefinitions.Add(tmpFieldDef);
            }
        }

        protected override string[] ElementProperties
        {
            // The two element properties this model edits, matching the ObjectAttributeModel
            // bindings in InitializeFieldDefinitions.
            get { return new string[] { "DesignOutletStructureId", "RoutingOutletStructureId" }; }
        }

        private IAttributeDefinition NewDesignOutletStructureAttributeDefinition()
        {
            // An int attribute with no unit, no validation and a default of 0; only the name and
            // label key differ between the design and routing definitions.
            return new DisconnectedAttributeDefinition("DesignOutletStructureId", typeof(int), string.Empty, Syrofen.Support.Units.Unit.None, ChoiceValidaterFactory.Current.None(), "DesignOutletStructureFieldLabelKey", string.Empty, null, 0);
        }

        private IAttributeDefinition NewRoutingOutletStructureAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("RoutingOutletStructureId", typeof(int), string.Empty, Syrofen.Support.Units.Unit.None, ChoiceValidaterFactory.Current.None(), "RoutingOutletStructureFieldLabelKey", string.Empty, null, 0);
        }


        /// <summary>
        /// Lists every outlet structure support element. The none entry (value 0) is put first only
        /// when the list is empty or the selected ID does not exist in the data set, so a selection
        /// that exists hides it. Example: with three outlet structures and a selected ID of 0 that
        /// is not an existing element, the caller receives four entries.
        /// </summary>
        private IList AvailableOutletStructures(int selectedOutletStructureId, IFieldDefinition fd, int id)
        {
            HmIDCollection collectionIDs = DomainDataSet.SupportElementManager(OutletStructureElementTypeId).ElementIDs();
            ModelingElementManagerWrapper filteredManager = new ModelingElementManagerWrapper(collectionIDs, DomainDataSet.SupportElementManager(OutletStructureElementTypeId), true, null, Project.Options.ElementIdentifierFormat);
            IList tmpIList = filteredManager.AvailableChoices(fd, id);
            if (tmpIList.Count > 0 && DomainDataSet.Exists(selectedOutletStructureId))
            {
                return tmpIList;
            }
            tmpIList.Insert(0, new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0));

            return tmpIList;
        }

        #endregion

        #region Helper Methods and Properties

        private PondMakerWorksheetElement PondMakerWorksheetElement
        {
            get { return (PondMakerWorksheetElement)Element; }
        }

        private IDomainProject Project
        {
            get { return m_Project; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_Project.DomainDataSet; }
        }

        private IEditField DesignOutletStructureField
        {
            get
            {
                if (m_DesignOutletStructureIdField == null)
                {
                    ISupportElementManager pondMakersToma = DomainDataSet.SupportElementManager(PondMakerElementTypeId);
                    // Looked up once from the pond maker support element manager and reused by
                    // both loading and committing.
                    m_DesignOutletStructureIdField = (IEditField)pondMakersToma.SupportElementField("PondMaker_DesignOutletStructureID");
                }
                return m_DesignOutletStructureIdField;
            }
        }

        private bool HandleOutletStructureReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
        {
            // Read-only while no pond maker is selected.
            return m_PondMakerId > 0 ? false : true;
        }

        private IList AvailableDesignOutletStructures(IFieldDefinition fd, int id)
        {
            return AvailableOutletStructures(PondMakerWorksheetElement.DesignOutletStructureId, fd, id);
        }

        private IList AvailableRoutingOutletStructures(IFieldDefinition fd, int id)
        {
            return AvailableOutletStructures(PondMakerWorksheetElement.RoutingOutletStructureId, fd, id);
        }

        #endregion
    }
}
