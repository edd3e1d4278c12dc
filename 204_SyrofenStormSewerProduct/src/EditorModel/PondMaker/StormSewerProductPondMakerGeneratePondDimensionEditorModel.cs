/*
 * Copies a storm sewer element's pipe settings into the pond maker's pipe volume fields when a
 * pond dimension is generated, as undoable edits. It reads the barrel count and the stored pipe
 * length and diameter. PipeLengthOrDiameter then takes the place of one of the two dimensions,
 * chosen by the dimension type. Finally it writes the volume type, barrel count, length and
 * diameter into the pond maker fields, each as its own undoable action added to the caller's
 * composite action.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer;
using Syrofen.StormSewer.EditorModel.PondMaker;

namespace Syrofen.StormSewerProduct.EditorModel.PondMaker
{
	public class StormSewerProductPondMakerGeneratePondDimensionEditorModel 
        : PondMakerGeneratePondDimensionEditorModel
	{
        /// <summary>
        /// Numeric codes: the event kind passed to each undoable action, and the working unit set
        /// on all four pipe dimension fields.
        /// </summary>
        private const int CurrentScenarioEventKind = 121;
        private const UnitConversionManager.UnitIndex PipeDimensionUnitIndex = (UnitConversionManager.UnitIndex)63;

        public StormSewerProductPondMakerGeneratePondDimensionEditorModel(int elementId, 
            IEngineWrapperForPondMaker engineWrapper, 
            IPondMakerFactory pondMakerFactory, IModelingElementManager amanager, 
            NumericPresentationManager anpm, SupportElementEventChannel supportChannel, 
            UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationModel) 
            : base(elementId, engineWrapper, pondMakerFactory, amanager, anpm, supportChannel, 
                   aundomanager, aprojectDomain, aapplicationModel)
		{
		}

	    protected override void AssignPipeDimensionsToPondMaker(
            ISupportElementManager pondMakerManager, IEditField pondVolumeTypeField,
	            PondMakerPondDimensionType pondDimensionType, CompositeUndoableAction compositeAction)
	    {
	        IField pipesField = pondMakerManager.SupportElementField("PondMaker_NumberOfBarrels");

	        // The field named PipeLengthType_PipeDiameter is held as lengthField and
	        // PipeDiameterType_PipeLength as diameterField; the branch below reads the diameter
	        // from the first and the length from the second.
	        IUnitizedField lengthField = (IUnitizedField) pondMakerManager.SupportElementField(
                "PipeLengthType_PipeDiameter");
	        IUnitizedField diameterField = (IUnitizedField) pondMakerManager.SupportElementField(
                "PipeDiameterType_PipeLength");

	        // Source and target dimension fields share one working unit, so the doubles read below
	        // are written back in the same unit they were read in.
	        lengthField.WorkingUnitIndex = PipeDimensionUnitIndex;
	        diameterField.WorkingUnitIndex = PipeDimensionUnitIndex;

	        IEditField pondMakerField = (IEditField) pondMakerManager.SupportElementField(
	            "PipeVolumeType_NumberOfBarrels");
	        IEditField pondMakerLengthField = (IEditField) pondMakerManager.SupportElementField(
                "PipeVolumeType_Length");
	        IEditField pondMakerDiameterField = (IEditField) pondMakerManager.SupportElementField(
                "PipeVolumeType_PipeDiameter");
	        ((IUnitizedField) pondMakerDiameterField).WorkingUnitIndex = PipeDimensionUnitIndex;
	        ((IUnitizedField) pondMakerLengthField).WorkingUnitIndex = PipeDimensionUnitIndex;

	        double pipeLength;
	        double pipeDiameter;
	        // Example: with kCalculatePipeDiameter and PipeLengthOrDiameter of 100, length becomes
	        // 100 and diameter is read from the stored field for ElementId; any other type uses
	        // 100 as the diameter and reads the length instead.
	        if (pondDimensionType == PondMakerPondDimensionType.kCalculatePipeDiameter)
	        {
	            pipeDiameter = lengthField.GetDoubleValue(ElementId);
	            pipeLength = PipeLengthOrDiameter;
	        }
	        else
	        {
	            pipeDiameter = PipeLengthOrDiameter;
	            pipeLength = diameterField.GetDoubleValue(ElementId);
	        }

            // Volume type is set first, from the factory's mapping of the dimension type, and each
            // action is done into the caller's compositeAction.
            UndoableDomainFieldModifiedAction undoableAction =
                new UndoableDomainFieldModifiedAction(CurrentScenarioEventKind, ElementId,
                    pondVolumeTypeField, PondMakerFactory.GetVolumeTypeFor(pondDimensionType),
                    DomainElementEventChannel, Project);
            undoableAction.DoAction(compositeAction);

            // The barrel count is copied as the raw value read from pipesField, without
            // conversion.
            undoableAction = new UndoableDomainFieldModifiedAction(CurrentScenarioEventKind,
                ElementId, pondMakerField, pipesField.GetValue(ElementId),
                    DomainElementEventChannel, Project);
            undoableAction.DoAction(compositeAction);

            undoableAction = new UndoableDomainFieldModifiedAction(CurrentScenarioEventKind, ElementId,
                pondMakerLengthField, pipeLength,
                DomainElementEventChannel, Project);
            undoableAction.DoAction(compositeAction);

            undoableAction = new UndoableDomainFieldModifiedAction(CurrentScenarioEventKind, ElementId,
                pondMakerDiameterField, pipeDiameter,
                DomainElementEventChannel, Project);
            undoableAction.DoAction(compositeAction);
	    }
	}
}
