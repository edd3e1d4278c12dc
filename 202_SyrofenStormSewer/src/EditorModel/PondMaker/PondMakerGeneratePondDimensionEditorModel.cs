/*
 * Wraps one pond maker support element for the step that generates pond dimensions.
 * ComputePondDimensions reads the chosen dimension type and asks the engine wrapper for results,
 * which it caches. For the two pipe types the result is a single length-or-diameter value; every
 * other type gets paired elevation and area arrays. AssignGeneratedPondDimensionsToPondMaker later
 * writes those cached values onto the pond maker as one composite undoable action, so a successful
 * compute must come first. ValidatePondDimensionInput enforces that order, and
 * HandleElementsChanged clears the up-to-date flag after any element change.
 */
#region Imports

using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.EditorModel.Components;
using Syrofen.Framework.Application;
using Syrofen.Calculations.StormDerivedEngine;

#endregion // Imports

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    /// <summary>
    /// Adds the compute and assign workflow to the support element editor base, plus field
    /// definitions for the dimension inputs and the peak-flow storage results.
    /// </summary>
    public class PondMakerGeneratePondDimensionEditorModel : GraphicalSupportElementEditorModelBase
    {
        #region Fields

        private IEngineWrapperForPondMaker m_EngineWrapper;
        private IPondMakerFactory m_pondMakerFactory; 
        /// <summary>
        /// Only a successful ComputePondDimensions sets this, and only HandleElementsChanged clears
        /// it. A failed compute leaves it as it was.
        /// </summary>
        private bool m_ResultsUpToDate;
        /// <summary>
        /// Filled by the elevation-type engine call in parallel with m_AreaSquareFeet. Entry i of
        /// each array forms one row of the elevation–area list written by
        /// AssignGeneratedPondDimensionsToPondMaker.
        /// </summary>
        private double[] m_ElevationFeet;
        private double[] m_AreaSquareFeet;
        /// <summary>
        /// The single output of the pipe-type engine call. AssignPipeDimensionsToPondMaker decides
        /// from the dimension type whether it is used as the length or the diameter.
        /// </summary>
        private double m_PipeLengthOrDiameter;

        #endregion // Fields
        #region Properties

        public bool AreResultsUpToDate 
        { 
            get
            {
                return m_ResultsUpToDate;
            }
        }

        #endregion // Properties
        #region Constructors

        /// <summary>
        /// Position is set from the index of elementId in ElementIds, which selects the element
        /// this model edits. The wrapper and factory are kept for the later compute and assign
        /// calls.
        /// </summary>
        public PondMakerGeneratePondDimensionEditorModel(int elementId, IEngineWrapperForPondMaker engineWrapper, IPondMakerFactory pondMakerFactory, IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel supportChannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationModel)
            : base("PondMakerGeneratePondDimensionEditorModel", 
                  121, 
                  amanager, 
                  anpm, 
                  supportChannel, 
                  aundomanager, 
                  aapplicationModel)
        {
            ((IElementEditorModel)this).Position = base.ElementIds.IndexOf(elementId);

            m_EngineWrapper = engineWrapper;
            m_pondMakerFactory = pondMakerFactory;
        }
        
        #endregion //Constructors

        #region Methods
        #region Public

        public PondMakerPondDimensionType GetPondDimensionType()
        {
            // Relies on the choice field definition that InitializeFieldDefinitions registers for
            // PondMaker_PondDimension.
            IDomainFieldDefinition definition = (IDomainFieldDefinition)FieldDefinitionNamed("PondMaker_PondDimension"); 
            return (PondMakerPondDimensionType)definition.GetValue(base.ElementId);
        }

        public int GetPondId()
        {
            // Reads the field straight from the support element manager, so this works without a
            // registered field definition.
            ISupportElementManager manager = (ISupportElementManager)Manager;
            IField pondIdField = manager.SupportElementField("PondMaker_PondID");
            return (int)pondIdField.GetValue(base.ElementId);
        }

        /// <summary>
        /// Returns the engine wrapper's success flag. On success the out parameters have replaced
        /// the cached values and the results are marked up to date.
        /// </summary>
        public bool ComputePondDimensions()
        {
            PondMakerPondDimensionType pondDimensionType = GetPondDimensionType();
            IPondMakerCalculator calculator = PondMakerFactory.NewPondMakerCalculator(Project.DomainDataSet, base.ElementId, m_EngineWrapper);
            // The calculator's design-scenario check runs before either engine call.
            calculator.DetermineDesignScenariosAndCheckToHaveResults();  

            bool canCompute;

            // Pipe-length and pipe-diameter types yield one number. All other types yield the
            // elevation and area arrays, leaving the pipe value untouched.
            if (IsPipeDimensionType(pondDimensionType))
            {
                canCompute = m_EngineWrapper.ComputePondDimensionsForPipeTypes(base.ElementId, out m_PipeLengthOrDiameter);
            }
            else
            {
                canCompute = m_EngineWrapper.ComputePondDimensionsForElevationTypes(base.ElementId, out m_ElevationFeet, out m_AreaSquareFeet);
            }

            // The flag is only ever raised here, so results from a failed call never count as
            // current.
            if (canCompute)
            {
                m_ResultsUpToDate = true; 
            }

            return canCompute;
        }

        /// <summary>
        /// Throws an ApplicationException with a localized message unless a successful compute has
        /// happened since the last element change. Call it before assigning, because assignment
        /// reads the cached results without checking.
        /// </summary>
        public void ValidatePondDimensionInput()
        {
            if (!AreResultsUpToDate) 
            {
                throw new ApplicationException(TextManager.Current["sw.PondMakerMustComputeDimensionsBeforeOK"]);
            }
        }

        /// <summary>
        /// Every field change is recorded into one composite action, and that action is registered
        /// with the undo manager only at the end. A single undo therefore reverts the volume type
        /// together with the dimensions.
        /// </summary>
        public void AssignGeneratedPondDimensionsToPondMaker()
        {
            IDomainDataSet dataSet = Project.DomainDataSet;
            ISupportElementManager pondMakerManager = dataSet.SupportElementManager((int)SupportElementType.PondMaker);
            IEditField pondVolumeTypeField = (IEditField) pondMakerManager.SupportElementField("VolumeType");
            PondMakerPondDimensionType pondDimensionType = GetPondDimensionType(); 

            // Created before any DoAction so that each change below is recorded inside it.
            CompositeUndoableAction compositeAction = base.UndoManager.NewCompositeUndoableAction(TextManager.Current["ApplyGeneratedPondDimensionsUndoTag"]);

            if (IsPipeDimensionType(pondDimensionType))
            {
                AssignPipeDimensionsToPondMaker(pondMakerManager, pondVolumeTypeField, pondDimensionType, compositeAction);   
            }
            else
            {
                IField elevationAreaListItemsField = pondMakerManager.SupportElementField("ElevationAreaListItem");
                // Starting from an empty list manager means the list written back holds only the
                // generated rows.
                ICollectionFieldListManager listManager = ((ICollectionField)elevationAreaListItemsField).GetEmptyCollectionFieldListManager();

                IEditField pondElevationField = (IEditField)listManager.Field("ElevationAreaListItem_PondElevation");
                IEditField pondAreaField = (IEditField)listManager.Field("ElevationAreaListItem_PondArea");

                ((IUnitizedField)pondElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet; 
                ((IUnitizedField)pondAreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet; 

                // The row count comes from the elevation array, and the area array is read at the
                // same index. For example, three computed elevations give three new rows, each
                // with its matching area.
                for (int count = 0; count < m_ElevationFeet.Length; ++count)
                {
                    int newIndex = listManager.Add();

                    pondElevationField.SetValue(newIndex, m_ElevationFeet[count]);
                    pondAreaField.SetValue(newIndex, m_AreaSquareFeet[count]);
                }

                // The volume type derived from the dimension type is written first, then the whole
                // elevation–area list is replaced in a second action.
                UndoableDomainFieldModifiedAction domainAction = new UndoableDomainFieldModifiedAction(121, base.ElementId, pondVolumeTypeField, 
                    PondMakerFactory.GetVolumeTypeFor(pondDimensionType), DomainElementEventChannel, Project);

                domainAction.DoAction(compositeAction);  

                domainAction = new UndoableDomainFieldModifiedAction(121, base.ElementId, (IEditField)elevationAreaListItemsField, 
                    listManager, DomainElementEventChannel, Project);

                domainAction.DoAction(compositeAction);
            }

            base.UndoManager.AddAction(compositeAction);
        }
        #endregion // Public
        #region Protected
        
        /// <summary>
        /// The dimension choice becomes a choice field. Each unitized input gets a formatter looked
        /// up by its field type's formatter name, and the barrel count is a plain field. Thirteen
        /// read-only result fields follow.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();
            IField fieldEdit = null;

            fieldEdit = base.SupportElementField("PondMaker_PondDimension");
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fieldEdit.Name, this, fieldEdit as IEnumeratedField));

            fieldEdit = base.SupportElementField("PondDepthType_TopSurfaceArea");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, (fieldEdit as IEditField).DefaultValue, NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));
            
            fieldEdit = base.SupportElementField("PondMaker_SideSlope");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, (fieldEdit as IEditField).DefaultValue, NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));

            fieldEdit = base.SupportElementField("PondMaker_FreeboardDepth");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, (fieldEdit as IEditField).DefaultValue, NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));

            fieldEdit = base.SupportElementField("PondMaker_TopPondElevation");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, (fieldEdit as IEditField).DefaultValue, NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));
            
            fieldEdit = base.SupportElementField("PondAreaType_PondDepth");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, (fieldEdit as IEditField).DefaultValue, NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));            
            
            fieldEdit = base.SupportElementField("PipeLengthType_PipeDiameter");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, (fieldEdit as IEditField).DefaultValue, NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));

            fieldEdit = base.SupportElementField("PipeDiameterType_DiameterIncrement");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, (fieldEdit as IEditField).DefaultValue, NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));
                
            fieldEdit = base.SupportElementField("PipeDiameterType_PipeLength");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, (fieldEdit as IEditField).DefaultValue, NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));

            fieldEdit = base.SupportElementField("PondMaker_NumberOfBarrels");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, fieldEdit, fieldEdit.Name, (fieldEdit as IEditField).DefaultValue));

            // Each result field comes from PondPackNumericalEngine's
            // PeakFlowEstimatedStorageResults and is built by NewResultFieldDefinition.
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_MaximumComputedStorage"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_EstimatedLength"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_EstimatedDiameter"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_VolumeBelowFreeboard"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_VolumeAboveFreeboard"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_TotalPondVolume"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_PondDepth"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_TopPondElevation"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_TopSurfaceArea"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_FreeboardElevation"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_FreeboardSurfaceArea"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_BottomElevation"));
            this.FieldDefinitions.Add(NewResultFieldDefinition("PeakFlowEstimatedStorageResults_BottomSurfaceArea"));
        }
         
        protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
        {
            // Clearing the flag before the base handling means any change to the elements forces a
            // new compute before ValidatePondDimensionInput passes.
            m_ResultsUpToDate = false; 
            base.HandleElementsChanged(asender, e); 
        }

        /// <summary>
        /// Writes four values into the PipeType_ fields as separate actions in the given composite:
        /// volume type, barrel count, length and diameter. Subclasses may override how pipe results
        /// are applied.
        /// </summary>
        protected virtual void AssignPipeDimensionsToPondMaker(ISupportElementManager pondMakerManager, IEditField pondVolumeTypeField, PondMakerPondDimensionType pondDimensionType, CompositeUndoableAction compositeAction)
        {
            IField numberOfBarrels = pondMakerManager.SupportElementField("PondMaker_NumberOfBarrels");
            IUnitizedField pipeDiameterField = (IUnitizedField)pondMakerManager.SupportElementField("PipeLengthType_PipeDiameter"); 
            IUnitizedField pipeLengthField = (IUnitizedField)pondMakerManager.SupportElementField("PipeDiameterType_PipeLength"); 

            // Setting feet here makes the input values read below line up with the computed value,
            // which is stored as feet too.
            pipeDiameterField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet; 
            pipeLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IEditField barrels = (IEditField)pondMakerManager.SupportElementField("PipeType_NumberOfBarrels");
            IEditField barrelLength = (IEditField)pondMakerManager.SupportElementField("PipeType_Length");
            IEditField pipeDiameter = (IEditField)pondMakerManager.SupportElementField("PipeType_PipeDiameter");
            ((IUnitizedField)pipeDiameter).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)barrelLength).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            double computedPipeDiameter;
            double computedPipeLength;

            // For kCalculatePipeDiameter, the diameter comes from the PipeLengthType_PipeDiameter
            // input and the length from PipeLengthOrDiameter. For the other pipe type it is the
            // reverse: the diameter is PipeLengthOrDiameter and the length comes from
            // PipeDiameterType_PipeLength.
            if (pondDimensionType == PondMakerPondDimensionType.kCalculatePipeDiameter)
            {
                computedPipeDiameter = pipeDiameterField.GetDoubleValue(base.ElementId);
                computedPipeLength = PipeLengthOrDiameter;
            }
            else
            {
                computedPipeDiameter = PipeLengthOrDiameter;
                computedPipeLength = pipeLengthField.GetDoubleValue(base.ElementId); 
            }

            UndoableDomainFieldModifiedAction domainAction = new UndoableDomainFieldModifiedAction(121, base.ElementId, pondVolumeTypeField, 
                PondMakerFactory.GetVolumeTypeFor(pondDimensionType), base.DomainElementEventChannel, Project);
                   
            domainAction.DoAction(compositeAction); 

            // The barrel count is copied unchanged from PondMaker_NumberOfBarrels.
            domainAction = new UndoableDomainFieldModifiedAction(121, base.ElementId, 
                barrels, numberOfBarrels.GetValue(base.ElementId), DomainElementEventChannel, Project);

            domainAction.DoAction(compositeAction);

            domainAction = new UndoableDomainFieldModifiedAction(121, base.ElementId, 
                barrelLength, computedPipeLength, DomainElementEventChannel, Project);

            domainAction.DoAction(compositeAction);

            domainAction = new UndoableDomainFieldModifiedAction(121, base.ElementId, 
                pipeDiameter, computedPipeDiameter, DomainElementEventChannel, Project);

            domainAction.DoAction(compositeAction);
        }
        #endregion
        
        #endregion // Methods

        #region Properties
        /// <summary>
        /// Holds a meaningful value only after a successful pipe-type compute.
        /// </summary>
        protected double PipeLengthOrDiameter
        {
            get 
            { 
                return m_PipeLengthOrDiameter;  
            }
        }

        protected IPondMakerFactory PondMakerFactory
        {
            get
            {
                return m_pondMakerFactory;
            }
        }
        
        #endregion // Properties

        #region Private
        
        /// <summary>
        /// The looked-up field is wrapped with the scenario manager and a GetElementId delegate, so
        /// the grid can read the result for this element in the scenario in question.
        /// </summary>
        private IFieldDefinition NewResultFieldDefinition(string fieldName)
        {
            IResultNonTimeVariantField resultField = Manager.DomainDataSet.FieldManager.ResultField(fieldName, "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults") as IResultNonTimeVariantField;
            return new ComponentResultUnitizedFieldDefinition(this, resultField, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], new ElementIdDelegate(GetElementId), null);
        }

        private Int32 GetElementId()
        {
            return base.ElementId;
        }

        /// <summary>
        /// Returns true only for kCalculatePipeLength and kCalculatePipeDiameter. Every other
        /// dimension type takes the elevation–area path.
        /// </summary>
        private bool IsPipeDimensionType(PondMakerPondDimensionType pondDimensionType)
        {
            if (pondDimensionType == PondMakerPondDimensionType.kCalculatePipeLength || pondDimensionType == PondMakerPondDimensionType.kCalculatePipeDiameter)
            {
                return true; 
            }

            return false;
        }
        #endregion // Private
    }
}
