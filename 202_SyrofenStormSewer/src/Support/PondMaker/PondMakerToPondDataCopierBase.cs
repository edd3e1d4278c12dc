/*
 * Copies a PondMaker worksheet's design data onto a pond element as undoable edits, and, through a
 * subclass, onto its pond outlet. For each of three alternative types, a PondMaker calculator
 * supplies the worksheet's alternative id. Every editable alternative field whose name also exists
 * on the PondMaker support element then receives that element's value, with collection values
 * rebuilt into the destination's collection type. All edits of one copy go into one lazily created
 * composite action, which is handed to the undo manager at the end so that RevertChanges can undo
 * the copy in one step.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.PondMaker
{
    public abstract class PondMakerToPondDataCopierBase : IPondMakerToPondDataCopier
    {
        private IDomainProject m_DomainProject;
        private IDomainDataSet m_DomainDataSet;
        private UndoManager m_UndoManager;
        /// <summary>
        /// Null between copies. CompositeAction creates it on first use, and the public copy
        /// methods clear it after handing it to the undo manager.
        /// </summary>
        private CompositeUndoableAction m_CompositeUndoableAction;
        /// <summary>
        /// Null when the copier is built from a data set; SetFieldData uses this to choose which
        /// undo action constructor to call.
        /// </summary>
        private DomainElementEventChannel m_DomainChannel;
        private IPondMakerFactory m_pondMakerFactory;

        private int m_PondId = 0;
        /// <summary>
        /// Both ids are set at the start of each copy and read by CopyFieldData, so they hold the
        /// values of the latest copy.
        /// </summary>
        private int m_PondMakerId = 0;

        #region Abstract methods

        protected abstract int GetPhysicalAlternativeTypeID();
        protected abstract int GetInitialConditionAlternativeTypeID();
        protected abstract int GetInfiltrationAndInflowAlternativeTypeID();
        /// <summary>
        /// Called after the pond fields are copied and while the same composite action is open, so
        /// edits a subclass makes through SetFieldData join the same undo step.
        /// </summary>
        protected abstract void CopyPondOutletConfigurationToPondOutletElement(int pondOutletId, int pondMakerId);

        #endregion Abstract methods

        /// <summary>
        /// Uses its own undo manager, so RevertChanges undoes only copies made by this instance;
        /// the project and channel stay null.
        /// </summary>
        public PondMakerToPondDataCopierBase(IDomainDataSet domainDataSet, IPondMakerFactory pondMakerFactory)
        {
            m_DomainDataSet = domainDataSet;
            m_UndoManager = new UndoManager(20);
            m_pondMakerFactory = pondMakerFactory;
        }

        /// <summary>
        /// Shares the project's undo manager, so each copy becomes one entry in the project's undo
        /// history.
        /// </summary>
        public PondMakerToPondDataCopierBase(IDomainProject domainProject, DomainElementEventChannel domainChannel, IPondMakerFactory pondMakerFactory)
        {
            m_DomainProject = domainProject;
            m_DomainDataSet = domainProject.DomainDataSet;
            m_UndoManager = domainProject.UndoManager;
            m_DomainChannel = domainChannel;
            m_pondMakerFactory = pondMakerFactory;
        }

        #region Public methods

        public void CopyPondAndPondOutletConfigurationToDomainElements(int pondId, int pondOutletId, int pondMakerId)
        {
            // Pond fields are copied before the outlet configuration. The composite is registered
            // only after both, then cleared so that the next copy starts a new one.
            CopyPondConfigurationToPondElementImpl(pondId, pondMakerId);
            CopyPondOutletConfigurationToPondOutletElement(pondOutletId, pondMakerId);
            m_UndoManager.AddAction(CompositeAction);
            m_CompositeUndoableAction = null;
        }

        public void CopyPondConfigurationToPondElement(int pondId, int pondMakerId)
        {
            CopyPondConfigurationToPondElementImpl(pondId, pondMakerId);
            m_UndoManager.AddAction(CompositeAction);
            m_CompositeUndoableAction = null;
        }

        /// <summary>
        /// One Undo call reverses the last action on the undo manager, which is a whole copy if no
        /// other action was added since.
        /// </summary>
        public void RevertChanges()
        {
            m_UndoManager.Undo();
        }

        /// <summary>
        /// Collects the names of the fields of the three alternative types listed here, read for
        /// alternative id 0. A name that appears in several types is listed once per type.
        /// </summary>
        public string[] GetFieldNamesToCopy()
        {
            int[] alternativeTypes = new int[]
                                        {
                                            4,
                                            6,
                                            13,
                                        };
            List<string> fieldNames = new List<string>();
            for (int i = 0; i < alternativeTypes.Length; i++)
            {
                FieldCollection fields = GetFieldsForAlternative(alternativeTypes[i], 0);

                for (int j = 0; j < fields.Count; j++)
                {
                    fieldNames.Add(fields[j].Name);
                }
            }
            return fieldNames.ToArray();
        }

        #endregion Public methods

        #region Private methods

        protected void SetPondID(int pondID)
        {
            m_PondId = pondID;
        }

        protected void SetPondMakerID(int pondMakerID)
        {
            m_PondMakerId = pondMakerID;
        }

        private void CopyPondConfigurationToPondElementImpl(int pondId, int pondMakerId)
        {
            // The ids must be set before copying, because CopyFieldData reads them instead of
            // taking them as arguments.
            SetPondID(pondId);
            SetPondMakerID(pondMakerId);

            int pondMakerAltId_Design;
            int pondMakerAltId_Inflow;
            int pondMakerAltId_Initial;
            int pondMakerAltId_Routing;
            // The calculator is built with no engine wrapper and is used here only to look up the
            // worksheet's design, inflow, initial and routing alternative ids.
            IPondMakerCalculator calc = PondMakerFactory.NewPondMakerCalculator(DomainDataSet, pondMakerId, null);
            calc.GetDesignAltIds(out pondMakerAltId_Design, out pondMakerAltId_Inflow, out pondMakerAltId_Initial, out pondMakerAltId_Routing);

            // Physical fields come from the design alternative, initial conditions from the
            // initial alternative, and infiltration and inflow from the inflow alternative.
            CopyAlternativeFields(GetPhysicalAlternativeTypeID(), pondMakerAltId_Design);
            CopyAlternativeFields(GetInitialConditionAlternativeTypeID(), pondMakerAltId_Initial);
            CopyAlternativeFields(GetInfiltrationAndInflowAlternativeTypeID(), pondMakerAltId_Inflow);
        }

        private void CopyAlternativeFields(int alternativeType, int alternativeId)
        {
            FieldCollection pondMakerFields = GetFieldsForAlternative(alternativeType, alternativeId);
            ISupportElementManager pondMakerManager = DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            FieldCollection allPondFields = pondMakerManager.SupportedFields();
            // Name lookup table of the PondMaker element's supported fields; Dictionary.Add throws
            // ArgumentException if two of them share a name.
            IDictionary<string, IField> allPondFieldsDictionary = new Dictionary<string, IField>(allPondFields.Count);
            foreach (IField field in allPondFields)
            {
                allPondFieldsDictionary.Add(field.Name, field);
            }
            
            // iterate only pond fields;
            // pond fields might not be a 1-1 equivalent to pond maker fields
            for (int i = 0; i < pondMakerFields.Count; i++)
            {
                IField pondMakerField = pondMakerFields[i];
                // Fields that are read-only, or that have no same-named PondMaker field, are
                // skipped without notice.
                if (pondMakerField is IEditField && allPondFieldsDictionary.ContainsKey(pondMakerField.Name))
                {
                    IField pondField = pondMakerManager.SupportElementField(pondMakerField.Name);
                    CopyFieldData((IEditField)pondMakerField, pondField);
                }
            }
        }

        private FieldCollection GetFieldsForAlternative(int alternativeType, int alternativeId)
        {
            return DomainDataSet.FieldManager.AlternativeFields(alternativeType, 7, alternativeId);
        }

        private void CopyFieldData(IEditField pondField, IField pondMakerField)
        {
            // The value is read through the second argument for the PondMaker element and written
            // through the first argument to the pond element.
            object valueFromPondMakerElement = pondMakerField.GetValue(PondMakerID);

            // A collection value is not written as is; it is rebuilt as a new collection of the
            // destination field's own collection type.
            if (valueFromPondMakerElement is ICollectionFieldListManager)
            {
                valueFromPondMakerElement = ConvertFromSupportToDomainCollection((ICollectionField)pondField, (ICollectionFieldListManager)valueFromPondMakerElement);
            }
            SetFieldData(pondField, 7, PondID, valueFromPondMakerElement);
        }

        protected void SetFieldData(IEditField domainField, int domainElementTypeId, int domainElementId, object newValue)
        {
            UndoableDomainFieldModifiedAction undoAction;
            // With a channel, the action is built against the channel and project; otherwise it is
            // built against the data set alone.
            if (m_DomainChannel != null)
            {
                undoAction = new UndoableDomainFieldModifiedAction(domainElementTypeId,
                                                                    domainElementId,
                                                                    domainField,
                                                                    newValue,
                                                                    m_DomainChannel,
                                                                    m_DomainProject);
            }
            else
            {
                undoAction = new UndoableDomainFieldModifiedAction(domainElementTypeId,
                                                                    domainElementId,
                                                                    domainField,
                                                                    newValue,
                                                                    DomainDataSet);
            }
            // DoAction is given CompositeAction, which creates the composite on first use, so
            // every field set during one copy ends up in the same composite.
            undoAction.DoAction(CompositeAction);
        }

        /// <summary>
        /// Builds an empty collection from the destination field, pairs each of its columns with
        /// the source column of the same name, and then copies every row column by column. For
        /// example, a source with 3 rows and a destination with 2 columns gives 3 Add calls and 6
        /// SetValue calls.
        /// </summary>
        private ICollectionFieldListManager ConvertFromSupportToDomainCollection(ICollectionField pondField, ICollectionFieldListManager supportElementCollection)
        {
            // create empty domain collection
            ICollectionFieldListManager newDomainCollection = pondField.GetEmptyCollectionFieldListManager();
            FieldCollection newDomainCollectionSupportedFields = newDomainCollection.SupportedFields();

            FieldCollection supportElementCollectionFields = new FieldCollection(newDomainCollectionSupportedFields.Count);
            for (int i = 0; i < newDomainCollectionSupportedFields.Count; i++)
            {
                supportElementCollectionFields.Add(
                    supportElementCollection.Field(newDomainCollectionSupportedFields[i].Name));
            }

            // populate new collection with same data as old one
            for (int j = 0; j < supportElementCollection.Count; j++)
            {
                // The new collection is created empty, and one row is added per source row before
                // index j is filled.
                newDomainCollection.Add();
                for (int i = 0; i < newDomainCollectionSupportedFields.Count; i++)
                {
                    IEditField supportElementField = (IEditField)newDomainCollectionSupportedFields[i];
                    IField  supportCollectionField = supportElementCollectionFields[i];
                    supportElementField.SetValue(j, supportCollectionField.GetValue(j));
                }
            }
            return newDomainCollection;
        }

        #endregion Private methods

        #region Properties

        #region Public properties

        protected int PondID
        {
            get { return m_PondId; }
        }

        protected int PondMakerID
        {
            get { return m_PondMakerId; }
        }

        protected IDomainDataSet DomainDataSet
        {
            get { return m_DomainDataSet; }
        }

        #endregion Public properties

        #region Protected properties

        /// <summary>
        /// Created lazily, then kept until it is added to the undo manager, so each copy gets
        /// its own composite action.
        /// </summary>
        protected CompositeUndoableAction CompositeAction
        {
            get
            {
                if (m_CompositeUndoableAction == null)
                {
                    m_CompositeUndoableAction = m_UndoManager.NewCompositeUndoableAction(TextManager.Current["ApplyPondMakerPondDefinitionToPond"]);
                }
                return m_CompositeUndoableAction;
            }
        }

        protected IPondMakerFactory PondMakerFactory
        {
            get { return m_pondMakerFactory; }
        }

        #endregion Protected properties

        #endregion Properties
    }
}
