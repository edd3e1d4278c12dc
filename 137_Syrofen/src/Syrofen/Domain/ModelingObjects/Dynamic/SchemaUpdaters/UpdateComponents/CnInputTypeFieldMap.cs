/*
 * Maps the catchment CN input type while cross-checking it against the CN already stored for the
 * catchment. SetValue first writes 1 when the source's conditional value exceeds the threshold. It
 * then computes a CN from the hydrologic alternative and writes 0 whenever that result differs
 * from the rounded stored CN. A composite is built from the CN area list only for rational or
 * modified rational runoff with SCS CN loss and input type 1. With input type other than 1 the
 * stored CN is returned; any other method returns NaN.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    // has to deal with the composite CN data life cycle rules and that can lead to some alternators to loose there data based on stale conditional data
    public class CnInputTypeFieldMap : DynamicAlternatorConditionFieldMap
    {
        /// <summary>
        /// Data set used for every hydrologic alternative lookup, assigned once in the constructor.
        /// </summary>
        IDomainDataSet m_domainDataSet;
        public CnInputTypeFieldMap(string sourceField, string field, string conditionalField, int conditionalVal, DynamicAlternatorFieldMap conditionalFieldMap, IDomainDataSet domainDataSet )
            : base(sourceField, field, conditionalField, conditionalVal, conditionalFieldMap)
        {
            m_domainDataSet = domainDataSet;
        }

        /// <summary>
        /// Both checks run in order, so a 1 written by the first can be overwritten with 0 by the
        /// second within the same call.
        /// </summary>
        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            //extra condition checking so that this field map wont delete data incorrectly
            int conditionalValue = (int)ConditionalFieldmap.GetValue(fromElementID, altID);
            // Example with the threshold 0 that CatchmentMap passes: a list count of 3 writes 1,
            // while a count of 0 leaves the target untouched at this step.
            if (conditionalValue > ConditionalVal)
            {
                ( (IEditField)toField).SetValue(toElementID, 1);
            }

            double compositeCN = ComputeCompositeCn(true, fromElementID, altID);
            // The stored CN is read for Catchment elements in the Hydrologic alternative with the
            // same alternative id.
            IUnitizedField CNInForm = DomainDataSet.FieldManager.AlternativeField("ScsCnType_CN", "Hydrologic", "Catchment", altID) as IUnitizedField;
            // Only the stored value is rounded, so a computed 74.6 against a stored 75 counts as
            // different and writes 0. NaN never compares equal, so any catchment that is not
            // rational with SCS CN loss also gets 0.
            if (compositeCN != Math.Round(CNInForm.GetDoubleValue(toElementID)))
            {
                ((IEditField)toField).SetValue(toElementID, 0);
            }
        }

        /// <summary>
        /// compute composite cn (only if catchment has hydrologic runoff method using composite cn)
        /// </summary>
        /// <param name="isCivilStormSewerGEMS">IsCivilStormSewerGEMS</param>
        /// <param name="elementID">elementID</param>
        /// <param name="hydrologyID">hydrologyID</param>
        /// <returns>compositeCN</returns>
        private double ComputeCompositeCn(bool isCivilStormSewerGEMS, int elementID, int hydrologyID)
        {
            // All lookups below use element type 6 and the alternative identified by hydrologyID.
            IAlternativeManager sewerMgr = DomainDataSet.AlternativeManager("Hydrologic");

            IField altRunoffMethodTypeFld = sewerMgr.AlternativeField("RunoffMethodType", 6, hydrologyID);
            // The runoff method is tested first; anything other than rational or modified rational
            // skips straight to the NaN return.
            if ((RunoffMethodTypeEnum)altRunoffMethodTypeFld.GetValue(elementID) == RunoffMethodTypeEnum.RationalMethodType || (RunoffMethodTypeEnum)altRunoffMethodTypeFld.GetValue(elementID) == RunoffMethodTypeEnum.ModifiedRationalMethodType)
            {
                IField lossMethodTypeFld = sewerMgr.AlternativeField("LossMethodType", 6, hydrologyID);
                // Within those methods only SCS CN loss goes on; other loss methods also end in
                // NaN.
                if ((LossMethodTypeEnum)lossMethodTypeFld.GetValue(elementID) == LossMethodTypeEnum.ScsCnType)
                {
                    IField cnInputTypeFld = sewerMgr.AlternativeField("CNInputType", 6, hydrologyID);
                    IField catchCnAreaListFld =
                        sewerMgr.AlternativeField("CnAreaList", 6, hydrologyID);

                    // The CN area list is a collection whose rows are read by index from 0 to
                    // Count - 1.
                    ICollectionFieldListManager cnListMgr = (ICollectionFieldListManager)catchCnAreaListFld.GetValue(elementID);
                    // Input type 1 builds the composite from the list rows; any other value
                    // returns the single ScsCnType_CN value for the element.
                    if ((int) cnInputTypeFld.GetValue(elementID) == 1)
                    {
                        IUnitizedField cnAreaField =
                            cnListMgr.Field( "CnAreaList_Area") as IUnitizedField;
                        IUnitizedField catchCnField =
                            cnListMgr.Field( @"CnAreaList_CN") as IUnitizedField;
                        IUnitizedField percentConnectedImperviousArea =
                            cnListMgr.Field( @"CnAreaList_PercentConnectedImperviousArea") as IUnitizedField;
                        IUnitizedField percentUnConnectedImperviousArea =
                            cnListMgr.Field( @"CnAreaList_PercentUnconnectedImperviousArea") as IUnitizedField;

                        // Working units are fixed before reading, so every row is read in acres,
                        // unitless CN and percent.
                        cnAreaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
                        catchCnField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
                        percentConnectedImperviousArea.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
                        percentUnConnectedImperviousArea.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

                        IScsCnCollection scsOrig =  new Syrofen.Calculations.HHSolver.Domain.Common.Hydrology.ScsCnCollection(elementID);
                        // Each row adds its CN, area, unconnected impervious percent and connected
                        // impervious percent, in that argument order. An empty list adds nothing.
                        for ( int i = 0; i < cnListMgr.Count;i++)
                        {
                            scsOrig.AddScsData(catchCnField.GetDoubleValue(i), cnAreaField.GetDoubleValue(i), percentUnConnectedImperviousArea.GetDoubleValue(i), percentConnectedImperviousArea.GetDoubleValue(i));
                        }
                        // Compute fills CompositeCN and TotalArea from the added rows; only the
                        // composite CN is returned.
                        scsOrig.Compute(true);
                        double compositeCN = scsOrig.CompositeCN;
                        double area = scsOrig.TotalArea;

                        return compositeCN;
                    }
                    else
                    {
                        IUnitizedField cn = sewerMgr.AlternativeField("ScsCnType_CN", 6, hydrologyID) as IUnitizedField;
                        return cn.GetDoubleValue(elementID);
                    }
                }
            }
            // Reached when the runoff or loss method does not qualify; the caller's comparison
            // then always sees a difference.
            return double.NaN;
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }
    }
}
