/*
 * Runs the PPK storm sewer engine for one pond whose volume type is storage chamber, and exposes a
 * typed reader for the results. Calculate and Validate build a modeling element from the pond in
 * parameters[0] and place it alone in a temporary collection. They then clear UserNotifications
 * and pass that collection to the inherited engine run or validation. NewOutputReader creates the
 * storage chamber reader that StorageChamberOutputReader casts OutputReader to.
 */
namespace Syrofen.Calculations.HandH.Calculations.Hydraulics.Volumes
{
    #region StorageChamberVolumeCalculator

    public class StorageChamberVolumeCalculator : PpkStormSewerCalculatorBase, Syrofen.Calculations.StormSewer.IStorageChamberVolumeCalculator
    {
        public StorageChamberVolumeCalculator(Syrofen.Domain.IDomainDataSet domainDataSet, object ownerWindow, LicensingFacade.License license) : base(domainDataSet, ownerWindow, license) { }

        public override bool Calculate(Syrofen.Domain.ModelingElementCollection elements, Syrofen.Framework.Manager.IUserNotificationManager userNotificationManager, params object[] parameters)
        {
            // Throws IndexOutOfRangeException on an empty parameters array, and
            // InvalidCastException if the first entry is not a PondElement.
            Syrofen.Domain.ModelingObjects.Dynamic.PondElement pondElem = (Syrofen.Domain.ModelingObjects.Dynamic.PondElement) parameters[0];

            // Both enums are compared by their integer values; a pond of any other volume type
            // returns false and the engine is not run.
            if ((int)pondElem.VolumeType != (int)Syrofen.Domain.StormSewer.VolumeType.StorageChamber)
                return false;

            // The new element takes the pond's Id, manager, label and notes, with its type given
            // as ElementType.PipeVolume and its data type as PpkStormSewer.
            IStormSewerHHModelingElement modelElem = new Domain.StormSewerHHModelingElement(pondElem.Id, (int) ElementType.PipeVolume, pondElem.Manager, pondElem.Label, pondElem.Notes, HHSolver.Domain.DataType.PpkStormSewer);
            Syrofen.Domain.ModelingElementCollection tempCol = new Syrofen.Domain.ModelingElementCollection();
            tempCol.Add(modelElem);
            UserNotifications.Clear();
            return RunPpkStormSewerEngine(userNotificationManager, tempCol);
        }

        public override bool Validate(Syrofen.Domain.ModelingElementCollection elements, Syrofen.Framework.Manager.IUserNotificationManager userNotificationManager, params object[] parameters)
        {
            // Validation does not make the volume type check that Calculate makes.
            Syrofen.Domain.ModelingObjects.Dynamic.PondElement pondElem = (Syrofen.Domain.ModelingObjects.Dynamic.PondElement) parameters[0];
            IStormSewerHHModelingElement modelElem = new Domain.StormSewerHHModelingElement(pondElem.Id, (int) ElementType.PipeVolume, pondElem.Manager, pondElem.Label, pondElem.Notes, HHSolver.Domain.DataType.PpkStormSewer);
            Syrofen.Domain.ModelingElementCollection tempCol = new Syrofen.Domain.ModelingElementCollection();
            tempCol.Add(modelElem);
            UserNotifications.Clear();
            return ValidatePpkStormSewerEngine(userNotificationManager, tempCol);
        }

        public Syrofen.Calculations.StormSewer.IStorageChamberOutputReader StorageChamberOutputReader
        {
            // Returns null when OutputReader does not implement IStorageChamberOutputReader.
            get { return OutputReader as Syrofen.Calculations.StormSewer.IStorageChamberOutputReader; }
        }

        protected override Syrofen.Calculations.StormSewer.IPpkStormSewerOutputReader NewOutputReader()
        {
            // The reader is built over the calculator's DomainDataSet.
            return new HandH.OutputReader.Hydraulics.Hydraulics.Volumes.StorageChamberVolumeOutputReader(DomainDataSet);
        }
    }

    #endregion
}
