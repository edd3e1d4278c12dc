using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.LandXML.Data;
using System.Collections.Generic;
using System;
using Syrofen.StormSewerProduct.Support.File.Import.LandXML;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    /// <summary>
    /// CatalogConduitData is designed to cache any data stored in the ClassSizeCollection.
    /// </summary>
    public class CatalogConduitData
    {
        #region Constructors
        /// <summary>
        /// CatalogConduitData constructor.
        /// </summary>
        /// <param name="catalogConduitID"></param>
        /// <param name="dataSet"></param>
        public CatalogConduitData(int catalogConduitID, Syrofen.Domain.IDomainDataSet dataSet, UnitsLandXmlElement units)
        {
            // The ID must be set first, because InitializeSourceCollection reads the class size
            // collection for this catalog conduit.
            _CatalogConduitID = catalogConduitID;
            InitializeSourceCollection(dataSet);
            // Runs after the collection and its count are loaded. Each GUID string must parse and
            // be unique, or the Guid constructor or Dictionary.Add throws.
            InitializeIndexToGuidMap();
            _Units = units;
        }

        /// <summary>
        /// Initializes the source collection into the ClassSizeCollection. We hold onto the collection so that
        /// we don't have to read the data every time a specific value is called for, but we look for data
        /// in the cat collection as we need it.
        /// </summary>
        /// <param name="dataSet"></param>
        private void InitializeSourceCollection(Syrofen.Domain.IDomainDataSet dataSet)
        {
            IField fld = dataSet.FieldManager.SupportElementField(ModelingFieldNames.CatalogConduit.ClassSizeCollection, (int)SupportElementType.CatalogConduitElementManager);
            _ClassesCollection = ((ICollectionFieldListManager)(fld.GetValue(_CatalogConduitID)));
            _ClassesCount = _ClassesCollection.Count;
        }

        /// <summary>
        /// Store the list of GUIDs in the order on which they are presented. This allows for callers to
        /// look-up the underlying index for each guid.
        /// </summary>
        private void InitializeIndexToGuidMap()
        {
            IField guidFld = _ClassesCollection.Field(ModelingFieldNames.CatalogConduit.ClassSizeCollectionGuid);
            for (int i = 0; i < _ClassesCount; i++)
            {
                AddToGuidMap((string)guidFld.GetValue(i), i);
            }
        }

        /// <summary>
        /// Helper method that handles mapping the guid to it's integer representation.
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="index"></param>
        private void AddToGuidMap(string guid, int index)
        {
            _GuidToIndexMap.Add(new Guid(guid), index);
        }
        #endregion

        #region Public Member Methods
        /// <summary>
        /// The caller specifies the guid of the ClassSizeCollection label. This collection is
        /// often used for custom pipe sizes.
        /// </summary>
        /// <param name="guid"></param>
        public void EstablishCurrentIndex(Guid guid)
        {
            // Resets first so an unknown GUID leaves no index from an earlier call. TryGetValue
            // writes 0 on failure, so NOT_SET is restored below.
            _CurrentIndex = NOT_SET;
            if (!_GuidToIndexMap.TryGetValue(guid, out _CurrentIndex))
            {
                _CurrentIndex = NOT_SET;
            }
        }

        /// <summary>
        /// Returns the named class size value for the current index, converted to the export unit
        /// where one is mapped. It returns 0 when no index is set, which cannot be told apart from
        /// a real zero.
        /// </summary>
        public double GetValue(string fieldName)
        {
            double retVal = 0;

            if (_CurrentIndex != NOT_SET)
            {
                IField fld = _ClassesCollection.Field(fieldName);
                UnitConversionManager.UnitIndex workingUnitIndex = GetWorkingUnitIndex(fieldName);
                if (workingUnitIndex != UnitConversionManager.UnitIndex.None)
                {
                    ((IUnitizedField)fld).WorkingUnitIndex = workingUnitIndex;
                }

                // The stored value is cast directly to double, so the field must hold a boxed
                // double.
                retVal = (double)fld.GetValue(_CurrentIndex);
            }

            return retVal;
        }

        /// <summary>
        /// Maps a class size field to its export unit. Side slopes are treated as dimensionless
        /// ratios, and None leaves the field's unit unchanged.
        /// </summary>
        private UnitConversionManager.UnitIndex GetWorkingUnitIndex(string fieldName)
        {
            switch (fieldName)
            {
                case ModelingFieldNames.CatalogConduit.ClassSizeCollectionRise:
                    return _Units.HeightUnit;
                case ModelingFieldNames.CatalogConduit.ClassSizeCollectionSpan:
                    return _Units.WidthUnit;
                case ModelingFieldNames.CatalogConduit.ClassSizeCollectionInsideDiameter:
                    return _Units.DiameterUnit;
                case ModelingFieldNames.CatalogConduit.ClassSizeCollectionBottomWidth:  // used for trapezoidal pipes
                    return _Units.WidthUnit;
                case ModelingFieldNames.CatalogConduit.ClassSizeCollectionRightSideSlope:  // used for trapezoidal pipes
                case ModelingFieldNames.CatalogConduit.ClassSizeCollectionLeftSideSlope:
                    return UnitConversionManager.UnitIndex.None;
                default:
                    return UnitConversionManager.UnitIndex.None;
            }
        }
        #endregion

        #region Private Members
        private const int NOT_SET = -1;
        private ICollectionFieldListManager _ClassesCollection;
        private Dictionary<Guid, int> _GuidToIndexMap = new Dictionary<Guid, int>();
        private UnitsLandXmlElement _Units;

        // bad indexes == -1
        private int _CatalogConduitID = NOT_SET;
        private int _CurrentIndex = NOT_SET;
        private int _ClassesCount = 0;
        #endregion
    }
}
