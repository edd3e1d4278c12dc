/*
 * Checks whether the active model fits the size that a product licence allows. For the licence's
 * product it picks the element types to count and sums the active elements of each type through a
 * filtered selection. It then compares the total with the licensed size. On failure it either
 * builds an error notification, which is thrown at once outside batch mode, or looks up a prompt
 * text by key. Parallel product switches supply the message key and the element type word. When
 * the size is checked, a feature tracking mark records which size tier the model falls in.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.LicensingFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.StormSewer.Domain.Library
{
    public static class LicenseLibrary
    {
        /// <summary>
        /// Returns null when the licence covers the model and otherwise the notice from
        /// NewAnalysisUserNotification. Outside batch mode that call throws instead, so only a
        /// batch caller can receive a non-null result. Example: 120 counted conduits against a
        /// licence size of 100 give a notice that carries 120 and 100.
        /// </summary>
        public static IUserNotification ValidateLicense(IDomainDataSet domainDataSet, License license, int scenarioID, bool isBatch)
        {
            string licenseKey = GetLicenseKeyFor(license);
            bool eulaAndSizeLimit = false;

            int modelSize = 0;

            int[] elementTypes = GetElementTypeIDCheckFor(license);

            if (elementTypes.Length > 0)
            {
                //Check to see if the element count is less than the available license
                foreach (int domTypeValue in elementTypes)
                {
                    // GetActiveElementCount returns -1 for a type ID below 1 (a type no data set
                    // here holds); it adds nothing to the sum.
                    modelSize += Math.Max(0, GetActiveElementCount(domainDataSet, domTypeValue));
                }

                if (modelSize > -1)
                {
                    // The tracking call below runs whether or not this check passes. The licence
                    // is non-null here because a null licence yields no element types.
                    eulaAndSizeLimit = ValidateLicensingInfo(license, modelSize);

                    // Special treatment to mark the correct feature tracking GUID corresponding to the ModelSize limit needed for the active model
                    FeatureTrackModelSizeLicense(license, modelSize);
                }
            }

            // A licence with no listed element types never passes, so it always yields a notice; with no
            // licence at all the notice gives a licensed size of 0.
            if (!eulaAndSizeLimit)
            {
                return NewAnalysisUserNotification(scenarioID, licenseKey, isBatch, modelSize, license == null ? 0 : license.SizeEnabled);
            }

            return null;
        }

        /// <summary>
        /// Runs the same size check as ValidateLicense but with no feature tracking and no
        /// exception. On failure it returns the text stored under the licence key plus "Prompt",
        /// filled with the model size and the licensed size; on success it returns null. With a
        /// null licence the key is just "Prompt" and the licensed size shown is 0.
        /// </summary>
        public static String ValidateLicenseForScenario(IDomainDataSet domainDataSet, License license, int scenarioID, bool isBatch)
        {
            string licenseKey = GetLicenseKeyFor(license);
            bool eulaAndSizeLimit = false;

            int modelSize = 0;

            int[] elementTypes = GetElementTypeIDCheckFor(license);

            if (elementTypes.Length > 0)
            {
                //Check to see if the element count is less than the available license
                foreach (int domTypeValue in elementTypes)
                {
                    modelSize += Math.Max(0, GetActiveElementCount(domainDataSet, domTypeValue));
                }

                if (modelSize > -1)
                {
                    eulaAndSizeLimit = ValidateLicensingInfo(license, modelSize);
                }
            }

            if (!eulaAndSizeLimit)
            {
                return TextManager.Current[licenseKey + "Prompt", modelSize.ToString(), (license == null ? 0 : license.SizeEnabled).ToString()];
            }

            return null;
        }


        /// <summary>
        /// True only for a non-null licence whose IsAnalysisEnabledMessage(false) holds and whose
        /// limit is unlimited or at least count. Equality passes, so a limit of 100 covers exactly
        /// 100 elements.
        /// </summary>
        public static bool ValidateLicensingInfo(License license, int count)
        {
            if (license != null && license.IsAnalysisEnabledMessage(false))
            {
                int licenseSize = license.SizeEnabled;

                // if SUDA is enabled the model size limit is set to 100.
                if (license.Product.ID == (int)ProductId.Bentley_FlowMaster ||
                    license.Product.ID == (int)ProductId.ProductIdentifierCUPMCADImp ||
                    license.Product.ID == (int)ProductId.ProductIdentifierCUPMCADMetric ||
                    license.Product.ID == (int)ProductId.ProductIdentifierCUPMCADEnglish)
                {
                    // Example: one of these four products with SizeEnabled 250 and IsSUDAEnabled
                    // set fails at 120 elements, because the limit becomes 100. For any other
                    // product the flag is not consulted.
                    if (license.IsSUDAEnabled)
                    {
                        licenseSize = 100;
                    }
                }

                // UnlimitedSize is tested first, so an unlimited licence passes for any count.
                if (licenseSize == ProductRelease.UnlimitedSize || licenseSize >= count)
                {
                    return true;
                }
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Counts elements of one type whose HMIActiveTopologyIsActive field, in the active
        /// topology alternative, equals true. A type ID below 1 returns -1 without touching the
        /// data set.
        /// </summary>
        public static int GetActiveElementCount(IDomainDataSet domainDataSet, int elementTypeID)
        {
            if (elementTypeID >= 1)
            {
                IDomainElementManager manager = domainDataSet.DomainElementManager(elementTypeID);

                IField field = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, elementTypeID);
                FilterContextCollection filter = new FilterContextCollection();
                filter.Add(field, ComparisonOperator.EqualTo, true);
                HmIDCollection elementIDs = null;
                
                try
                {
                    elementIDs = (HmIDCollection)(manager.SelectElementIDs(new SortContextCollection(), filter));
                    // The count is read before the finally block disposes the selected ID
                    // collection.
                    return elementIDs.Count;
                }
                finally
                {
                    DisposeLibrary.SafeDispose<HmIDCollection>(ref elementIDs);
                }
            }

            return -1;
        }

        /// <summary>
        /// Lists the element types whose active members count toward the licensed size. The first
        /// case group gets four types (conduit manager, generic conduit, orifice, weir) and the
        /// second gets catch basins. A null licence or any other product gives an empty array.
        /// </summary>
        public static int[] GetElementTypeIDCheckFor(License license)
        {
            List<int> elementTypeIDList = new List<int>();
            if (license == null) {
                return elementTypeIDList.ToArray();
            }

            switch ((ProductId)license.Product.ID)
            {
                case ProductId.Bentley_StormCAD:
                case ProductId.Bentley_SewerCAD:
                case ProductId.ProductIdentifierStormCADV8i:
                    elementTypeIDList.Add((int)DomainElementType.ConduitElementManager);
                    elementTypeIDList.Add((int)DomainElementType.ConduitGeneric);
                    elementTypeIDList.Add((int)DomainElementType.Orifice);
                    elementTypeIDList.Add((int)DomainElementType.Weir);
                    break;
                    
                case ProductId.Bentley_CulvertMaster:
                case ProductId.Bentley_FlowMaster:
                case ProductId.ProductIdentifierCUPMCADImp:
                case ProductId.ProductIdentifierCUPMCADMetric:
                case ProductId.ProductIdentifierCUPMCADEnglish:
                    elementTypeIDList.Add((int)DomainElementType.CatchBasinElementManager);
                    break;
                    
            }
            return elementTypeIDList.ToArray();
        }

        /// <summary>
        /// Picks the message key for the size-exceeded notice. The three conduit-counting products
        /// split here: two take the links key and one takes the pipes key. A null licence or an
        /// unlisted product gives an empty string.
        /// </summary>
        public static String GetLicenseKeyFor(License license)
        {
            if (license == null) {
                return string.Empty;
            }

            String licenseKey = String.Empty;

            switch ((ProductId)license.Product.ID)
            {
                case ProductId.Bentley_StormCAD:
                case ProductId.ProductIdentifierStormCADV8i:
                    licenseKey = "ExceededNumberOfLinksInLicense";
                    break;
                case ProductId.Bentley_SewerCAD:
                    licenseKey = "ExceededNumberOfPipesInLicense";
                    break;
                    
                case ProductId.Bentley_CulvertMaster:
                case ProductId.Bentley_FlowMaster:
                case ProductId.ProductIdentifierCUPMCADImp:
                case ProductId.ProductIdentifierCUPMCADMetric:
                case ProductId.ProductIdentifierCUPMCADEnglish:
                    licenseKey = "ExceededNumberOfInletsInLicense";
                    break;
            }

            return licenseKey;
        }

        /// <summary>
        /// Uses the same product grouping as GetLicenseKeyFor to give the word for the counted
        /// element: Link, Pipe or Inlet, else an empty string.
        /// </summary>
        public static String GetLicensedElementTypeStringFor(License license)
        {
            if (license == null)
            {
                return string.Empty;
            }

            String licensedElementType = String.Empty;

            switch ((ProductId)license.Product.ID)
            {
                case ProductId.Bentley_StormCAD:
                case ProductId.ProductIdentifierStormCADV8i:
                    licensedElementType = "Link";
                    break;
                case ProductId.Bentley_SewerCAD:
                    licensedElementType = "Pipe";
                    break;

                case ProductId.Bentley_CulvertMaster:
                case ProductId.Bentley_FlowMaster:
                case ProductId.ProductIdentifierCUPMCADImp:
                case ProductId.ProductIdentifierCUPMCADMetric:
                case ProductId.ProductIdentifierCUPMCADEnglish:
                    licensedElementType = "Inlet";
                    break;
            }

            return licensedElementType;
        }

        /// <summary>
        /// Builds an error-level notice tied to the scenario, with the model count and licence
        /// count as unitless arguments. Outside batch mode it throws EngineFatalErrorException
        /// carrying that notice instead of returning it.
        /// </summary>
        public static IUserNotification NewAnalysisUserNotification(int scenarioID, string messageKey, bool isBatch, int modelCount, int licenseCount)
        {            
            IUserNotification userNotif = new CalculationUserNotification((int)ModelingElementType.Scenario, NotificationLevel.Error, messageKey, "PreCalculationSource", scenarioID, String.Empty, scenarioID, new object[] { modelCount, licenseCount }, new [] { Unit.None, Unit.None }, new string[2], -1);
            
            if (!isBatch)
            {
                throw new EngineFatalErrorException(new[] {userNotif});
            }
            return userNotif;
        }

        /// <summary>
        /// Special treatment to mark the right feature tracking GUID corresponding to the ModelSize limit of the active model.
        /// </summary>
        private static void FeatureTrackModelSizeLicense(License license, int count)
        {
            // Marks exactly one tier per call: the smallest bound at or above count, or the
            // unlimited tier past the top bound. Products outside these two groups get no mark.
            switch ((ProductId)license.Product.ID)
            {
                case ProductId.Bentley_StormCAD:
                case ProductId.Bentley_SewerCAD:
                case ProductId.ProductIdentifierStormCADV8i:
                    // Link tiers are 10, 25, 50, 100, 250, 500, 1000, 2000, 5000, 10000, 50k,
                    // 100k, 250k and 500k. Example: 30 links is past 25, so it marks
                    // ModelSize50Links; 500001 links marks the unlimited tier.
                    if (count <= 10)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize10Links);
                    else if (count <= 25)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize25Links);
                    else if (count <= 50)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize50Links);
                    else if (count <= 100)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize100Links);
                    else if (count <= 250)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize250Links);
                    else if (count <= 500)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize500Links);
                    else if (count <= 1000)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize1000Links);
                    else if (count <= 2000)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize2000Links);
                    else if (count <= 5000)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize5000Links);
                    else if (count <= 10000)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize10000Links);
                    else if (count <= 50000)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize50kLinks);
                    else if (count <= 100000)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize100kLinks);
                    else if (count <= 250000)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize250kLinks);
                    else if (count <= 500000)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize500kLinks);
                    else
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSizeUnlimitedLinks);
                    break;
                    
                case ProductId.Bentley_CulvertMaster:
                case ProductId.Bentley_FlowMaster:
                case ProductId.ProductIdentifierCUPMCADImp:
                case ProductId.ProductIdentifierCUPMCADMetric:
                case ProductId.ProductIdentifierCUPMCADEnglish:
                    // Inlet tiers are coarser and have no 50 step: 5, 10, 25, 100, 250, 500, 1000.
                    // Example: 30 inlets marks ModelSize100Inlets.
                    if (count <= 5)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize5Inlets);
                    else if (count <= 10)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize10Inlets);
                    else if (count <= 25)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize25Inlets);
                    else if (count <= 100)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize100Inlets);
                    else if (count <= 250)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize250Inlets);
                    else if (count <= 500)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize500Inlets);
                    else if (count <= 1000)
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSize1000Inlets);
                    else
                        license.FeatureTrackingMark(FeatureTrackingGUIDs.ModelSizeUnlimitedInlets);
                    break;
            }
        }
    }

}
