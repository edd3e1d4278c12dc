/*
 * Runs the PPK storm sewer engine for one pond whose volume comes from pipes, and exposes a typed
 * reader for the results. Calculate and Validate each wrap the pond from parameters[0] in a new
 * hydraulic modeling element and put it alone in a temporary collection. They then clear the
 * inherited UserNotifications and pass that collection to the base engine run or validation.
 * NewOutputReader supplies the pipe-volume reader type that PipeVolumeOutputReader later casts to.
 */
namespace Syrofen.Calculations.HandH.Calculations.Hydraulics.Volumes
{
    #region PipeVolumeCalculator

    public class PipeVolumeCalculator : PpkStormSewerCalculatorBase, Syrofen.Calculations.StormSewer.IPipeVolumeCalculator
    {
        public PipeVolumeCalculator(Syrofen.Domain.IDomainDataSet domainDataSet, object ownerWindow, LicensingFacade.License license) : base(domainDataSet, ownerWindow, license) { }

        public override bool Calculate(Syrofen.Domain.ModelingElementCollection elements, Syrofen.Framework.Manager.IUserNotificationManager userNotificationManager, params object[] parameters)
        {
            // parameters[0] must be a PondElement: an empty array throws IndexOutOfRangeException,
            // and any other type throws InvalidCastException.
            Syrofen.Domain.ModelingObjects.Dynamic.PondElement pondElem = (Syrofen.Domain.ModelingObjects.Dynamic.PondElement) parameters[0];

            // The two enums are different types, so they are compared by integer value; a pond of
            // any other volume type returns false without running the engine.
            if ((int)pondElem.VolumeType != (int)Syrofen.Domain.StormSewer.VolumeType.Pipe)
                return false;

            // Id, manager, label and notes carry over from the pond, while the element type is
            // fixed to PipeVolume and the data type to PpkStormSewer.
            IStormSewerHHModelingElement modelElem = new Domain.StormSewerHHModelingElement(pondElem.Id, (int) ElementType.PipeVolume, pondElem.Manager, pondElem.Label, pondElem.Notes, HHSolver.Domain.DataType.PpkStormSewer);
            modelElem.Tag = string.Empty;
            Syrofen.Domain.ModelingElementCollection tempCol = new Syrofen.Domain.ModelingElementCollection();
            tempCol.Add(modelElem);
            // Notifications left from an earlier call are cleared before the engine runs.
            UserNotifications.Clear();
            return RunPpkStormSewerEngine(userNotificationManager, tempCol);
        }

        public override bool Validate(Syrofen.Domain.ModelingElementCollection elements, Syrofen.Framework.Manager.IUserNotificationManager userNotificationManager, params object[] parameters)
        {
            // Unlike Calculate, no VolumeType check is made here, so any pond is validated as a
            // pipe volume element.
            Syrofen.Domain.ModelingObjects.Dynamic.PondElement pondElem = (Syrofen.Domain.ModelingObjects.Dynamic.PondElement) parameters[0];
            IStormSewerHHModelingElement modelElem = new Domain.StormSewerHHModelingElement(pondElem.Id, (int) ElementType.PipeVolume, pondElem.Manager, pondElem.Label, pondElem.Notes, HHSolver.Domain.DataType.PpkStormSewer);
            modelElem.Tag = string.Empty;
            Syrofen.Domain.ModelingElementCollection tempCol = new Syrofen.Domain.ModelingElementCollection();
            tempCol.Add(modelElem);
            UserNotifications.Clear();
            return ValidatePpkStormSewerEngine(userNotificationManager, tempCol);
        }

        public Syrofen.Calculations.StormSewer.IPipeVolumeOutputReader PipeVolumeOutputReader
        {
            // The as cast yields null when OutputReader is not a pipe-volume reader.
            get { return OutputReader as Syrofen.Calculations.StormSewer.IPipeVolumeOutputReader; }
        }

        protected override Syrofen.Calculations.StormSewer.IPpkStormSewerOutputReader NewOutputReader()
        {
            return new HandH.OutputReader.Hydraulics.Hydraulics.Volumes.PipeVolumeOutputReader(DomainDataSet);
        }
    }

    #endregion
}
