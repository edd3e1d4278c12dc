/*
 * Builds GVF gutter geometry from stored model data for two callers: catch basin inlets, where an
 * existing gutter is filled in place, and gutter links, where a new gutter is created and
 * returned. Both paths run SetGutterData. It reads roughness, then branches on the gutter type to
 * a catalog entry, user-defined shape fields, a bounding catch basin or an imported cross-section,
 * and last reads the maximum depth for shapes that don't derive it. Every reader shares the target
 * gutter, the current element ID and a running validity flag held on the single static instance,
 * so builds must not overlap. Field tables are built lazily on first use.
 */
using System;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.SwmmInputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using DataManager = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataManager;

using SwmmValidation = Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
    /// <summary>
    /// Single instance made by InitializeInstance; the private constructor leaves every field at
    /// its default, so no data table is built until a property first reads it.
    /// </summary>
    public class SwmmGvfGutterBuilder
    {
        /// <summary>
        /// Running validity for the current build: set to true at the start of an inlet build, then
        /// ANDed with each validated read, so one failed field keeps it false until the next reset.
        /// </summary>
        bool _IsCurrentlyValid;
        /// <summary>
        /// Shape set by the user-defined, catalog or imported branch; read after the type switch to
        /// decide whether the maximum depth field applies, and exposed through CurrentGutterShape.
        /// </summary>
        GutterShapeTypeEnum _CurrentGutterShape;

        /// <summary>
        /// Set these two before ApplyGutterDataToInlet; for catch basins, SetGutterData reads them
        /// to choose a validated or a plain roughness read.
        /// </summary>
        public InletLocation _InletLocation;
        public InletType _InletType;

        /// <summary>
        /// Lazy field tables: catalog entries keyed by catalog gutter ID, and catch basin and
        /// gutter link entries keyed by element ID; each is built on first access through its
        /// property below.
        /// </summary>
        DataChunk _CatalogGutterData;
        DataChunk _CatchBasinGutterData;
        DataChunk _GutterLinkData;

        /// <summary>
        /// ID whose fields are being read; the boundary cases replace it with the bounding catch
        /// basin ID partway through a build.
        /// </summary>
        int _ElementID;
        /// <summary>
        /// Gutter being filled; every Set method writes into this object rather than returning
        /// values.
        /// </summary>
        GVFGutter _Gutter;

        static SwmmGvfGutterBuilder _Instance;

        SwmmGvfGutterBuilder()
        {
        }

        /// <summary>
        /// Fills an existing gutter for a catch basin: the slope first, then roughness, shape and
        /// depth from catch basin fields. Resetting validity here starts a fresh check, so after
        /// return IsCurrentlyValid tells whether every validated read in this build passed.
        /// </summary>
        public void ApplyGutterDataToInlet(int catchBasinID, GVFGutter gutter)
        {
            _IsCurrentlyValid = true;
            _Gutter = gutter;
            _ElementID = catchBasinID;
            // Unboxes the stored slope directly, so it must be a boxed double; gutter link builds
            // don't set the slope here.
            SetGutterSlope();
            SetGutterData(CatchBasinGutterData, DomainElementType.CatchBasinElementManager, "InletGutterType", "OnGradeType_ManningsN");
        }

        /// <summary>
        /// Creates a new gutter for a gutter link and fills it from link fields. This method
        /// doesn't reset the validity flag, so it keeps whatever value it held before the call.
        /// </summary>
        public GVFGutter GetGutterLinkData(int gutterID)
        {
            _Gutter = new GVFGutter();
            _ElementID = gutterID;
            SetGutterData(GutterLinkData, DomainElementType.GutterLinkElementManager, "GutterLinkGutterType", "Physical_GutterManningsN");
            return _Gutter;
        }

        /// <summary>
        /// Catch basin table: the shared geometry fields plus the gutter type, on-grade roughness
        /// and longitudinal slope, all from the physical alternative.
        /// </summary>
        void InitializeCatchBasinGutterData()
        {
            DataManager dm = InitalizeSharedGutterData(DomainElementType.CatchBasinElementManager);
            dm.AddEntry("InletGutterType", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("OnGradeType_ManningsN", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("OnGradeType_LongitudinalSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);

            _CatchBasinGutterData = SwmmDataHelper.Instance.GetDataChunk(dm);
        }

        /// <summary>
        /// Gutter link table: the shared fields plus type, roughness, and the topology start and
        /// stop node IDs that boundary-type links use to find their catch basin.
        /// </summary>
        void InitializeGutterLinkData()
        {
            DataManager dm = InitalizeSharedGutterData(DomainElementType.GutterLinkElementManager);
            dm.AddEntry("GutterLinkGutterType", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("HMITopologyStartNodeID", DomainElementType.GutterLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("HMITopologyStopNodeID", DomainElementType.GutterLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("Physical_GutterManningsN", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            _GutterLinkData = SwmmDataHelper.Instance.GetDataChunk(dm);
        }

        /// <summary>
        /// Registers the geometry fields both domain tables share, so catch basins and gutter links
        /// read user-defined shapes under the same Physical_ and shape names; each caller then adds
        /// its own type and roughness entries before building the chunk.
        /// </summary>
        private DataManager InitalizeSharedGutterData(DomainElementType domType)
        {
            DataManager dm = new DataManager();
            dm.AddEntry("Physical_MaximumGutterDepth", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("GutterShapeType_LeftSideSlope", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("GutterShapeType_RightSideSlope", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("ParabolicGutterType_Height", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("ParabolicGutterType_Width", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("Physical_DitchBottomWidth", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("Physical_RoadCrossSlope", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("Physical_GutterCrossSlope", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("Physical_DepressedGutter", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("Physical_GutterWidth", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryOutOfRange);
            dm.AddEntry("CatalogGutterType_CatalogGutterID", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryNotFound);
            dm.AddEntry("VShapedGutterType_CurbCrossSlope", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("GutterShape", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("IrregularGutterCrossSection", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("IrregularGutterCrossSectionCount", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Default_CFG_PropertyOutOfRange);
            return dm;
        }

        /// <summary>
        /// The catalog table uses the catalog gutter's own field names, such as the Conventional
        /// and Trapezoidal prefixes, instead of the Physical_ names. That is why
        /// SetCatalogGutterData passes different field names to the same shape readers.
        /// </summary>
        void InitializeCatalogGutterData()
        {
            DataManager dm = new DataManager();
            dm.AddEntry("GutterShape", SupportElementType.CatalogGutter, false, DataChunkletType.Individual);
            dm.AddEntry("GutterShapeType_RightSideSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryOutOfRange);
            dm.AddEntry("GutterShapeType_LeftSideSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryOutOfRange);
            dm.AddEntry("VShapedGutterType_CurbCrossSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("ConventionalGutterType_GutterDepression", SupportElementType.CatalogGutter, false, DataChunkletType.Individual);
            dm.AddEntry("ConventionalGutterType_GutterCrossSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Individual);
            dm.AddEntry("ConventionalGutterType_RoadCrossSlope", SupportElementType.CatalogGutter, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("ConventionalGutterType_GutterWidth", SupportElementType.CatalogGutter, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryOutOfRange);
            dm.AddEntry("TrapezoidalGutterType_BottomWidth", SupportElementType.CatalogGutter, false, DataChunkletType.Individual);
            dm.AddEntry("IrregularGutterCrossSection", SupportElementType.CatalogGutter, false, DataChunkletType.Individual);
            dm.AddEntry("IrregularGutterCrossSectionCount", SupportElementType.CatalogGutter, false, DataChunkletType.Individual, MessageKeys.Default_CFG_PropertyOutOfRange);
            dm.AddEntry("ParabolicGutterType_Height", SupportElementType.CatalogGutter, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            dm.AddEntry("ParabolicGutterType_Width", SupportElementType.CatalogGutter, false, DataChunkletType.Individual, MessageKeys.DefaultMessageKeys_LibraryInvalid);
            _CatalogGutterData = SwmmDataHelper.Instance.GetDataChunk(dm);

        }

        private void SetGutterSlope()
        {
            _Gutter.GutterLongSlope = (double) CatchBasinGutterData.GetValue("OnGradeType_LongitudinalSlope", _ElementID);
        }

        /// <summary>
        /// Shared core of both builds, in the order type, roughness, shape branch, then maximum
        /// depth. preferredShapeType and gutterDataToUse start as the caller's table and switch to
        /// catch basin data for boundary types, so the final depth read comes from the same element
        /// the shape came from.
        /// </summary>
        void SetGutterData(DataChunk elementDataChunk, DomainElementType elementType, string gutterTypeFieldName, string roughnessFieldName)
        {
            GutterLinkGutterType gutterType = (GutterLinkGutterType)elementDataChunk.GetValue(gutterTypeFieldName, _ElementID);
            DomainElementType preferredShapeType = elementType;
            DataChunk gutterDataToUse = elementDataChunk;

            // Catch basins validate roughness only for the listed location and inlet type
            // combinations; other inlets read it without validation and raise no notice.
            if (elementType == DomainElementType.CatchBasinElementManager)
            {
                if (_InletLocation == InletLocation.SideLeft || (_InletLocation == InletLocation.Through && (_InletType == InletType.Pipe90 || _InletType == InletType.Pipe90)))
                {
                    _Gutter.GutterManning = (double)elementDataChunk.GetValueAndValidate(roughnessFieldName, _ElementID, (int)elementType);
                }
                else
                {
                    _Gutter.GutterManning = (double)elementDataChunk.GetValue(roughnessFieldName, _ElementID);
                }
            }
            else
            {
                // Gutter links always validate their roughness.
                _Gutter.GutterManning = (double)elementDataChunk.GetValueAndValidate(roughnessFieldName, _ElementID, (int)elementType);
            }

            // Non-positive roughness falls back to 0.015: a stored 0 or -0.01 becomes 0.015 before
            // any shape is read.
            if (_Gutter.GutterManning <= 0)
            {
                _Gutter.GutterManning = 0.015;
            }
            switch (gutterType)
            {
                case GutterLinkGutterType.CatalogGutter:

                    // The catalog ID read counts toward validity; when it has no value, no catalog
                    // shape is applied and the switch falls through to the depth step.
                    int? catalogGutterID = (int?)GetValidatedValue(elementDataChunk, "CatalogGutterType_CatalogGutterID", _ElementID, (int)elementType);
                    if (catalogGutterID.HasValue)
                    {
                        SetCatalogGutterData(catalogGutterID.Value);
                    }

                    break;

                case GutterLinkGutterType.UserDefined:
                    SetUserDefinedGutterData(elementDataChunk, elementType, roughnessFieldName);
                    break;

                // The right boundary uses the link's stop node and the left boundary its start
                // node. The bounded call reruns SetGutterData for that catch basin, which
                // overwrites roughness and shape. If the node isn't a catch basin, a notice is
                // posted against the link and the method returns before the depth read.
                case GutterLinkGutterType.RightBoundary:

                    // Point the depth read below at catch basin data, matching the catch basin ID
                    // that the bounded call leaves in _ElementID.
                    preferredShapeType = DomainElementType.CatchBasinElementManager;
                    gutterDataToUse = CatchBasinGutterData;
                    if (!SetBoundedGutterShapeData(false))
                    {
                        SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.Default_CFG_GutterBoundaryNotCatchBasin].ApplyUserNotificationWithoutValidating(_ElementID, (int)DomainElementType.GutterLinkElementManager);
                        return;
                    }
                    break;

                case GutterLinkGutterType.LeftBoundary:

                    preferredShapeType = DomainElementType.CatchBasinElementManager;
                    gutterDataToUse = CatchBasinGutterData;
                    if (!SetBoundedGutterShapeData(true))
                    {
                        SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.Default_CFG_GutterBoundaryNotCatchBasin].ApplyUserNotificationWithoutValidating(_ElementID, (int)DomainElementType.GutterLinkElementManager);
                        return;
                    }
                    break;

                // Imported sections are fetched from the gutter library by the current element ID,
                // not read from the data table.
                case GutterLinkGutterType.ImportXSection:
                    SetGutterSectionData(_ElementID);
                    break;

            }

            // Parabolic shapes already took their depth from their height, and irregular ones
            // carry depth in their points, so only the other shapes read the maximum depth field.
            // For example, a trapezoidal link reads Physical_MaximumGutterDepth for its own ID.
            if (_CurrentGutterShape != GutterShapeTypeEnum.ParabolicGutter && _CurrentGutterShape != GutterShapeTypeEnum.IrregularGutter)
            {
                _Gutter.MaxConstructedGutterDepth = (double)GetValidatedValue(gutterDataToUse, "Physical_MaximumGutterDepth", _ElementID, (int)preferredShapeType);
            }
        }

        /// <summary>
        /// Reads the link's start node when isStart is true and its stop node otherwise. Only if
        /// that node is a catch basin does it become the current element, and the gutter is then
        /// built from its fields. The catch basin's own gutter type then picks the shape, and
        /// _ElementID keeps the catch basin ID afterwards.
        /// </summary>
        bool SetBoundedGutterShapeData(bool isStart)
        {
            // Must run while _ElementID still holds the link ID, because the node ID is a link
            // field.
            int boundingStructID = (int)GutterLinkData.GetValue(isStart ? "HMITopologyStartNodeID" : "HMITopologyStopNodeID", _ElementID);

            if (SwmmDataHelper.Instance.GetDomainElementTypeForID(boundingStructID) != DomainElementType.CatchBasinElementManager)
            {
                return false;
            }

            _ElementID = boundingStructID;
            SetGutterData(CatchBasinGutterData, DomainElementType.CatchBasinElementManager, "InletGutterType", "OnGradeType_ManningsN");
            return true;
        }

        /// <summary>
        /// Reads and validates one field and folds the result into the running flag, so a failure
        /// here counts against the whole gutter.
        /// </summary>
        object GetValidatedValue(DataChunk dataChunk, string field, int elementID, int elementType)
        {
            bool isValid;
            object retVal = dataChunk.GetValueAndValidate(field, elementID, elementType, out isValid);
            UpdateValidity(isValid);
            return retVal;
        }

        void UpdateValidity(bool isValid)
        {
            // AND keeps a false sticky: reads that return true, true, false, true leave the flag
            // false.
            _IsCurrentlyValid &= isValid;
        }

        /// <summary>
        /// Reads the shape selector from the element's own table and dispatches with the Physical_
        /// field names. An unknown shape posts a notice on the GutterShape field and marks the
        /// build invalid instead of throwing.
        /// </summary>
        void SetUserDefinedGutterData(DataChunk elementData, DomainElementType elementType, string roughnessField)
        {
            _CurrentGutterShape = (GutterShapeTypeEnum)elementData.GetValue("GutterShape", _ElementID);
            switch (_CurrentGutterShape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:
                    SetConventionalGutterData(elementData, _ElementID, (int)elementType, "Physical_DepressedGutter", "Physical_RoadCrossSlope", "Physical_GutterWidth", "Physical_GutterCrossSlope");
                    break;

                case GutterShapeTypeEnum.IrregularGutter:
                    SetIrregurChannelData(elementData, _ElementID, (int)elementType);
                    break;

                case GutterShapeTypeEnum.ParabolicGutter:
                    SetParabolicGutterData(elementData, _ElementID, (int)elementType);
                    break;

                case GutterShapeTypeEnum.TrapezoidalGutter:
                    SetTrapezoidalGutterData(elementData, _ElementID, (int)elementType, "Physical_DitchBottomWidth", "GutterShapeType_RightSideSlope", "GutterShapeType_LeftSideSlope");
                    break;
                case GutterShapeTypeEnum.VShapedGutter:
                    SetVShapedGutterData(elementData, _ElementID, (int)elementType, "Physical_DepressedGutter", "Physical_RoadCrossSlope", "Physical_GutterWidth", "Physical_GutterCrossSlope", "VShapedGutterType_CurbCrossSlope");
                    break;

                default:
                    SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.Default_CFG_PropertyInvalidForAlternativeType].ApplyUserNotificationWithoutValidating(new SwmmValidation.ValidatorArgs("GutterShape", _ElementID, (int)elementType));
                    UpdateValidity(false);
                    break;
            }
        }

        /// <summary>
        /// Uses only the first section of the library gutter for this ID; its points map X to
        /// stations and Y to depths in order. For example, points (0, 0.5) and (2, 0) give stations
        /// {0, 2} and depths {0.5, 0}. With no sections, empty arrays are applied and the gutter is
        /// still marked irregular.
        /// </summary>
        void SetGutterSectionData(int gutterID)
        {
            GutterData gData = SwmmDataHelper.Instance.GutterDataFactory.GutterLoader.GetElement(gutterID);
            if (gData.Sections.Count > 0)
            {
                IIrregularGutterSection iSection = gData.Sections[0] as IIrregularGutterSection;
                _CurrentGutterShape = iSection.GutterShape;
                double[] depths = new double[iSection.Points.Count];
                double[] stations = new double[iSection.Points.Count];
                for (int i = 0; i < iSection.Points.Count; i++)
                {
                    depths[i] = iSection.Points[i].Y;
                    stations[i] = iSection.Points[i].X;
                }
                ApplyIrregularChannelData(depths, stations);
            }
            else
            {
                ApplyIrregularChannelData(new double[0], new double[0]);
            }
        }

        /// <summary>
        /// Same dispatch as the user-defined path, but it reads the catalog table by catalog ID
        /// with catalog field names; an unknown shape throws ArgumentOutOfRangeException instead of
        /// posting a notice.
        /// </summary>
        void SetCatalogGutterData(int catalogGutterID)
        {
            _CurrentGutterShape = (GutterShapeTypeEnum)CatalogGutterData.GetValue("GutterShape", catalogGutterID);
            switch (_CurrentGutterShape)
            {
                case GutterShapeTypeEnum.ConventionalGutter:
                    SetConventionalGutterData(CatalogGutterData, catalogGutterID, (int)SupportElementType.CatalogGutter, "ConventionalGutterType_GutterDepression", "ConventionalGutterType_RoadCrossSlope", "ConventionalGutterType_GutterWidth", "ConventionalGutterType_GutterCrossSlope");
                    break;

                case GutterShapeTypeEnum.IrregularGutter:
                    SetIrregurChannelData(CatalogGutterData, catalogGutterID, (int)SupportElementType.CatalogGutter);
                    break;

                case GutterShapeTypeEnum.ParabolicGutter:
                    SetParabolicGutterData(CatalogGutterData, catalogGutterID, (int)SupportElementType.CatalogGutter);
                    break;

                case GutterShapeTypeEnum.TrapezoidalGutter:
                    SetTrapezoidalGutterData(CatalogGutterData, catalogGutterID, (int)SupportElementType.CatalogGutter, "TrapezoidalGutterType_BottomWidth", "GutterShapeType_RightSideSlope", "GutterShapeType_LeftSideSlope");
                    break;

                case GutterShapeTypeEnum.VShapedGutter:
                    SetVShapedGutterData(CatalogGutterData, catalogGutterID, (int)SupportElementType.CatalogGutter, "ConventionalGutterType_GutterDepression", "ConventionalGutterType_RoadCrossSlope", "ConventionalGutterType_GutterWidth", "ConventionalGutterType_GutterCrossSlope", "VShapedGutterType_CurbCrossSlope");
                    break;

                default:
                    throw new ArgumentOutOfRangeException("Invalid Gutter Shape");

            }
        }

        /// <summary>
        /// The height doubles as the maximum constructed depth, which is why SetGutterData skips
        /// the depth field for parabolic gutters. The result of the height-versus-width validator
        /// is folded into the validity flag.
        /// </summary>
        void SetParabolicGutterData(DataChunk dataChunk, int elementID, int elementType)
        {
            _Gutter.GutterShapeType = GutterShapeTypeEnum.ParabolicGutter;
            bool isVal;
            _Gutter.ParabolicHeight = (double)dataChunk.GetValueAndValidate("ParabolicGutterType_Height", elementID, elementType, out isVal);
            _Gutter.MaxConstructedGutterDepth = _Gutter.ParabolicHeight;
            _Gutter.ParabolicWidth = (double)dataChunk.GetValueAndValidate("ParabolicGutterType_Width", elementID, elementType, out isVal);

            isVal = SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.Default_CFG_PropertyNotSmallerThanProperty].Validate(new SwmmValidation.SwmmGenericLessThan.SwmmGenericLessThanArgs(string.Empty, elementID, elementType, _Gutter.ParabolicHeight, string.Empty, _Gutter.ParabolicWidth));
            UpdateValidity(isVal);
        }

        /// <summary>
        /// Non-depressed gutters have no separate gutter strip: width 0 and gutter slope equal to
        /// road slope, so a road cross slope of 0.02 gives a gutter cross slope of 0.02. Depressed
        /// ones read width and gutter slope and run the depressed cross-slope validator against the
        /// road slope.
        /// </summary>
        void SetConventionalGutterData(DataChunk dataChunk, int elementID, int elementType, string isDepressedField, string roadCrossSlopeField, string gutterWidthField, string gutterCrossSlopeField)
        {
            _Gutter.GutterShapeType = GutterShapeTypeEnum.ConventionalGutter;
            // Unboxed as bool, so the stored value must be a boxed bool or the cast throws.
            _Gutter.IsGutterDepressed = (bool)dataChunk.GetValue(isDepressedField, elementID);
            _Gutter.RoadCrossSlope = (double)GetValidatedValue(dataChunk, roadCrossSlopeField, elementID, elementType);

            if (_Gutter.IsGutterDepressed)
            {
                _Gutter.GutterWidth = (double)GetValidatedValue(dataChunk, gutterWidthField, elementID, elementType);
                _Gutter.GutterCrossSlope = (double)GetValidatedValue(dataChunk, gutterCrossSlopeField, elementID, elementType);
                SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.StormSewer_DepressedGutterCrossSlopeInvalid].Validate(new SwmmValidation.DepressedGutterValidatior.DepressedGutterValidatorArgs(elementID, elementType, _Gutter.RoadCrossSlope, _Gutter.GutterCrossSlope));
            }
            else
            {
                _Gutter.GutterWidth = 0;
                _Gutter.GutterCrossSlope = _Gutter.RoadCrossSlope;
            }
        }

        /// <summary>
        /// Builds on the conventional reader, then adds the curb cross slope and checks it against
        /// the road cross slope; that check's result joins the validity flag. The shape type has to
        /// be set after the conventional call, because that call sets it to conventional.
        /// </summary>
        void SetVShapedGutterData(DataChunk dataChunk, int elementID, int elementType, string isDepressedField, string roadCrossSlopeField, string gutterWidthField, string gutterCrossSlopeField, string curbSlopeField)
        {
            SetConventionalGutterData(dataChunk, elementID, elementType, isDepressedField, roadCrossSlopeField, gutterWidthField, gutterCrossSlopeField);
            _Gutter.GutterShapeType = GutterShapeTypeEnum.VShapedGutter;
            double curbCrossSlope = (double)dataChunk.GetValueAndValidate(curbSlopeField, elementID, (int)DomainElementType.CatchBasinElementManager);
            _Gutter.CurbCrossSlope = curbCrossSlope;
            bool isVal = SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.Default_CFG_PropertyNotAboveProperty].Validate(
              new SwmmValidation.SwmmGenericLessThan.SwmmGenericLessThanArgs("Physical_RoadCrossSlope", elementID, elementType, _Gutter.RoadCrossSlope, "VShapedGutterType_CurbCrossSlope", curbCrossSlope));
            UpdateValidity(isVal);
        }

        /// <summary>
        /// Both side slopes and the bottom width go through the validated reader, so any failure
        /// among them marks the whole build invalid.
        /// </summary>
        void SetTrapezoidalGutterData(DataChunk dataChunk, int elementID, int elementType, string bottomWidth, string rightSideSlope, string leftSideSlope)
        {
            _Gutter.GutterShapeType = GutterShapeTypeEnum.TrapezoidalGutter;
            _Gutter.RightSideSlope = (double)GetValidatedValue(dataChunk, rightSideSlope, elementID, elementType);
            _Gutter.LeftSideSlope = (double)GetValidatedValue(dataChunk, leftSideSlope, elementID, elementType);
            _Gutter.DitchBottomWidth = (double)GetValidatedValue(dataChunk, bottomWidth, elementID, elementType);
        }

        /// <summary>
        /// Builds zero-filled arrays of the stored count and fills them from the cross-section
        /// collection only when there are at least two points, so a count of 0 or 1 applies that
        /// many zeros. A negative count makes the array allocation throw OverflowException.
        /// </summary>
        void SetIrregurChannelData(DataChunk dataChunk, int elementID, int elementType)
        {
            int numPts = (int)dataChunk.GetValueAndValidate("IrregularGutterCrossSectionCount", elementID, elementType);
            double[] depths = new double[numPts];
            double[] stations = new double[numPts];
            if (numPts > 1)
            {
                ICollectionFieldListManager fieldManager = (ICollectionFieldListManager)dataChunk.GetValue("IrregularGutterCrossSection", elementID);
                IUnitizedField depthField = (IUnitizedField)fieldManager.Field("IrregularGutterCrossSection_RelativeElevation");
                IUnitizedField stationField = (IUnitizedField)fieldManager.Field("IrregularGutterCrossSection_Station");
                // Index i pairs the relative elevation and the station of the same point.
                for (int i = 0; i < numPts; i++)
                {
                    depths[i] = depthField.GetDoubleValue(i);
                    stations[i] = stationField.GetDoubleValue(i);
                }
            }

            ApplyIrregularChannelData(depths, stations);
        }

        /// <summary>
        /// Stores the array references as given; the callers shown here always pass arrays of equal
        /// length.
        /// </summary>
        void ApplyIrregularChannelData(double[] elevs, double[] stations)
        {
            _Gutter.GutterShapeType = GutterShapeTypeEnum.IrregularGutter;
            _Gutter.IrregularDepths = elevs;
            _Gutter.IrregularStations = stations;
        }

        /// <summary>
        /// Reflects only the reads since the last reset in ApplyGutterDataToInlet.
        /// </summary>
        public bool IsCurrentlyValid
        {
            get { return _IsCurrentlyValid; }
        }

        public GutterShapeTypeEnum CurrentGutterShape
        {
            get { return _CurrentGutterShape; }
        }

        /// <summary>
        /// Drops the instance and its cached tables; Instance then returns null until
        /// InitializeInstance runs again and builds a fresh object whose tables reload on first
        /// use.
        /// </summary>
        public static void PurgeInstance()
        {
            _Instance = null;
        }

        public static void InitializeInstance()
        {
            _Instance = new SwmmGvfGutterBuilder();
        }

        public static SwmmGvfGutterBuilder Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// Built on the first read; later reads reuse the same chunk for the instance's lifetime,
        /// and the two properties below work the same way.
        /// </summary>
        DataChunk CatalogGutterData
        {
            get
            {
                if (_CatalogGutterData == null)
                {
                    InitializeCatalogGutterData();
                }
                return _CatalogGutterData;
            }
        }

        DataChunk GutterLinkData
        {
            get
            {
                if (_GutterLinkData == null)
                {
                    InitializeGutterLinkData();
                }
                return _GutterLinkData;
            }
        }

        DataChunk CatchBasinGutterData
        {
            get
            {
                if (_CatchBasinGutterData == null)
                {
                    InitializeCatchBasinGutterData();
                }
                return _CatchBasinGutterData;
            }
        }

    }
}
