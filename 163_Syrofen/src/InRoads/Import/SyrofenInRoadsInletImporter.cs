/*
 * Maps one InRoads inlet element onto a catch-basin record in the import project, writing each
 * value through SetValue keyed by CurrentId. SetData drives the work: after the base class's
 * handling it fills vault geometry and elevations, then chooses the headloss method and inlet
 * type. For on-grade inlets with a named inlet type it also builds a two-point hydrologic rating
 * curve, queues a bypass gutter and links a catalog inlet, then records injected flow, gutter
 * slopes and design constraints. Catalog inlets are shared through ImportProject.InletLibraryMap,
 * so each distinct inlet label creates its support element once and later inlets with the same
 * label reuse that ID.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.InRoads.Import
{
    /// <summary>
    /// This class is derived from InRoadsInletImporter and can be used to define custom pre and
    /// post-import behavior. It allows for the setting of field values directly and initialization
    /// of the InRoads.Data.InRoadsInlet object.
    /// </summary>
    public class SyrofenInRoadsInletImporter : InRoadsInletImporter
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pProj">The InRoadsImportProject</param>
        /// <param name="processorData">The InRoadsElementProcessor data.</param>
        public SyrofenInRoadsInletImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData)
            : base(pProj, processorData)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// The base importer walks the entries of ImportProject.InletMap, so only elements held in
        /// that map reach SetData.
        /// </summary>
        protected override IDictionaryEnumerator GetEnumerator()
        {
            return ImportProject.InletMap.GetEnumerator();
        }

        protected override void SetData(InRoadsElement pElement)
        {
            base.SetData(pElement);

            // Receive inlet element
            InRoadsInlet inlet = pElement as InRoadsInlet;
            // The cast result is used without a null check, so pElement is expected to be an
            // InRoadsInlet. SetPhysicalData runs before the InletLocation default below, so it
            // sees the raw value and treats null as on grade itself.
            SetPhysicalData(inlet);

            // A user-specified headloss selects method 0 and stores the absolute value; otherwise
            // method 1 is chosen and no headloss value is written.
            if (inlet.UserSpecifiedHeadloss)
            {
                SetValue("HeadlossMethod", CurrentId, 0);
                SetValue("AbsoluteType_AbsoluteHeadloss", CurrentId, inlet.HeadlossValue);
            }
            else
            {
                SetValue("HeadlossMethod", CurrentId, 1);
            }

            //Some older files may not have an "InletLocation" property.
            if (inlet.InletLocation == null)
            {
                // The default is written into the element itself, so the "Sump" test below
                // compares against a non-null string.
                inlet.InletLocation = "On-Grade";
            }

            //Get default domainElementManager.
            IDomainElementManager deManager = ImportProject.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager);

            //Set the inlet type.
            if (inlet.InletLocation == "Sump")
            {
                // Sump inlets get type 2 and a warning against the inlet's HMId. The if/else chain
                // that follows runs regardless and writes InletType again.
                SetValue("InletType", CurrentId, 2);

                ImportProject.AddNotification((int)DomainElementType.CatchBasinElementManager, inlet.HMId, NotificationLevel.Warning, "NoInRoadsGutterDownstreamOfSump", "InRoads");
            }

            // Free entries and inlets with a null or empty InletType get type 2; any other inlet
            // takes the on-grade branch with the rating curve, gutter and catalog inlet.
            if (inlet.IsFreeEnt)
            {
                SetValue("InletType", CurrentId, 2);
            }
            else if (String.IsNullOrEmpty(inlet.InletType))
            {
                SetValue("InletType", CurrentId, 2);
            }
            else
            {
                SetValue("InletType", CurrentId, 1);

                //Create hydrologic rating curve for on-grade inlets.
                const int intercepted_capture_ratio = 100;
                // For a double InterceptedFlow of 80, interceptedFlow is 0.8, so the curve points
                // below become (1.0, 0.8) and (100.0, 80.0).
                double interceptedFlow = inlet.InterceptedFlow / intercepted_capture_ratio;

                // The current rating-curve list for CurrentId is read from the catch-basin
                // manager, two rows are appended, and the whole manager is written back to the
                // same field afterwards.
                ICollectionFieldListManager hydrologictRatingManager = (ICollectionFieldListManager)((IEditField)deManager.DomainElementField("HydologicRatingCurveListItem", "Physical")).GetValue(CurrentId);
                IEditField totalInletInflowField = (IEditField)hydrologictRatingManager.Field("HydologicRatingCurveListItem_TotalInletInflow");
                IEditField inletCaptureField = (IEditField)hydrologictRatingManager.Field("HydologicRatingCurveListItem_InletCapture");
                int managerListLocalID = hydrologictRatingManager.Add();
                totalInletInflowField.SetValue(managerListLocalID, 1.0);
                inletCaptureField.SetValue(managerListLocalID, interceptedFlow);

                // The second row scales the capture back up by the ratio, so at a total inflow of
                // 100 the capture equals the original InterceptedFlow.
                managerListLocalID = hydrologictRatingManager.Add();
                totalInletInflowField.SetValue(managerListLocalID, 100.0);
                inletCaptureField.SetValue(managerListLocalID, (interceptedFlow * intercepted_capture_ratio));

                //Set new Gutter field "HydologicRatingCurveListItem".
                ((IEditField)deManager.DomainElementField("HydologicRatingCurveListItem", "Physical")).SetValue(CurrentId, hydrologictRatingManager);

                // this setting is used for interception calculations for on grade inlets
                if (inlet.SecondID != null && !(inlet.SecondID.Equals("N/A")) && (inlet.SecondID.Trim() != String.Empty))
                {
                    // Reached only when SecondID is non-null, not "N/A" and not blank after
                    // trimming; it names the downstream end of the bypass gutter.
                    CreateGutter(inlet);
                }
                else
                {
                    // Without a usable SecondID, no gutter is queued; the inlet is flagged with a
                    // warning instead.
                    ImportProject.AddNotification((int)DomainElementType.CatchBasinElementManager, inlet.HMId, NotificationLevel.Warning, "OnGradeInletBypassGutterCannotBeCreated", "InRoads");
                }

                // This branch ends with InletType 3 and links the catalog inlet. GetInletLibraryID
                // also writes Physical_GrateLength for grate-style inlet types.
                SetValue("InletType", CurrentId, 3);
                SetValue("CatalogInletType_InletID", CurrentId, GetInletLibraryID(inlet));
                // CloggingPercentage is passed through as given, with no scaling.
                SetValue("Physical_GrateCloggingFactor", CurrentId, inlet.CloggingPercentage);
            }

            //Handle injected storm flow, if any.
            double flow = inlet.InjStormFlow;
            // Only positive flows are recorded; zero or negative values add nothing.
            if (flow > 0.0)
            {
                //Don't force the definition of flow in a given unit. Just use what the user typed in, in whatever unit, into InRoads.
                ImportProject.AddInjStormFlow(flow, deManager, CurrentId);
            }

            //Set gutter properties.
            if (!String.IsNullOrEmpty(inlet.GutterType))
            {
                // Gutter type comparisons ignore case. A Composite gutter is marked depressed and
                // uses SideSlope as the gutter cross slope. Any gutter type other than Composite
                // or Uniform writes none of these gutter fields.
                if (inlet.GutterType.Equals("Composite", StringComparison.OrdinalIgnoreCase))
                {
                    SetValue("Physical_GutterCrossSlope", CurrentId, inlet.SideSlope);
                    SetValue("Physical_GutterWidth", CurrentId, inlet.GutterWidth);
                    SetValue("Physical_DepressedGutter", CurrentId, true);
                }
                else if (inlet.GutterType.Equals("Uniform", StringComparison.OrdinalIgnoreCase))
                {
                    // no further properties need to be set. SideSlope and GutterWidth will be used for this calculation.
                    SetValue("Physical_DepressedGutter", CurrentId, false);
                }
            }
            // These three values are written for every inlet, whatever its gutter type or
            // location.
            SetValue("OnGradeType_LongitudinalSlope", CurrentId, inlet.LongitudinalSlope);
            SetValue("OnGradeType_ManningsN", CurrentId, inlet.GutterRoughness);
            SetValue("Physical_RoadCrossSlope", CurrentId, inlet.TransverseSlope);

            // Set udf values that will be used in inlet calculations
            SetInletDesignFieldValues(inlet);

            // UDX fields are imported last, after all built-in fields and design values have been
            // set.
            ImportUDXFields(pElement);
        }

        /// <summary>
        /// Vault geometry is written only for inlets that are not free entries. A box vault stores
        /// length and width; any other shape is treated as circular, with VaultLength used as the
        /// diameter.
        /// </summary>
        protected void SetPhysicalData(InRoadsInlet pInlet)
        {
            if (!(pInlet.IsFreeEnt))
            {
                if (pInlet.VaultShape == InRoadsInlet.VAULT_SHAPE_BOX)
                {
                    SetValue("GravityStructureType", CurrentId, 1); // Box
                    SetValue("BoxStructureType_Length", CurrentId, pInlet.VaultLength);
                    SetValue("BoxStructureType_Width", CurrentId, pInlet.VaultWidth);
                }
                else
                {
                    // assume round as default geometry
                    SetValue("GravityStructureType", CurrentId, 0); //circle
                    SetValue("CircularStructureType_Diameter", CurrentId, pInlet.VaultLength);
                }

            }

            // Ground and rim both start at Elevation, with the rim tied to ground; they may be
            // raised below when the inlet sits lower than its incoming invert.
            SetValue("Physical_GroundElevation", CurrentId, pInlet.Elevation);
            SetValue("Physical_RimElevation", CurrentId, pInlet.Elevation);
            SetValue("Physical_SetRimToGroundElevation", CurrentId, true);

            int inletLocation = 0; // on grade

            if (pInlet.InletLocation != null)
            {
                // The comparison is exact and case-sensitive, so only a value equal to
                // INLET_LOCATION_IN_SAG gives 1; null or any other text leaves 0.
                inletLocation = pInlet.InletLocation.Equals(InRoadsInlet.INLET_LOCATION_IN_SAG) ? 1 : 0;
            }

            SetValue("InletLocation", CurrentId, inletLocation);

            //These may be copied to other inlet types if necessary so include all if these as defaults for the element
            if (pInlet.InvertIn < 0.0 && pInlet.InvertOut < 0.0)
            {
                // The invert falls back to the ground elevation only when both InvertIn and
                // InvertOut are negative.
                SetValue("Physical_InvertElevation", CurrentId, pInlet.Elevation);
            }

            // GroundElevation should always be greater than InvertIn
            if (pInlet.Elevation < pInlet.InvertIn)
            {
                // When Elevation lies below InvertIn, ground and rim are raised to InvertIn; for
                // example, Elevation 100 with InvertIn 102 gives ground and rim 102. The value
                // -99999.0 is replaced by 0.0 first, and that change is written into the element.
                if (pInlet.InvertIn == -99999.0)
                {
                    pInlet.InvertIn = 0.0;
                }

                SetValue("Physical_GroundElevation", CurrentId, pInlet.InvertIn);
                SetValue("Physical_RimElevation", CurrentId, pInlet.InvertIn);
                SetValue("Physical_SetRimToGroundElevation", CurrentId, true);
            }
        }

        /// <summary>
        /// The gutter is named from the inlet's Name and SecondID; for example, inlet "I1" with
        /// SecondID "I2" gives "I1-I2". DownstreamElement is null when the label does not resolve
        /// to an InRoadsInlet.
        /// </summary>
        protected void CreateGutter(InRoadsInlet pUpstreamInlet)
        {
            InRoadsGutter gutter = new InRoadsGutter();
            gutter.Name = string.Format("{0}-{1}", pUpstreamInlet.Name, pUpstreamInlet.SecondID);
            gutter.UpstreamElement = pUpstreamInlet;
            gutter.UpstreamID = pUpstreamInlet.Name;
            gutter.DownstreamID = pUpstreamInlet.SecondID;
            gutter.DownstreamElement = ImportProject.GetNodeForLabel(gutter.DownstreamID) as InRoadsInlet;

            ImportProject.GutterMap.Add(gutter.Name, gutter);
        }

        /// <summary>
        /// Catalog inlets are cached by BuildInletLabel, so only the first inlet with a given label
        /// creates and fills the support element. Type codes are assigned as follows: Curb Opening
        /// 1, Grate and Median Drop 3, Catchpit 2, Combination 0. These are exact, case-sensitive
        /// matches; any other type gets only the structure length and width.
        /// </summary>
        protected int GetInletLibraryID(InRoadsInlet pInlet)
        {
            int inletLibraryId;

            string inletName = pInlet.BuildInletLabel();

            if (ImportProject.InletLibraryMap.Contains(inletName))
            {
                inletLibraryId = (int)ImportProject.InletLibraryMap[inletName];
            }
            else
            {
                inletLibraryId = Processor.CreateSupportElement(SupportElementType.InletElementManager, inletName);
                ImportProject.InletLibraryMap.Add(inletName, inletLibraryId);

                if (pInlet.InletType.Equals("Curb Opening"))
                {
                    Processor.SetSupportValue("InletType", inletLibraryId, 1);
                    Processor.SetSupportValue("InletType_DefaultCurbOpeningLength", inletLibraryId, pInlet.Length);
                    Processor.SetSupportValue("InletType_DepressionWidth", inletLibraryId, pInlet.GutterWidth);
                    ApplyDesignLength(inletLibraryId, pInlet.Length);

                    // The curb opening height comes from the project's XinData, not from the
                    // inlet, and is skipped when no XinData is loaded.
                    if (ImportProject.XinData != null)
                    {
                        //For curb opening inlet, the curb opening height could be set in Road Designer.
                        Processor.SetSupportValue("InletType_CurbOpeningHeight", inletLibraryId, ImportProject.XinData.InletCurbOpeningHeight);
                    }
                }
                else if (pInlet.InletType.Equals("Grate"))
                {
                    Processor.SetSupportValue("InletType", inletLibraryId, 3);
                    Processor.SetSupportValue("InletType_DefaultGrateLength", inletLibraryId, pInlet.Length);
                    Processor.SetSupportValue("InletType_GrateWidth", inletLibraryId, pInlet.Width);
                    ApplyDesignLength(inletLibraryId, pInlet.Length);
                }
                else if (pInlet.InletType.Equals("Median Drop"))
                {
                    Processor.SetSupportValue("InletType", inletLibraryId, 3);
                    Processor.SetSupportValue("InletType_DefaultGrateLength", inletLibraryId, pInlet.Length);
                    Processor.SetSupportValue("InletType_GrateWidth", inletLibraryId, pInlet.Width);
                    ApplyDesignLength(inletLibraryId, pInlet.Length);
                }
                else if (pInlet.InletType.Equals("Catchpit"))
                {
                    Processor.SetSupportValue("InletType", inletLibraryId, 2);
                    Processor.SetSupportValue("InletType_DefaultGrateLength", inletLibraryId, pInlet.Length);
                    Processor.SetSupportValue("InletType_GrateWidth", inletLibraryId, pInlet.Width);
                    ApplyDesignLength(inletLibraryId, pInlet.Length);
                }
                else if (pInlet.InletType.Equals("Combination"))
                {
                    Processor.SetSupportValue("InletType", inletLibraryId, 0);
                    Processor.SetSupportValue("InletType_DefaultGrateLength", inletLibraryId, pInlet.Length);
                    Processor.SetSupportValue("InletType_GrateWidth", inletLibraryId, pInlet.Width);
                    // Combination inlets carry both grate and curb dimensions, taking the curb
                    // length from ComboCurbLength rather than Length.
                    Processor.SetSupportValue("InletType_DefaultCurbOpeningLength", inletLibraryId, pInlet.ComboCurbLength);
                    Processor.SetSupportValue("InletType_DepressionWidth", inletLibraryId, pInlet.GutterWidth);
                    ApplyDesignLength(inletLibraryId, pInlet.Length);

                    if (ImportProject.XinData != null)
                    {
                        //For curb opening inlet, the curb opening height could be set in Road Designer.
                        Processor.SetSupportValue("InletType_CurbOpeningHeight", inletLibraryId, ImportProject.XinData.InletCurbOpeningHeight);
                    }
                }

                Processor.SetSupportValue("Inlet_StructureLength", inletLibraryId, pInlet.VaultLength);
                Processor.SetSupportValue("Inlet_StructureWidth", inletLibraryId, pInlet.VaultWidth);
            }

            // This check runs on cache hits too, so every grate-style inlet gets its own
            // Physical_GrateLength even when the catalog entry already existed.
            if (pInlet.InletType.Equals("Grate") ||
                pInlet.InletType.Equals("Median Drop") ||
                pInlet.InletType.Equals("Catchpit") ||
                pInlet.InletType.Equals("Combination"))
            {
                //Handle gutter case.
                SetValue("Physical_GrateLength", CurrentId, pInlet.Length);
            }

            return inletLibraryId;
        }

        /// <summary>
        /// Sets the design-length field's WorkingUnitIndex to ImportProject.Units.LengthUnit before
        /// writing, appends one row holding the length, then writes the collection back to the
        /// support element.
        /// </summary>
        protected void ApplyDesignLength(int inletID, double length)
        {
            ICollectionFieldListManager designLengthManager = Processor.GetSupportValue("DesignLengthCollection", inletID) as ICollectionFieldListManager;
            IEditField designLengthField = designLengthManager.Field("DesignLengthCollection_DesignLength") as IEditField;
            (designLengthField as IUnitizedField).WorkingUnitIndex = ImportProject.Units.LengthUnit;

            int index = designLengthManager.Add();
            designLengthField.SetValue(index, length);

            Processor.SetSupportValue("DesignLengthCollection", inletID, designLengthManager);
        }

        /// <summary>
        /// Sets some field value that will use in inlet calculations.
        /// </summary>
        /// <param name="inlet">Inlet to set field values.</param>
        protected virtual void SetInletDesignFieldValues(InRoadsInlet inlet)
        {
            // Local constraints are switched on so the sag spread and depth limits below apply to
            // this inlet. InterceptedFlow is reused as the minimum on-grade efficiency, the same
            // value that fed the rating curve.
            SetValue("Design_SpecifyLocalInletConstraints", CurrentId, true); // use local design constraints
            SetValue("Design_LocalMaximumSpreadInSag", CurrentId, inlet.MaxSpread);
            SetValue("Design_LocalMaximumDepthInSag", CurrentId, inlet.MaxDepth);
            SetValue("Design_LocalMinimumEfficiencyGrade", CurrentId, inlet.InterceptedFlow);
        }

        /// <summary>
        /// Names the field the base importer uses as its status field.
        /// </summary>
        protected override string StatusFieldName
        {
            get
            {
                return "Design_DesignStructureElevation";
            }
        }

        #endregion
    }
}
