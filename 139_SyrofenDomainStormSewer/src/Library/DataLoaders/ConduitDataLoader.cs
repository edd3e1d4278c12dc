/*
 * Loads conduit links and derives one rise per conduit from its shape and type. It also builds
 * cover data for conduits against a DTM surface. Circular conduits take their rise from the
 * diameter, and irregular channels and irregular closed sections take it from their own curve or
 * from the catalog. Every other shape uses the stored rise, and both ends always get the same
 * value. Cover data combines the base link's inverts, that rise, the wall thickness and a
 * measure-cover type, and passes them to ConduitCoverCalculator. The measure-cover type is either
 * set locally on the conduit or taken from the system-wide setting read at construction.
 */
using System;
using System.Collections.Generic;
using StormLib = Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.StormSewer.Library.TapNode;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public class ConduitDataLoader : LinkDataLoader
    {
        /// <summary>
        /// The system-wide measure-cover type, read once by SetGlobalMeasureCoverType. It applies
        /// to every conduit that does not specify a local constraint.
        /// </summary>
        StormLib.TapNode.MeasureCoverType _GlobalMeasureCoverType;
        IDTMSurfaceReader _DTMSurfaceReader;
        /// <summary>
        /// Set only by the constructor that takes a surface reader, so cover data needs an instance
        /// built that way.
        /// </summary>
        ConduitCoverCalculator _CoverCalculator;

        public ConduitDataLoader(LoaderReadMethod method, DataLoaderFactory loaderFactory)
            : base(DomainElementType.ConduitElementManager, method, loaderFactory)
        {
        }

        public ConduitDataLoader(IDTMSurfaceReader dtmSurfaceReader, LoaderReadMethod method, DataLoaderFactory loaderFactor) :
            this(method, loaderFactor)
        {
            _DTMSurfaceReader = dtmSurfaceReader;
            // Field setup and the system cover type are both handled before the calculator is
            // created. Once this constructor returns, the loader is ready for
            // GetConduitCoverDatas.
            InitializeFields();
            SetGlobalMeasureCoverType();
            _CoverCalculator = new ConduitCoverCalculator(_DTMSurfaceReader);
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            // General physical fields, read with the loader's own read method. The shape, rise,
            // diameter, type and catalog fields feed CalculateRiseDataForLink, and the thickness
            // feeds the cover data.
            AddFieldsToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager, new string[]
                {
                    "ConduitShape",
                    "ConduitRise",
                    "ConduitSpan",
                    "ConduitDiameter",
                    "ConduitThickness",
                    "ConduitType",
                    "CatalogPipeType_CatalogPipeID",
                    "CatalogPipeType_CatalogPipeSize"
                });

            // The two collection-valued fields are registered with LoaderReadMethod.Single rather
            // than with the loader's own method.
            AddFieldsToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager, LoaderReadMethod.Single, new string[]
                {
                    "IrregularChannelCollection",
                    "ElevationWidthCurve"
                });

            // Design fields that GetConduitCoverData uses to choose between a local and the global
            // measure-cover type.
            AddFieldsToDataMap(AlternativeType.DesignAlternative, DomainElementType.ConduitElementManager, new string[]
                {
                    "Design_SpecifyLocalConduitConstraint",
                    "LocalMeasureCoverType"
                });
        }

        /// <summary>
        /// Both out values receive the same rise. For example, a circular conduit with diameter 0.6
        /// gives startRise = stopRise = 0.6. Shapes other than the three tested below fall back to
        /// the stored ConduitRise field.
        /// </summary>
        protected override void CalculateRiseDataForLink(int linkID, out double startRise, out double stopRise)
        {
            ConduitShapeEnum conduitShape = (ConduitShapeEnum)GetFieldValue(linkID, DomainElementType.ConduitElementManager, "ConduitShape");

            double rise;

            if (conduitShape == ConduitShapeEnum.CircularConduitType)
            {
                rise = (double)GetFieldValue(linkID, DomainElementType.ConduitElementManager, "ConduitDiameter");
            }
            else if (conduitShape == ConduitShapeEnum.IrregularChannel)
            {
                rise = GetIrregularChannelRise(linkID);
            }
            else if (conduitShape == ConduitShapeEnum.IrregularClosedSectionType)
            {
                rise = GetIrregularClosedSectionRise(linkID);
            }
            else
            {
                rise = (double)GetFieldValue(linkID, DomainElementType.ConduitElementManager, "ConduitRise");
            }

            startRise = rise;
            stopRise = rise;
        }

        /// <summary>
        /// Catalog conduits take the irregular-channel rise stored on their catalog class. Any
        /// other conduit type measures the rise from its own irregular-channel collection.
        /// </summary>
        private double GetIrregularChannelRise(int id)
        {
            ConduitTypeEnum conduitType = (ConduitTypeEnum)GetFieldValue(id, DomainElementType.ConduitElementManager, "ConduitType");

            if (conduitType == ConduitTypeEnum.CatalogConduit)
            {
                return GetCatalogConduitIrregularChannel(id);
            }
            else
            {
                return GetUserDefinedIrregularChannelRise(id);
            }
        }

        private double GetUserDefinedIrregularChannelRise(int id)
        {
            ICollectionFieldListManager listManager = (ICollectionFieldListManager)GetFieldValue(id, DomainElementType.ConduitElementManager, "IrregularChannelCollection");

            return DataLoaderHelperLibrary.GetRiseFromIrregularChannel(listManager);
        }

        /// <summary>
        /// A conduit with no catalog ID gives NaN. Only the catalog class is consulted here, with
        /// no size lookup.
        /// </summary>
        private double GetCatalogConduitIrregularChannel(int id)
        {
            int? catalogID = (int?)GetFieldValue(id, DomainElementType.ConduitElementManager, "CatalogPipeType_CatalogPipeID");

            if (catalogID != null)
            {
                ConduitCatalogClass catalogClass = FactoryGeneric.GetConduitCatalogDataLoader().GetCatalogClass(catalogID.Value);

                return catalogClass.IrregularChannelRise;
            }

            return double.NaN;
        }

        private double GetIrregularClosedSectionRise(int linkID)
        {
            ConduitTypeEnum conduitType = (ConduitTypeEnum)GetFieldValue(linkID, DomainElementType.ConduitElementManager, "ConduitType");

            if (conduitType == ConduitTypeEnum.CatalogConduit)
            {
                return GetCatalogIrregularClosedSectionRise(linkID);
            }
            else
            {
                return GetUserDefinedIrregularClosedSectionRise(linkID);
            }
        }

        private double GetUserDefinedIrregularClosedSectionRise(int id)
        {
            ICollectionFieldListManager listManager = (ICollectionFieldListManager)GetFieldValue(id, DomainElementType.ConduitElementManager, "ElevationWidthCurve");

            double min;
            double max;

            String elevationLabel = "ElevationWidthCurve_IrregClosedElevation";

            // The rise is the distance between the lowest and highest elevation in the curve. For
            // example, elevations 0.0, 0.4 and 1.2 give 1.2 − 0.0 = 1.2.
            DataLoaderHelperLibrary.GetMinMaxValForCollection(listManager, listManager.Count, elevationLabel, out min, out max);

            return max - min;
        }

        /// <summary>
        /// Gives NaN when the catalog ID, the size name or a matching size is missing.
        /// </summary>
        private double GetCatalogIrregularClosedSectionRise(int linkID)
        {
            ConduitCatalogSize catalogSize = GetCatalogSizeForLink(linkID);

            if (catalogSize == null)
            {
                return double.NaN;
            }

            return catalogSize.Rise;
        }

        /// <summary>
        /// A size is returned only when the conduit has a catalog class and a non-empty size name
        /// that the class contains. Otherwise the result is null.
        /// </summary>
        private ConduitCatalogSize GetCatalogSizeForLink(int linkID)
        {
            ConduitCatalogClass catalogClass = GetCatalogClass(linkID);

            if (catalogClass != null)
            {
                string catalogSizeName = (string)GetFieldValue(linkID, DomainElementType.ConduitElementManager, "CatalogPipeType_CatalogPipeSize");

                if (String.IsNullOrEmpty(catalogSizeName) == false && catalogClass.ContainsSize(catalogSizeName))
                {
                    return catalogClass[catalogSizeName];
                }
            }

            return null;
        }

        private ConduitCatalogClass GetCatalogClass(int linkID)
        {
            int? catalogID = (int?)GetFieldValue(linkID, DomainElementType.ConduitElementManager, "CatalogPipeType_CatalogPipeID");

            if (catalogID != null)
            {
                return FactoryGeneric.GetConduitCatalogDataLoader().GetCatalogClass(catalogID.Value);
            }

            return null;
        }

        /// <summary>
        /// Conduits whose cover data comes back null are left out, so the result can be shorter
        /// than conduitIDs. The list capacity is sized to the input count.
        /// </summary>
        public List<IConduitCoverData> GetConduitCoverDatas(HmIDCollection conduitIDs)
        {
            List<IConduitCoverData> cxCoverDatas = new List<IConduitCoverData>(conduitIDs.Count);

            foreach (int cxID in conduitIDs)
            {
                IConduitCoverData cxCoverData = GetConduitCoverData(cxID);

                if (cxCoverData != null)
                {
                    cxCoverDatas.Add(cxCoverData);
                }
            }

            return cxCoverDatas;
        }

        private StormLib.TapNode.ConduitCoverData GetConduitCoverData(int conduitID)
        {
            // The inverts as LinkDataLoader loads them (the base link's).
            double upInvert = (double)GetFieldValue(conduitID, DomainElementType.BaseLinkElementManager, "Physical_UpstreamInvert");

            double dsInvert = (double)GetFieldValue(conduitID, DomainElementType.BaseLinkElementManager, "Physical_DownstreamInvert");

            double conduitRise;
            double conduitSpan;

            // conduitSpan receives the stop rise, which always equals the start rise for a
            // conduit. Only conduitRise is passed on to the calculator.
            CalculateRiseDataForLink(conduitID, out conduitRise, out conduitSpan);

            StormLib.TapNode.MeasureCoverType measureType;

            // A conduit flagged with a local constraint uses its own measure-cover type. Otherwise
            // the system value read at construction applies.
            if ((bool)GetFieldValue(conduitID, DomainElementType.ConduitElementManager, "Design_SpecifyLocalConduitConstraint"))
            {
                measureType = (StormLib.TapNode.MeasureCoverType)GetFieldValue(conduitID, DomainElementType.ConduitElementManager, "LocalMeasureCoverType");
            }
            else
            {
                measureType = _GlobalMeasureCoverType;
            }

            double thickness = (double)GetFieldValue(conduitID, DomainElementType.ConduitElementManager, "ConduitThickness");

            ConduitCoverData conduitCoverData = _CoverCalculator.GetConduitCoverData(conduitID, upInvert, dsInvert, conduitRise, thickness, measureType);

            return conduitCoverData;
        }

        private void SetGlobalMeasureCoverType()
        {
            // Read once into the field, so later changes to the system setting are not seen by
            // this instance.
            _GlobalMeasureCoverType = (StormLib.TapNode.MeasureCoverType)Data.GetSystemValue(AlternativeType.DesignAlternative, "SystemMeasureCoverType");
        }
    }
}
