/*
 * Imports a historical series of valve states as ValveStatus overrides. Integer status codes are
 * mapped to model values according to the valve element type.
 */
using Syrofen.Domain;
using Syrofen.Calculations.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class OverridesValveStatusImportAction : OverridesEnumeratedImportActionBase
    {
        public OverridesValveStatusImportAction(IDomainDataSet domainDataSet, HistoricalOverrideElementInfo targetElementInfo,
			                         ScadaAdapter scadaAdapter, ISCADAImportTarget scadaImportTarget,
			                         bool ignoreInactiveElements, ImportStatistics importStatistics, bool useQuestionableValues)
            : base(domainDataSet, targetElementInfo, scadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics)
        {
            // The attribute tells the import target which override each series value sets;
            // useQuestionableValues replaces the false that the base constructor sets.
            this.ControlOverridesAttribute = ControlOverridesAttribute.ValveStatus;
            this.UseQuestionableSignalValues = useQuestionableValues;            
        }

        protected override void InitializeTargetEnumerationMapping()
        {
            // Targets of type FCVElementManager, PRVElementManager, TCVElementManager,
            // PSVElementManager and PBVElementManager get three pairs: Closed to 0, Inactive to 1
            // and Active to 2.
            if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.FCVElementManager ||
                TargetElementInfo.TargetElementTypeID == (int)DomainElementType.PRVElementManager ||
                TargetElementInfo.TargetElementTypeID == (int)DomainElementType.TCVElementManager ||
                TargetElementInfo.TargetElementTypeID == (int)DomainElementType.PSVElementManager ||
                TargetElementInfo.TargetElementTypeID == (int)DomainElementType.PBVElementManager)
            {
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Closed, 0d); // L-Lib Closed
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Inactive, 1d); // L-Lib Open
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Active, 2d); //L-Lib Active
            }
            // A GPVElementManager target gets only Closed to 0 and Active to 2, so an Inactive
            // code has no entry. A type not listed in either test gets no entries at all.
            if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.GPVElementManager)
            {
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Closed, 0d); // L-Lib Closed
                TargetEnumerationMapping.AddMappedValue((int)TransformValveStatus.Active, 2d); // L-Lib Controlled
            }
        }
        
        #region ImportActionBase Members
        
        protected override bool IsActionValidForContext()
        {
            return true;
        }
        
        #endregion

        #region EnumeratedImportActionBase Members
        
        /// <summary>
        /// GPVElementManager targets use GPVStatus and all other targets ValveStatus, matching the
        /// two mapping sets above.
        /// </summary>
        protected override ScadaValueType ScadaValueType 
        {
            get
            {
                if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.GPVElementManager)
                {
                    return ScadaValueType.GPVStatus;
                }
                else
                {
                    return ScadaValueType.ValveStatus;
                }
            }
        }
        #endregion
    }
}
