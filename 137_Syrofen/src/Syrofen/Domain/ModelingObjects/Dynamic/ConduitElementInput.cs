/*
 * Supplies conduit input values per element ID, read from the alternatives that the active
 * scenario selects. Initialize opens one record reader per alternative type for element type 3,
 * stores it under the type's name, and maps every field of that type to that name. Each value
 * accessor goes through a private property that fetches the whole field once through
 * GetFieldValues and caches the ID-to-value table; absent or null entries give a fixed default.
 * AddUnit must come before a field's first read, each per-field Dispose method drops one cache so
 * the next read fetches it again, and Dispose clears everything and disposes the readers.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    #region Using Directives

    using System;
    using System.Collections;

    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Domain.LibraryObjects;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.StormSewer;
    #endregion

    /// <summary>
    /// Call Initialize before any accessor. Until then the field-to-type map is empty, so a lookup
    /// yields a null type name, and indexing the Hashtable of readers with a null key throws
    /// ArgumentNullException.
    /// </summary>
    public class ConduitElementInput : IDisposable
    {
        #region Public methods

        /// <summary>
        /// Add Unit with string "astringFieldName" as key and Unit "aunit" as value to the dictionary FieldUnits.
        /// </summary>
        /// <param name="astringFieldName"></param>
        /// <param name="aunit"></param>
        public void AddUnit(string astringFieldName, Unit aunit)
        {
            // Dispose sets the unit table to null, so this re-creates it and units can be
            // registered again afterwards.
            if (m_dictionaryUnits == null)
            {
                m_dictionaryUnits = new Hashtable();
            };
            // A second call for the same field name replaces the earlier unit. The unit only
            // affects a field whose cache is still empty, because GetFieldValues runs once per
            // cache fill. For example, AddUnit("ConduitDiameter", u) made after ConduitDiameter(5)
            // has already been called changes nothing until ConduitDiameterDispose clears that
            // cache.
            FieldUnits[astringFieldName] = aunit;
        }

        /// <summary>
        /// Returns the arch data kind stored for the element. When the ID is absent or its value is
        /// null it falls back to the named member ArchRiseAndSpan, while ConduitShape, ConduitType
        /// and RoughnessType fall back to the enum value 0.
        /// </summary>
        public ArchDataTypeEnum ArchDataType(int aintId)
        {
            // Contains guards the key and the null test covers an entry stored as null; both lead
            // to the default. The first evaluation of ArchDataTypeDictionary triggers the read of
            // the whole field for all elements.
            if (ArchDataTypeDictionary.Contains(aintId) && ArchDataTypeDictionary[aintId] != null)
            {
                // The unbox to the enum needs a boxed value of that enum or of its underlying
                // integer type; any other boxed type throws InvalidCastException.
                return (ArchDataTypeEnum)ArchDataTypeDictionary[aintId];
            };
            return ArchDataTypeEnum.ArchRiseAndSpan;
        }

        /// <summary>
        /// Drops only the cached arch data table. The next ArchDataType call reads the field again
        /// through the same reader, using whatever unit is registered at that moment.
        /// </summary>
        public void ArchDataTypeDispose()
        {
            m_dictionaryArchDataType = null;
        }

        /// <summary>
        /// Reads the channel Darcy-Weisbach value for one element from the cached table. If the
        /// table holds {7: 0.002}, a call with 7 returns 0.002 and a call with 9 returns 0, so a
        /// stored zero and a missing element look the same to the caller.
        /// </summary>
        public double BankChannelType_ChannelDarcyWeisbachE(int aintId)
        {
            // Contains is a key test on the Hashtable-style table, so the ID must match the key
            // the reader stored for that element.
            if (BankChannelType_ChannelDarcyWeisbachEDictionary.Contains(aintId) && BankChannelType_ChannelDarcyWeisbachEDictionary[aintId] != null)
            {
                // Unboxing requires a boxed double; a value the reader stored as a float or an int
                // would throw InvalidCastException here instead of converting.
                return (double)BankChannelType_ChannelDarcyWeisbachEDictionary[aintId];
            };
            // Missing or null entries end here.
            return 0;
        }

        /// <summary>
        /// Clearing a cache that was never filled is harmless; the property only fetches again on
        /// its next access.
        /// </summary>
        public void BankChannelType_ChannelDarcyWeisbachEDispose()
        {
            m_dictionaryBankChannelType_ChannelDarcyWeisbachE = null;
        }

        /// <summary>
        /// Same lookup as the other bank-channel accessors, for the channel Hazen-Williams value;
        /// the result is 0 when the element has no entry.
        /// </summary>
        public double BankChannelType_ChannelHazenWilliamsC(int aintId)
        {
            if (BankChannelType_ChannelHazenWilliamsCDictionary.Contains(aintId) && BankChannelType_ChannelHazenWilliamsCDictionary[aintId] != null)
            {
                return (double)BankChannelType_ChannelHazenWilliamsCDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// After this call the next channel Hazen-Williams lookup reopens the field through
        /// GetFieldValues.
        /// </summary>
        public void BankChannelType_ChannelHazenWilliamsCDispose()
        {
            m_dictionaryBankChannelType_ChannelHazenWilliamsC = null;
        }

        /// <summary>
        /// Channel Kutter's value per element, defaulting to 0 for absent or null entries.
        /// </summary>
        public double BankChannelType_ChannelKuttersN(int aintId)
        {
            if (BankChannelType_ChannelKuttersNDictionary.Contains(aintId) && BankChannelType_ChannelKuttersNDictionary[aintId] != null)
            {
                return (double)BankChannelType_ChannelKuttersNDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Resets the channel Kutter's cache so it is read again on next use.
        /// </summary>
        public void BankChannelType_ChannelKuttersNDispose()
        {
            m_dictionaryBankChannelType_ChannelKuttersN = null;
        }

        /// <summary>
        /// Channel Manning's value per element; like its siblings it needs a boxed double and
        /// returns 0 when nothing is stored.
        /// </summary>
        public double BankChannelType_ChannelManningsN(int aintId)
        {
            if (BankChannelType_ChannelManningsNDictionary.Contains(aintId) && BankChannelType_ChannelManningsNDictionary[aintId] != null)
            {
                return (double)BankChannelType_ChannelManningsNDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Frees the cached channel Manning's table; a later lookup repopulates it.
        /// </summary>
        public void BankChannelType_ChannelManningsNDispose()
        {
            m_dictionaryBankChannelType_ChannelManningsN = null;
        }

        /// <summary>
        /// Left-bank Darcy-Weisbach value per element, with 0 as the fallback.
        /// </summary>
        public double BankChannelType_LeftDarcyWeisbachE(int aintId)
        {
            if (BankChannelType_LeftDarcyWeisbachEDictionary.Contains(aintId) && BankChannelType_LeftDarcyWeisbachEDictionary[aintId] != null)
            {
                return (double)BankChannelType_LeftDarcyWeisbachEDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Drops the left-bank Darcy-Weisbach cache only; the channel and right-bank tables keep
        /// their contents.
        /// </summary>
        public void BankChannelType_LeftDarcyWeisbachEDispose()
        {
            m_dictionaryBankChannelType_LeftDarcyWeisbachE = null;
        }

        /// <summary>
        /// Left-bank Hazen-Williams value per element, 0 when absent.
        /// </summary>
        public double BankChannelType_LeftHazenWilliamsC(int aintId)
        {
            if (BankChannelType_LeftHazenWilliamsCDictionary.Contains(aintId) && BankChannelType_LeftHazenWilliamsCDictionary[aintId] != null)
            {
                return (double)BankChannelType_LeftHazenWilliamsCDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the left-bank Hazen-Williams cache.
        /// </summary>
        public void BankChannelType_LeftHazenWilliamsCDispose()
        {
            m_dictionaryBankChannelType_LeftHazenWilliamsC = null;
        }

        /// <summary>
        /// Left-bank Kutter's value per element, 0 when absent.
        /// </summary>
        public double BankChannelType_LeftKuttersN(int aintId)
        {
            if (BankChannelType_LeftKuttersNDictionary.Contains(aintId) && BankChannelType_LeftKuttersNDictionary[aintId] != null)
            {
                return (double)BankChannelType_LeftKuttersNDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the left-bank Kutter's cache so the next call fetches the field again.
        /// </summary>
        public void BankChannelType_LeftKuttersNDispose()
        {
            m_dictionaryBankChannelType_LeftKuttersN = null;
        }

        /// <summary>
        /// Left-bank Manning's value per element, 0 when absent or null.
        /// </summary>
        public double BankChannelType_LeftManningsN(int aintId)
        {
            if (BankChannelType_LeftManningsNDictionary.Contains(aintId) && BankChannelType_LeftManningsNDictionary[aintId] != null)
            {
                return (double)BankChannelType_LeftManningsNDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the left-bank Manning's cache.
        /// </summary>
        public void BankChannelType_LeftManningsNDispose()
        {
            m_dictionaryBankChannelType_LeftManningsN = null;
        }

        /// <summary>
        /// Right-bank Darcy-Weisbach value per element, 0 when absent.
        /// </summary>
        public double BankChannelType_RightDarcyWeisbachE(int aintId)
        {
            if (BankChannelType_RightDarcyWeisbachEDictionary.Contains(aintId) && BankChannelType_RightDarcyWeisbachEDictionary[aintId] != null)
            {
                return (double)BankChannelType_RightDarcyWeisbachEDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the right-bank Darcy-Weisbach cache.
        /// </summary>
        public void BankChannelType_RightDarcyWeisbachEDispose()
        {
            m_dictionaryBankChannelType_RightDarcyWeisbachE = null;
        }

        /// <summary>
        /// Right-bank Hazen-Williams value per element, 0 when absent.
        /// </summary>
        public double BankChannelType_RightHazenWilliamsC(int aintId)
        {
            if (BankChannelType_RightHazenWilliamsCDictionary.Contains(aintId) && BankChannelType_RightHazenWilliamsCDictionary[aintId] != null)
            {
                return (double)BankChannelType_RightHazenWilliamsCDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the right-bank Hazen-Williams cache.
        /// </summary>
        public void BankChannelType_RightHazenWilliamsCDispose()
        {
            m_dictionaryBankChannelType_RightHazenWilliamsC = null;
        }

        /// <summary>
        /// Right-bank Kutter's value per element, 0 when absent.
        /// </summary>
        public double BankChannelType_RightKuttersN(int aintId)
        {
            if (BankChannelType_RightKuttersNDictionary.Contains(aintId) && BankChannelType_RightKuttersNDictionary[aintId] != null)
            {
                return (double)BankChannelType_RightKuttersNDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the right-bank Kutter's cache.
        /// </summary>
        public void BankChannelType_RightKuttersNDispose()
        {
            m_dictionaryBankChannelType_RightKuttersN = null;
        }

        /// <summary>
        /// Right-bank Manning's value per element, 0 when absent or null.
        /// </summary>
        public double BankChannelType_RightManningsN(int aintId)
        {
            if (BankChannelType_RightManningsNDictionary.Contains(aintId) && BankChannelType_RightManningsNDictionary[aintId] != null)
            {
                return (double)BankChannelType_RightManningsNDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the right-bank Manning's cache; the other eleven bank-channel tables are
        /// untouched.
        /// </summary>
        public void BankChannelType_RightManningsNDispose()
        {
            m_dictionaryBankChannelType_RightManningsN = null;
        }

        /// <summary>
        /// Returns the catalog pipe ID stored for the element, or 0 when there is none; callers
        /// cannot tell a stored 0 from a missing entry.
        /// </summary>
        public int CatalogPipeType_CatalogPipeID(int aintId)
        {
            if (CatalogPipeType_CatalogPipeIDDictionary.Contains(aintId) && CatalogPipeType_CatalogPipeIDDictionary[aintId] != null)
            {
                // The stored value must be a boxed int (or an int-based enum); a boxed long or
                // double throws InvalidCastException.
                return (int)CatalogPipeType_CatalogPipeIDDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the catalog pipe ID cache; this field is one of those a type 4 reader is opened
        /// with, so the refetch goes through that restricted reader unless a later type claimed the
        /// name.
        /// </summary>
        public void CatalogPipeType_CatalogPipeIDDispose()
        {
            m_dictionaryCatalogPipeType_CatalogPipeID = null;
        }

        /// <summary>
        /// Circular fill depth per element, 0 when absent.
        /// </summary>
        public double CircularPipeType_CircularFillDepth(int aintId)
        {
            if (CircularPipeType_CircularFillDepthDictionary.Contains(aintId) && CircularPipeType_CircularFillDepthDictionary[aintId] != null)
            {
                return (double)CircularPipeType_CircularFillDepthDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the circular fill depth cache.
        /// </summary>
        public void CircularPipeType_CircularFillDepthDispose()
        {
            m_dictionaryCircularPipeType_CircularFillDepth = null;
        }

        /// <summary>
        /// Diameter stored for the element. When AddUnit registered a unit for "ConduitDiameter"
        /// before the first call, the values arrive already converted to that unit's index.
        /// </summary>
        public double ConduitDiameter(int aintId)
        {
            // The first evaluation of the property reads diameters for all elements at once; later
            // calls only do Hashtable lookups.
            if (ConduitDiameterDictionary.Contains(aintId) && ConduitDiameterDictionary[aintId] != null)
            {
                // Needs a boxed double; a stored int would throw rather than widen.
                return (double)ConduitDiameterDictionary[aintId];
            };
            // An element without a diameter yields 0.
            return 0;
        }

        /// <summary>
        /// Clears the diameter cache, which also lets a unit registered since the last read take
        /// effect.
        /// </summary>
        public void ConduitDiameterDispose()
        {
            m_dictionaryConduitDiameter = null;
        }

        /// <summary>
        /// Rise per element, 0 when absent.
        /// </summary>
        public double ConduitRise(int aintId)
        {
            if (ConduitRiseDictionary.Contains(aintId) && ConduitRiseDictionary[aintId] != null)
            {
                return (double)ConduitRiseDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the rise cache.
        /// </summary>
        public void ConduitRiseDispose()
        {
            m_dictionaryConduitRise = null;
        }

        /// <summary>
        /// Shape stored for the element; absent or null entries return the enum value 0.
        /// </summary>
        public ConduitShapeEnum ConduitShape(int aintId)
        {
            if (ConduitShapeDictionary.Contains(aintId) && ConduitShapeDictionary[aintId] != null)
            {
                return (ConduitShapeEnum)ConduitShapeDictionary[aintId];
            };
            // The literal 0 converts implicitly to ConduitShapeEnum; it is whichever member has
            // value 0, or an unnamed value if none does.
            return 0;
        }

        /// <summary>
        /// Clears the shape cache.
        /// </summary>
        public void ConduitShapeDispose()
        {
            m_dictionaryConduitShape = null;
        }

        /// <summary>
        /// Span per element, 0 when absent.
        /// </summary>
        public double ConduitSpan(int aintId)
        {
            if (ConduitSpanDictionary.Contains(aintId) && ConduitSpanDictionary[aintId] != null)
            {
                return (double)ConduitSpanDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the span cache.
        /// </summary>
        public void ConduitSpanDispose()
        {
            m_dictionaryConduitSpan = null;
        }

        /// <summary>
        /// Conduit type per element; the fallback is the enum value 0, as for ConduitShape.
        /// </summary>
        public ConduitTypeEnum ConduitType(int aintId)
        {
            if (ConduitTypeDictionary.Contains(aintId) && ConduitTypeDictionary[aintId] != null)
            {
                return (ConduitTypeEnum)ConduitTypeDictionary[aintId];
            };
            // 0 is returned as a ConduitTypeEnum without any check that a member with that value
            // exists.
            return 0;
        }

        /// <summary>
        /// Clears the conduit type cache.
        /// </summary>
        public void ConduitTypeDispose()
        {
            m_dictionaryConduitType = null;
        }

        /// <summary>
        /// Culvert C per element, 0 when absent.
        /// </summary>
        public double CulvertC(int aintId)
        {
            if (CulvertCDictionary.Contains(aintId) && CulvertCDictionary[aintId] != null)
            {
                return (double)CulvertCDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the culvert C cache.
        /// </summary>
        public void CulvertCDispose()
        {
            m_dictionaryCulvertC = null;
        }

        /// <summary>
        /// Culvert equation form per element; unlike the zero fallbacks, a missing entry returns
        /// the named member CulvertForm1Type.
        /// </summary>
        public CulvertEquationFormEnum CulvertEquationForm(int aintId)
        {
            if (CulvertEquationFormDictionary.Contains(aintId) && CulvertEquationFormDictionary[aintId] != null)
            {
                return (CulvertEquationFormEnum)CulvertEquationFormDictionary[aintId];
            };
            // Reached for an ID that is not in the table or whose stored value is null.
            return CulvertEquationFormEnum.CulvertForm1Type;
        }

        /// <summary>
        /// Clears the equation form cache.
        /// </summary>
        public void CulvertEquationFormDispose()
        {
            m_dictionaryCulvertEquationForm = null;
        }

        /// <summary>
        /// Culvert K per element, 0 when absent.
        /// </summary>
        public double CulvertK(int aintId)
        {
            if (CulvertKDictionary.Contains(aintId) && CulvertKDictionary[aintId] != null)
            {
                return (double)CulvertKDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the culvert K cache.
        /// </summary>
        public void CulvertKDispose()
        {
            m_dictionaryCulvertK = null;
        }

        /// <summary>
        /// Culvert Ke per element, 0 when absent.
        /// </summary>
        public double CulvertKe(int aintId)
        {
            if (CulvertKeDictionary.Contains(aintId) && CulvertKeDictionary[aintId] != null)
            {
                return (double)CulvertKeDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the culvert Ke cache.
        /// </summary>
        public void CulvertKeDispose()
        {
            m_dictionaryCulvertKe = null;
        }

        /// <summary>
        /// Culvert Kr per element, 0 when absent.
        /// </summary>
        public double CulvertKr(int aintId)
        {
            if (CulvertKrDictionary.Contains(aintId) && CulvertKrDictionary[aintId] != null)
            {
                return (double)CulvertKrDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the culvert Kr cache.
        /// </summary>
        public void CulvertKrDispose()
        {
            m_dictionaryCulvertKr = null;
        }

        /// <summary>
        /// Culvert M per element, 0 when absent.
        /// </summary>
        public double CulvertM(int aintId)
        {
            if (CulvertMDictionary.Contains(aintId) && CulvertMDictionary[aintId] != null)
            {
                return (double)CulvertMDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the culvert M cache.
        /// </summary>
        public void CulvertMDispose()
        {
            m_dictionaryCulvertM = null;
        }

        /// <summary>
        /// Culvert slope correction per element, 0 when absent.
        /// </summary>
        public double CulvertSlopeCorrection(int aintId)
        {
            if (CulvertSlopeCorrectionDictionary.Contains(aintId) && CulvertSlopeCorrectionDictionary[aintId] != null)
            {
                return (double)CulvertSlopeCorrectionDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the slope correction cache.
        /// </summary>
        public void CulvertSlopeCorrectionDispose()
        {
            m_dictionaryCulvertSlopeCorrection = null;
        }

        /// <summary>
        /// Culvert Y per element, 0 when absent.
        /// </summary>
        public double CulvertY(int aintId)
        {
            if (CulvertYDictionary.Contains(aintId) && CulvertYDictionary[aintId] != null)
            {
                return (double)CulvertYDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the culvert Y cache.
        /// </summary>
        public void CulvertYDispose()
        {
            m_dictionaryCulvertY = null;
        }

        /// <summary>
        /// Clears every cached table and the field and unit maps, disposes each reader, and sets
        /// the flag read by IsDisposed.
        /// </summary>
        public void Dispose()
        {
            // Every IDictionary field is set to null; the order of these assignments has no effect
            // because none of them touches the readers.
            m_dictionaryOutputOptionsType = null;
            m_dictionaryIrregularChannelCollectionCount = null;
            m_dictionaryIrregularChannelType_ElevationsModifier = null;
            m_dictionaryIrregularChannelType_StationsModifier = null;
            m_dictionaryIrregularChannelType_RightBankStation = null;
            m_dictionaryIrregularChannelType_LeftBankStation = null;
            m_dictionaryCulvertKr = null;
            m_dictionaryCulvertKe = null;
            m_dictionaryCulvertSlopeCorrection = null;
            m_dictionaryCulvertY = null;
            m_dictionaryCulvertM = null;
            m_dictionaryCulvertC = null;
            m_dictionaryCulvertK = null;
            m_dictionaryInletDescription = null;
            m_dictionaryisCulvert = null;
            m_dictionaryConduitDiameter = null;
            m_dictionaryConduitSpan = null;
            m_dictionaryConduitRise = null;
            m_dictionaryConduitShape = null;
            m_dictionaryPhysical_UseLocalConduitShapeLabel = null;
            m_dictionaryPhysical_ConduitShapeLabel = null;
            m_dictionaryPhysical_NumberOfBarrels = null;
            m_dictionaryWeirCDepthTableCount = null;
            m_dictionaryPhysical_UseWeirDepthTable = null;
            m_dictionaryPhysical_RoadwayCrossSectionLength = null;
            m_dictionaryPhysical_RoadwayWeirCoefficient = null;
            m_dictionaryPhysical_MaximumTailwaterElevation = null;
            m_dictionaryPhysical_UserDefinedTailwater = null;
            m_dictionaryPhysical_CulvertDepthIncrement = null;
            m_dictionaryPhysical_MaximumOvertoppingDepth = null;
            m_dictionaryPhysical_RoadwayCrestElevation = null;
            m_dictionaryPhysical_HasOvertoppingWeir = null;
            m_dictionaryPhysical_HasStartControlStructure = null;
            m_dictionaryPhysical_HasFlapGate = null;
            m_dictionaryPhysical_StopControlStructure = null;
            m_dictionaryPhysical_HasStopControlStructure = null;
            m_dictionaryPhysical_StartControlStructureID = null;
            m_dictionaryRoughnessFlowCurveCount = null;
            m_dictionaryBankChannelType_RightKuttersN = null;
            m_dictionaryBankChannelType_ChannelKuttersN = null;
            m_dictionaryBankChannelType_LeftKuttersN = null;
            m_dictionaryBankChannelType_RightDarcyWeisbachE = null;
            m_dictionaryBankChannelType_ChannelDarcyWeisbachE = null;
            m_dictionaryBankChannelType_LeftDarcyWeisbachE = null;
            m_dictionaryBankChannelType_RightHazenWilliamsC = null;
            m_dictionaryBankChannelType_ChannelHazenWilliamsC = null;
            m_dictionaryBankChannelType_LeftHazenWilliamsC = null;
            m_dictionaryBankChannelType_RightManningsN = null;
            m_dictionaryBankChannelType_ChannelManningsN = null;
            m_dictionaryBankChannelType_LeftManningsN = null;
            m_dictionaryHeadloss_ExitLossCoefficient = null;
            m_dictionaryHeadloss_EntranceLossCoefficient = null;
            m_dictionaryHeadloss_ContractionLossCoefficient = null;
            m_dictionaryHeadloss_ExpansionLossCoefficient = null;
            m_dictionaryRoughnessDepthCurveCount = null;
            m_dictionaryRoughnessType = null;
            m_dictionaryCatalogPipeType_CatalogPipeID = null;
            m_dictionaryConduitType = null;
            m_dictionaryStandardArchCodeType_ArchCode = null;
            m_dictionaryArchDataType = null;
            m_dictionaryCulvertEquationForm = null;
            m_dictionaryElevationWidthCurveCount = null;
            m_dictionaryPowerChannelType_PowerExponenet = null;
            m_dictionaryRectTriangleChannelType_RectTriangleTriangleHeight = null;
            m_dictionaryRectRoundChannelType_RectBottomRadius = null;
            m_dictionaryCircularPipeType_CircularFillDepth = null;
            m_dictionaryTrapezoidalChannelType_LeftSideSlope = null;
            m_dictionaryTrapezoidalChannelType_RightSideSlope = null;
            m_dictionaryTrapezoidalChannelType_BaseWidth = null;
            m_dictionaryHMITopologyStopNodeID = null;
            m_dictionaryHMITopologyStartNodeID = null;
            m_dictionaryHMIGeometryScaledLength = null;
            m_dictionaryHMIGeometryOpenNumberModified = null;
            m_dictionaryHMIGeometry = null;
            m_dictionaryAlternativeType = null;
            // Clearing the unit table too means units registered through AddUnit do not survive
            // Dispose.
            m_dictionaryUnits = null;
            // DataReaders is null after a first Dispose, so a repeated call skips the reader loop
            // and only reassigns nulls again.
            if (DataReaders != null)
            {
                // The loop indexes a list copied from the reader values; each entry is cast to
                // IAlternativeRecordDataReader, as Initialize stored it.
                IList readers = new ArrayList(this.DataReaders.Values);
                for (int ndxReader = 0; ndxReader < readers.Count; ndxReader++)
                {
                    ((IAlternativeRecordDataReader)readers[ndxReader]).Dispose();
                }
            };
            // After this the instance cannot be reused: Initialize and any accessor that has to
            // refill a cache would index a null map and throw NullReferenceException.
            m_dictionaryDataReaders = null;
            // Only Dispose sets this flag, and the accessors do not read it.
            m_isDisposed = true;
        }

        /// <summary>
        /// Elevation-width curve count per element, 0 when absent; the value must be a boxed int.
        /// </summary>
        public int ElevationWidthCurveCount(int aintId)
        {
            if (ElevationWidthCurveCountDictionary.Contains(aintId) && ElevationWidthCurveCountDictionary[aintId] != null)
            {
                return (int)ElevationWidthCurveCountDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the elevation-width count cache.
        /// </summary>
        public void ElevationWidthCurveCountDispose()
        {
            m_dictionaryElevationWidthCurveCount = null;
        }

        /// <summary>
        /// Per-element HMIGeometryOpenNumberModified value, unboxed as int, 0 when absent.
        /// </summary>
        public int HMIGeometryOpenNumberModified(int aintId)
        {
            if (HMIGeometryOpenNumberModifiedDictionary.Contains(aintId) && HMIGeometryOpenNumberModifiedDictionary[aintId] != null)
            {
                return (int)HMIGeometryOpenNumberModifiedDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void HMIGeometryOpenNumberModifiedDispose()
        {
            m_dictionaryHMIGeometryOpenNumberModified = null;
        }

        /// <summary>
        /// Per-element HMIGeometryScaledLength value, unboxed as double, 0 when absent.
        /// </summary>
        public double HMIGeometryScaledLength(int aintId)
        {
            if (HMIGeometryScaledLengthDictionary.Contains(aintId) && HMIGeometryScaledLengthDictionary[aintId] != null)
            {
                return (double)HMIGeometryScaledLengthDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void HMIGeometryScaledLengthDispose()
        {
            m_dictionaryHMIGeometryScaledLength = null;
        }

        /// <summary>
        /// Start node ID for the element, 0 when absent, so 0 also stands for no stored node.
        /// </summary>
        public int HMITopologyStartNodeID(int aintId)
        {
            if (HMITopologyStartNodeIDDictionary.Contains(aintId) && HMITopologyStartNodeIDDictionary[aintId] != null)
            {
                return (int)HMITopologyStartNodeIDDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the start node cache.
        /// </summary>
        public void HMITopologyStartNodeIDDispose()
        {
            m_dictionaryHMITopologyStartNodeID = null;
        }

        /// <summary>
        /// Stop node ID for the element, 0 when absent.
        /// </summary>
        public int HMITopologyStopNodeID(int aintId)
        {
            if (HMITopologyStopNodeIDDictionary.Contains(aintId) && HMITopologyStopNodeIDDictionary[aintId] != null)
            {
                return (int)HMITopologyStopNodeIDDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the stop node cache.
        /// </summary>
        public void HMITopologyStopNodeIDDispose()
        {
            m_dictionaryHMITopologyStopNodeID = null;
        }

        /// <summary>
        /// Opens the readers and builds the field-to-type map; it must run before any accessor and
        /// before Dispose, since Dispose leaves the reader map null.
        /// </summary>
        public void Initialize(IDomainDataSet adomainDataSet)
        {
            // Element type 3 is passed to every alternative query below and to both virtual hooks.
            int elementTypeId = 3;
            // The active scenario decides which alternative of each type is read; the cast assumes
            // the scenario manager hands back an IScenario.
            IScenario activeScenario = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);
            // The order of these IDs matters. When two alternative types declare the same field
            // name, the type visited later wins the mapping at the end of the loop.
            HmIDCollection alternativeIDs = GetAlternativeTypeIDsToRead(adomainDataSet, elementTypeId);
            for (int i = 0; i < alternativeIDs.Count; i++)
            {
                // Resolves the numeric ID to the alternative type object, whose Id and Name are
                // used below.
                IAlternativeType alternativeType = adomainDataSet.DomainDataSetType().AlternativeType(alternativeIDs[i]);
                // Asks the active scenario which alternative of this type it uses.
                int alternativeID = activeScenario.AlternativeID(alternativeType.Id);
                IAlternativeManager alternativeManager = adomainDataSet.AlternativeManager(alternativeType.Id);
                // The alternative manager for the type returns the alternative object for that ID.
                IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeID);
                // The record for element type 3 supplies the per-element rows the reader returns.
                IAlternativeRecord alternativeRecord = alternative.AlternativeRecord(elementTypeId);
                // The base hook returns a fixed list for type 4 and null for the other types.
                string[] fieldNames = GetFieldNamesToReadForAlternativeType(adomainDataSet, elementTypeId, alternativeIDs[i]);
                IAlternativeRecordDataReader dataReader;
                // Null means no restriction, so the reader is opened for all fields of the record.
                if (fieldNames == null)
                {
                    dataReader = alternativeRecord.GetDataReader();
                }
                else
                {
                    // A restricted reader is opened with only the listed field names.
                    dataReader = alternativeRecord.GetDataReader(fieldNames);
                };
                // Readers are keyed by the alternative type's name, the same string
                // FieldToAlternativeType stores, which is how GetFieldValues finds the reader for
                // a field.
                DataReaders[alternativeType.Name] = dataReader;
                // The field names come from the alternative type, not from the restricted list, so
                // for type 4 fields outside that list are still mapped to its reader.
                FieldTypeCollection fieldTypes = alternativeType.FieldTypes(elementTypeId);
                for (int ndxField = 0; ndxField < fieldTypes.Count; ndxField++)
                {
                    // The Hashtable setter overwrites. For example, a field declared by both type
                    // 2 and type 8 ends up mapped to type 8's name, because 8 comes after 2 in the
                    // order 4, 2, 1, 8, 40.
                    FieldToAlternativeType[fieldTypes[ndxField].Name] = alternativeType.Name;
                };
            }
        }

        /// <summary>
        /// Inlet description per element.
        /// </summary>
        public string InletDescription(int aintId)
        {
            if (InletDescriptionDictionary.Contains(aintId) && InletDescriptionDictionary[aintId] != null)
            {
                return (string)InletDescriptionDictionary[aintId];
            };
            // An absent or null entry gives string.Empty, not null, so callers can use the result
            // without a null test.
            return string.Empty;
        }

        /// <summary>
        /// Clears the inlet description cache.
        /// </summary>
        public void InletDescriptionDispose()
        {
            m_dictionaryInletDescription = null;
        }

        /// <summary>
        /// Irregular channel collection count per element, 0 when absent.
        /// </summary>
        public int IrregularChannelCollectionCount(int aintId)
        {
            if (IrregularChannelCollectionCountDictionary.Contains(aintId) && IrregularChannelCollectionCountDictionary[aintId] != null)
            {
                return (int)IrregularChannelCollectionCountDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void IrregularChannelCollectionCountDispose()
        {
            m_dictionaryIrregularChannelCollectionCount = null;
        }

        /// <summary>
        /// Elevations modifier for an irregular channel, 0 when absent.
        /// </summary>
        public double IrregularChannelType_ElevationsModifier(int aintId)
        {
            if (IrregularChannelType_ElevationsModifierDictionary.Contains(aintId) && IrregularChannelType_ElevationsModifierDictionary[aintId] != null)
            {
                return (double)IrregularChannelType_ElevationsModifierDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the elevations modifier cache.
        /// </summary>
        public void IrregularChannelType_ElevationsModifierDispose()
        {
            m_dictionaryIrregularChannelType_ElevationsModifier = null;
        }

        /// <summary>
        /// Left bank station for an irregular channel, 0 when absent; this field is in the type 4
        /// list.
        /// </summary>
        public double IrregularChannelType_LeftBankStation(int aintId)
        {
            if (IrregularChannelType_LeftBankStationDictionary.Contains(aintId) && IrregularChannelType_LeftBankStationDictionary[aintId] != null)
            {
                return (double)IrregularChannelType_LeftBankStationDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the left bank station cache.
        /// </summary>
        public void IrregularChannelType_LeftBankStationDispose()
        {
            m_dictionaryIrregularChannelType_LeftBankStation = null;
        }

        /// <summary>
        /// Right bank station for an irregular channel, 0 when absent; also in the type 4 list.
        /// </summary>
        public double IrregularChannelType_RightBankStation(int aintId)
        {
            if (IrregularChannelType_RightBankStationDictionary.Contains(aintId) && IrregularChannelType_RightBankStationDictionary[aintId] != null)
            {
                return (double)IrregularChannelType_RightBankStationDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the right bank station cache.
        /// </summary>
        public void IrregularChannelType_RightBankStationDispose()
        {
            m_dictionaryIrregularChannelType_RightBankStation = null;
        }

        /// <summary>
        /// Stations modifier for an irregular channel, 0 when absent.
        /// </summary>
        public double IrregularChannelType_StationsModifier(int aintId)
        {
            if (IrregularChannelType_StationsModifierDictionary.Contains(aintId) && IrregularChannelType_StationsModifierDictionary[aintId] != null)
            {
                return (double)IrregularChannelType_StationsModifierDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the stations modifier cache.
        /// </summary>
        public void IrregularChannelType_StationsModifierDispose()
        {
            m_dictionaryIrregularChannelType_StationsModifier = null;
        }

        /// <summary>
        /// Culvert flag per element; the value must be a boxed bool.
        /// </summary>
        public bool isCulvert(int aintId)
        {
            if (isCulvertDictionary.Contains(aintId) && isCulvertDictionary[aintId] != null)
            {
                return (bool)isCulvertDictionary[aintId];
            };
            // Absent or null entries default to true, so an element with no stored flag reports
            // true.
            return true;
        }

        /// <summary>
        /// Clears the culvert flag cache.
        /// </summary>
        public void isCulvertDispose()
        {
            m_dictionaryisCulvert = null;
        }

        /// <summary>
        /// Output option per element, unboxed to the enum.
        /// </summary>
        public OutputOptionsTypeEnum OutputOptionsType(int aintId)
        {
            if (OutputOptionsTypeDictionary.Contains(aintId) && OutputOptionsTypeDictionary[aintId] != null)
            {
                return (OutputOptionsTypeEnum)OutputOptionsTypeDictionary[aintId];
            };
            // The fallback is the named member NoResultsType.
            return OutputOptionsTypeEnum.NoResultsType;
        }

        /// <summary>
        /// Clears the output option cache.
        /// </summary>
        public void OutputOptionsTypeDispose()
        {
            m_dictionaryOutputOptionsType = null;
        }

        /// <summary>
        /// Shape label per element.
        /// </summary>
        public string Physical_ConduitShapeLabel(int aintId)
        {
            if (Physical_ConduitShapeLabelDictionary.Contains(aintId) && Physical_ConduitShapeLabelDictionary[aintId] != null)
            {
                return (string)Physical_ConduitShapeLabelDictionary[aintId];
            };
            // An absent or null label becomes string.Empty.
            return string.Empty;
        }

        /// <summary>
        /// Clears the shape label cache.
        /// </summary>
        public void Physical_ConduitShapeLabelDispose()
        {
            m_dictionaryPhysical_ConduitShapeLabel = null;
        }

        /// <summary>
        /// Contraction loss coefficient per element, 0 when absent.
        /// </summary>
        public double Headloss_ContractionLossCoefficient(int aintId)
        {
            if (Headloss_ContractionLossCoefficientDictionary.Contains(aintId) && Headloss_ContractionLossCoefficientDictionary[aintId] != null)
            {
                return (double)Headloss_ContractionLossCoefficientDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the contraction loss cache.
        /// </summary>
        public void Headloss_ContractionLossCoefficientDispose()
        {
            m_dictionaryHeadloss_ContractionLossCoefficient = null;
        }

        /// <summary>
        /// Culvert depth increment per element, 0 when absent.
        /// </summary>
        public double Physical_CulvertDepthIncrement(int aintId)
        {
            if (Physical_CulvertDepthIncrementDictionary.Contains(aintId) && Physical_CulvertDepthIncrementDictionary[aintId] != null)
            {
                return (double)Physical_CulvertDepthIncrementDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the depth increment cache.
        /// </summary>
        public void Physical_CulvertDepthIncrementDispose()
        {
            m_dictionaryPhysical_CulvertDepthIncrement = null;
        }

        /// <summary>
        /// Entrance loss coefficient per element, 0 when absent.
        /// </summary>
        public double Headloss_EntranceLossCoefficient(int aintId)
        {
            if (Headloss_EntranceLossCoefficientDictionary.Contains(aintId) && Headloss_EntranceLossCoefficientDictionary[aintId] != null)
            {
                return (double)Headloss_EntranceLossCoefficientDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the entrance loss cache.
        /// </summary>
        public void Headloss_EntranceLossCoefficientDispose()
        {
            m_dictionaryHeadloss_EntranceLossCoefficient = null;
        }

        /// <summary>
        /// Exit loss coefficient per element, 0 when absent.
        /// </summary>
        public double Headloss_ExitLossCoefficient(int aintId)
        {
            if (Headloss_ExitLossCoefficientDictionary.Contains(aintId) && Headloss_ExitLossCoefficientDictionary[aintId] != null)
            {
                return (double)Headloss_ExitLossCoefficientDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the exit loss cache.
        /// </summary>
        public void Headloss_ExitLossCoefficientDispose()
        {
            m_dictionaryHeadloss_ExitLossCoefficient = null;
        }

        /// <summary>
        /// Expansion loss coefficient per element, 0 when absent.
        /// </summary>
        public double Headloss_ExpansionLossCoefficient(int aintId)
        {
            if (Headloss_ExpansionLossCoefficientDictionary.Contains(aintId) && Headloss_ExpansionLossCoefficientDictionary[aintId] != null)
            {
                return (double)Headloss_ExpansionLossCoefficientDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the expansion loss cache.
        /// </summary>
        public void Headloss_ExpansionLossCoefficientDispose()
        {
            m_dictionaryHeadloss_ExpansionLossCoefficient = null;
        }

        /// <summary>
        /// Flap gate flag per element.
        /// </summary>
        public bool Physical_HasFlapGate(int aintId)
        {
            if (Physical_HasFlapGateDictionary.Contains(aintId) && Physical_HasFlapGateDictionary[aintId] != null)
            {
                return (bool)Physical_HasFlapGateDictionary[aintId];
            };
            // Defaults to true when the element has no entry, like the other flags except the two
            // control-structure flags.
            return true;
        }

        /// <summary>
        /// Clears the flap gate cache.
        /// </summary>
        public void Physical_HasFlapGateDispose()
        {
            m_dictionaryPhysical_HasFlapGate = null;
        }

        /// <summary>
        /// Overtopping weir flag per element, true when absent or null.
        /// </summary>
        public bool Physical_HasOvertoppingWeir(int aintId)
        {
            if (Physical_HasOvertoppingWeirDictionary.Contains(aintId) && Physical_HasOvertoppingWeirDictionary[aintId] != null)
            {
                return (bool)Physical_HasOvertoppingWeirDictionary[aintId];
            };
            return true;
        }

        /// <summary>
        /// Clears the overtopping weir cache.
        /// </summary>
        public void Physical_HasOvertoppingWeirDispose()
        {
            m_dictionaryPhysical_HasOvertoppingWeir = null;
        }

        /// <summary>
        /// Start control structure flag per element.
        /// </summary>
        public bool Physical_HasStartControlStructure(int aintId)
        {
            if (Physical_HasStartControlStructureDictionary.Contains(aintId) && Physical_HasStartControlStructureDictionary[aintId] != null)
            {
                return (bool)Physical_HasStartControlStructureDictionary[aintId];
            };
            // Defaults to false. Callers also get false for every ID when the read of this field
            // failed, because GetFieldValues then caches an empty table for it.
            return false;
        }

        /// <summary>
        /// Clearing this cache also discards an empty table left by a failed read, so the next call
        /// tries the reader again.
        /// </summary>
        public void Physical_HasStartControlStructureDispose()
        {
            m_dictionaryPhysical_HasStartControlStructure = null;
        }

        /// <summary>
        /// Stop control structure flag per element; same empty-table fallback and false default as
        /// the start flag.
        /// </summary>
        public bool Physical_HasStopControlStructure(int aintId)
        {
            if (Physical_HasStopControlStructureDictionary.Contains(aintId) && Physical_HasStopControlStructureDictionary[aintId] != null)
            {
                return (bool)Physical_HasStopControlStructureDictionary[aintId];
            };
            return false;
        }

        /// <summary>
        /// Clears the stop flag cache, allowing a retry after a failed read.
        /// </summary>
        public void Physical_HasStopControlStructureDispose()
        {
            m_dictionaryPhysical_HasStopControlStructure = null;
        }

        /// <summary>
        /// Maximum overtopping depth per element, 0 when absent.
        /// </summary>
        public double Physical_MaximumOvertoppingDepth(int aintId)
        {
            if (Physical_MaximumOvertoppingDepthDictionary.Contains(aintId) && Physical_MaximumOvertoppingDepthDictionary[aintId] != null)
            {
                return (double)Physical_MaximumOvertoppingDepthDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void Physical_MaximumOvertoppingDepthDispose()
        {
            m_dictionaryPhysical_MaximumOvertoppingDepth = null;
        }

        /// <summary>
        /// Maximum tailwater elevation per element, 0 when absent.
        /// </summary>
        public double Physical_MaximumTailwaterElevation(int aintId)
        {
            if (Physical_MaximumTailwaterElevationDictionary.Contains(aintId) && Physical_MaximumTailwaterElevationDictionary[aintId] != null)
            {
                return (double)Physical_MaximumTailwaterElevationDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void Physical_MaximumTailwaterElevationDispose()
        {
            m_dictionaryPhysical_MaximumTailwaterElevation = null;
        }

        /// <summary>
        /// Barrel count per element, as a boxed int.
        /// </summary>
        public int Physical_NumberOfBarrels(int aintId)
        {
            if (Physical_NumberOfBarrelsDictionary.Contains(aintId) && Physical_NumberOfBarrelsDictionary[aintId] != null)
            {
                // A stored value of, say, 2 comes back as 2; a boxed double here would throw
                // InvalidCastException.
                return (int)Physical_NumberOfBarrelsDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the barrel count cache.
        /// </summary>
        public void Physical_NumberOfBarrelsDispose()
        {
            m_dictionaryPhysical_NumberOfBarrels = null;
        }

        /// <summary>
        /// Roadway crest elevation per element, 0 when absent.
        /// </summary>
        public double Physical_RoadwayCrestElevation(int aintId)
        {
            if (Physical_RoadwayCrestElevationDictionary.Contains(aintId) && Physical_RoadwayCrestElevationDictionary[aintId] != null)
            {
                return (double)Physical_RoadwayCrestElevationDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void Physical_RoadwayCrestElevationDispose()
        {
            m_dictionaryPhysical_RoadwayCrestElevation = null;
        }

        /// <summary>
        /// Roadway cross-section length per element, 0 when absent.
        /// </summary>
        public double Physical_RoadwayCrossSectionLength(int aintId)
        {
            if (Physical_RoadwayCrossSectionLengthDictionary.Contains(aintId) && Physical_RoadwayCrossSectionLengthDictionary[aintId] != null)
            {
                return (double)Physical_RoadwayCrossSectionLengthDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void Physical_RoadwayCrossSectionLengthDispose()
        {
            m_dictionaryPhysical_RoadwayCrossSectionLength = null;
        }

        /// <summary>
        /// Roadway weir coefficient per element, 0 when absent.
        /// </summary>
        public double Physical_RoadwayWeirCoefficient(int aintId)
        {
            if (Physical_RoadwayWeirCoefficientDictionary.Contains(aintId) && Physical_RoadwayWeirCoefficientDictionary[aintId] != null)
            {
                return (double)Physical_RoadwayWeirCoefficientDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void Physical_RoadwayWeirCoefficientDispose()
        {
            m_dictionaryPhysical_RoadwayWeirCoefficient = null;
        }

        /// <summary>
        /// Start control structure ID per element, 0 when absent.
        /// </summary>
        public int Physical_StartControlStructureID(int aintId)
        {
            if (Physical_StartControlStructureIDDictionary.Contains(aintId) && Physical_StartControlStructureIDDictionary[aintId] != null)
            {
                return (int)Physical_StartControlStructureIDDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void Physical_StartControlStructureIDDispose()
        {
            m_dictionaryPhysical_StartControlStructureID = null;
        }

        /// <summary>
        /// Returns an int ID-like value for the stop control structure, 0 when absent.
        /// </summary>
        public int Physical_StopControlStructure(int aintId)
        {
            if (Physical_StopControlStructureDictionary.Contains(aintId) && Physical_StopControlStructureDictionary[aintId] != null)
            {
                return (int)Physical_StopControlStructureDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void Physical_StopControlStructureDispose()
        {
            m_dictionaryPhysical_StopControlStructure = null;
        }

        /// <summary>
        /// Local shape label flag per element, true when absent or null.
        /// </summary>
        public bool Physical_UseLocalConduitShapeLabel(int aintId)
        {
            if (Physical_UseLocalConduitShapeLabelDictionary.Contains(aintId) && Physical_UseLocalConduitShapeLabelDictionary[aintId] != null)
            {
                return (bool)Physical_UseLocalConduitShapeLabelDictionary[aintId];
            };
            return true;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void Physical_UseLocalConduitShapeLabelDispose()
        {
            m_dictionaryPhysical_UseLocalConduitShapeLabel = null;
        }

        /// <summary>
        /// User-defined tailwater flag per element, true when absent or null.
        /// </summary>
        public bool Physical_UserDefinedTailwater(int aintId)
        {
            if (Physical_UserDefinedTailwaterDictionary.Contains(aintId) && Physical_UserDefinedTailwaterDictionary[aintId] != null)
            {
                return (bool)Physical_UserDefinedTailwaterDictionary[aintId];
            };
            return true;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void Physical_UserDefinedTailwaterDispose()
        {
            m_dictionaryPhysical_UserDefinedTailwater = null;
        }

        /// <summary>
        /// Weir depth table flag per element, true when absent or null.
        /// </summary>
        public bool Physical_UseWeirDepthTable(int aintId)
        {
            if (Physical_UseWeirDepthTableDictionary.Contains(aintId) && Physical_UseWeirDepthTableDictionary[aintId] != null)
            {
                return (bool)Physical_UseWeirDepthTableDictionary[aintId];
            };
            return true;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void Physical_UseWeirDepthTableDispose()
        {
            m_dictionaryPhysical_UseWeirDepthTable = null;
        }

        /// <summary>
        /// Power channel exponent per element, 0 when absent; the field name keeps the spelling
        /// used by the reader.
        /// </summary>
        public double PowerChannelType_PowerExponenet(int aintId)
        {
            if (PowerChannelType_PowerExponenetDictionary.Contains(aintId) && PowerChannelType_PowerExponenetDictionary[aintId] != null)
            {
                return (double)PowerChannelType_PowerExponenetDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void PowerChannelType_PowerExponenetDispose()
        {
            m_dictionaryPowerChannelType_PowerExponenet = null;
        }

        /// <summary>
        /// Bottom radius per element, 0 when absent.
        /// </summary>
        public double RectRoundChannelType_RectBottomRadius(int aintId)
        {
            if (RectRoundChannelType_RectBottomRadiusDictionary.Contains(aintId) && RectRoundChannelType_RectBottomRadiusDictionary[aintId] != null)
            {
                return (double)RectRoundChannelType_RectBottomRadiusDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void RectRoundChannelType_RectBottomRadiusDispose()
        {
            m_dictionaryRectRoundChannelType_RectBottomRadius = null;
        }

        /// <summary>
        /// Triangle height per element, 0 when absent.
        /// </summary>
        public double RectTriangleChannelType_RectTriangleTriangleHeight(int aintId)
        {
            if (RectTriangleChannelType_RectTriangleTriangleHeightDictionary.Contains(aintId) && RectTriangleChannelType_RectTriangleTriangleHeightDictionary[aintId] != null)
            {
                return (double)RectTriangleChannelType_RectTriangleTriangleHeightDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void RectTriangleChannelType_RectTriangleTriangleHeightDispose()
        {
            m_dictionaryRectTriangleChannelType_RectTriangleTriangleHeight = null;
        }

        /// <summary>
        /// Roughness depth curve count per element, 0 when absent.
        /// </summary>
        public int RoughnessDepthCurveCount(int aintId)
        {
            if (RoughnessDepthCurveCountDictionary.Contains(aintId) && RoughnessDepthCurveCountDictionary[aintId] != null)
            {
                return (int)RoughnessDepthCurveCountDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void RoughnessDepthCurveCountDispose()
        {
            m_dictionaryRoughnessDepthCurveCount = null;
        }

        /// <summary>
        /// Roughness flow curve count per element, 0 when absent.
        /// </summary>
        public int RoughnessFlowCurveCount(int aintId)
        {
            if (RoughnessFlowCurveCountDictionary.Contains(aintId) && RoughnessFlowCurveCountDictionary[aintId] != null)
            {
                return (int)RoughnessFlowCurveCountDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void RoughnessFlowCurveCountDispose()
        {
            m_dictionaryRoughnessFlowCurveCount = null;
        }

        /// <summary>
        /// Roughness type per element; this field is read through the restricted type 4 reader when
        /// that type owns the name.
        /// </summary>
        public RoughnessTypeEnum RoughnessType(int aintId)
        {
            if (RoughnessTypeDictionary.Contains(aintId) && RoughnessTypeDictionary[aintId] != null)
            {
                return (RoughnessTypeEnum)RoughnessTypeDictionary[aintId];
            };
            // Absent or null entries give the enum value 0.
            return 0;
        }

        /// <summary>
        /// Clears the roughness type cache.
        /// </summary>
        public void RoughnessTypeDispose()
        {
            m_dictionaryRoughnessType = null;
        }

        /// <summary>
        /// Arch code per element, 0 when absent; unboxed as int.
        /// </summary>
        public int StandardArchCodeType_ArchCode(int aintId)
        {
            if (StandardArchCodeType_ArchCodeDictionary.Contains(aintId) && StandardArchCodeType_ArchCodeDictionary[aintId] != null)
            {
                return (int)StandardArchCodeType_ArchCodeDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears the arch code cache.
        /// </summary>
        public void StandardArchCodeType_ArchCodeDispose()
        {
            m_dictionaryStandardArchCodeType_ArchCode = null;
        }

        /// <summary>
        /// Trapezoidal base width per element, 0 when absent.
        /// </summary>
        public double TrapezoidalChannelType_BaseWidth(int aintId)
        {
            if (TrapezoidalChannelType_BaseWidthDictionary.Contains(aintId) && TrapezoidalChannelType_BaseWidthDictionary[aintId] != null)
            {
                return (double)TrapezoidalChannelType_BaseWidthDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void TrapezoidalChannelType_BaseWidthDispose()
        {
            m_dictionaryTrapezoidalChannelType_BaseWidth = null;
        }

        /// <summary>
        /// Trapezoidal left side slope per element, 0 when absent.
        /// </summary>
        public double TrapezoidalChannelType_LeftSideSlope(int aintId)
        {
            if (TrapezoidalChannelType_LeftSideSlopeDictionary.Contains(aintId) && TrapezoidalChannelType_LeftSideSlopeDictionary[aintId] != null)
            {
                return (double)TrapezoidalChannelType_LeftSideSlopeDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void TrapezoidalChannelType_LeftSideSlopeDispose()
        {
            m_dictionaryTrapezoidalChannelType_LeftSideSlope = null;
        }

        /// <summary>
        /// Trapezoidal right side slope per element, 0 when absent.
        /// </summary>
        public double TrapezoidalChannelType_RightSideSlope(int aintId)
        {
            if (TrapezoidalChannelType_RightSideSlopeDictionary.Contains(aintId) && TrapezoidalChannelType_RightSideSlopeDictionary[aintId] != null)
            {
                return (double)TrapezoidalChannelType_RightSideSlopeDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void TrapezoidalChannelType_RightSideSlopeDispose()
        {
            m_dictionaryTrapezoidalChannelType_RightSideSlope = null;
        }

        /// <summary>
        /// Weir C depth table count per element, 0 when absent.
        /// </summary>
        public int WeirCDepthTableCount(int aintId)
        {
            if (WeirCDepthTableCountDictionary.Contains(aintId) && WeirCDepthTableCountDictionary[aintId] != null)
            {
                return (int)WeirCDepthTableCountDictionary[aintId];
            };
            return 0;
        }

        /// <summary>
        /// Clears that cache.
        /// </summary>
        public void WeirCDepthTableCountDispose()
        {
            m_dictionaryWeirCDepthTableCount = null;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Virtual hook that fixes which alternative types Initialize reads and in what order; the
        /// base version ignores both arguments.
        /// </summary>
        protected virtual HmIDCollection GetAlternativeTypeIDsToRead(IDomainDataSet domainDataSet, int elementTypeId)
        {
            HmIDCollection alternativeIDs = new HmIDCollection();
            // Insertion order is the visiting order in Initialize, so later entries win shared
            // field names in the field-to-type map.
            alternativeIDs.Add(4);
            alternativeIDs.Add(2);
            alternativeIDs.Add(1);
            alternativeIDs.Add(8);
            alternativeIDs.Add(40);

            // A new collection is built on every call.
            return alternativeIDs;
        }

        /// <summary>
        /// Virtual hook that chooses which fields each reader is opened with; a null result means
        /// all fields.
        /// </summary>
        protected virtual string[] GetFieldNamesToReadForAlternativeType(IDomainDataSet domainDataSet,
            int elementTypeId, int alternativeType)
        {
            // Only alternative type 4 gets a restricted field list in the base version.
            if (alternativeType == 4)
            {
                return GetConduitPhysicalFieldNames();
            };
            // Every other type, and any ID a subclass adds, gets an unrestricted reader.
            return null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Fetches one field for all elements from the reader that owns it, found by mapping the
        /// field name to its alternative type name and that name to a reader. Initialize must have
        /// run so both lookups succeed.
        /// </summary>
        private IDictionary GetFieldValues(string astringFieldName)
        {
            // Only fields registered through AddUnit take this path. It has no catch, so any
            // failure here reaches the caller even for the two control-structure flags.
            if (FieldUnits.Contains(astringFieldName))
            {
                // The reader gets the unit index that UnitConversionManager.Current gives for the
                // stored Unit, so values come back in that unit.
                return ((IAlternativeRecordDataReader)DataReaders[FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName, UnitConversionManager.Current.UnitIndexFor((Unit)FieldUnits[astringFieldName]));
            }
            else
            {
                // Without a registered unit the reader's plain GetValues overload is used.
                try
                {
                    return ((IAlternativeRecordDataReader)DataReaders[FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName);
                }
                catch (Exception e)
                {
                    // For the two control-structure flags a failed read becomes an empty table, so
                    // their accessors return false for every ID; the empty table is cached and not
                    // retried until that field's Dispose method runs. Any other field passes the
                    // exception on.
                    if (astringFieldName.Equals("Physical_HasStartControlStructure") || astringFieldName.Equals("Physical_HasStopControlStructure"))
                        return new Hashtable();
                    else
                        throw e;}
            };
        }

        /// <summary>
        /// Returns a new 19-name array on each call; these are the fields a type 4 reader is opened
        /// with, including the two flags covered by the fallback in GetFieldValues.
        /// </summary>
        private string[] GetConduitPhysicalFieldNames()
        {
            return new string[]
                {
                    "ConduitDiameter",
                    "Physical_NumberOfBarrels",
                    "RoughnessType",
                    "ConduitRise",
                    "ConduitShape",
                    "ConduitSpan",
                    "ConduitType",
                    "IrregularChannelType_LeftBankStation",
                    "IrregularChannelType_RightBankStation",
                    "isCulvert",
                    "Physical_HasFlapGate",
                    "Physical_HasStartControlStructure",
                    "Physical_HasStopControlStructure",
                    "Physical_StartControlStructureID",
                    "Physical_StopControlStructure",
                    "CatalogPipeType_CatalogPipeID",
                    "TrapezoidalChannelType_BaseWidth",
                    "TrapezoidalChannelType_LeftSideSlope",
                    "TrapezoidalChannelType_RightSideSlope"
                };
        }
        #endregion

        #region Private properties

        /// <summary>
        /// Lazy cache: the first get calls GetFieldValues and keeps the table; later gets return it
        /// until ArchDataTypeDispose or Dispose sets the field back to null.
        /// </summary>
        private IDictionary ArchDataTypeDictionary
        {
            get
            {
                // Null means either never read or cleared; both cases trigger a fresh read.
                if (m_dictionaryArchDataType == null)
                {
                    // The literal must match the field type name exactly, because it is the key
                    // into the field-to-type map built by Initialize.
                    m_dictionaryArchDataType = GetFieldValues("ArchDataType");
                };
                return m_dictionaryArchDataType;
            }
        }

        /// <summary>
        /// Same lazy pattern for the channel Darcy-Weisbach values.
        /// </summary>
        private IDictionary BankChannelType_ChannelDarcyWeisbachEDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_ChannelDarcyWeisbachE == null)
                {
                    m_dictionaryBankChannelType_ChannelDarcyWeisbachE = GetFieldValues("BankChannelType_ChannelDarcyWeisbachE");
                };
                return m_dictionaryBankChannelType_ChannelDarcyWeisbachE;
            }
        }

        private IDictionary BankChannelType_ChannelHazenWilliamsCDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_ChannelHazenWilliamsC == null)
                {
                    m_dictionaryBankChannelType_ChannelHazenWilliamsC = GetFieldValues("BankChannelType_ChannelHazenWilliamsC");
                };
                return m_dictionaryBankChannelType_ChannelHazenWilliamsC;
            }
        }

        private IDictionary BankChannelType_ChannelKuttersNDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_ChannelKuttersN == null)
                {
                    m_dictionaryBankChannelType_ChannelKuttersN = GetFieldValues("BankChannelType_ChannelKuttersN");
                };
                return m_dictionaryBankChannelType_ChannelKuttersN;
            }
        }

        /// <summary>
        /// Same lazy pattern for the channel Manning's values.
        /// </summary>
        private IDictionary BankChannelType_ChannelManningsNDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_ChannelManningsN == null)
                {
                    m_dictionaryBankChannelType_ChannelManningsN = GetFieldValues("BankChannelType_ChannelManningsN");
                };
                return m_dictionaryBankChannelType_ChannelManningsN;
            }
        }

        private IDictionary BankChannelType_LeftDarcyWeisbachEDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_LeftDarcyWeisbachE == null)
                {
                    m_dictionaryBankChannelType_LeftDarcyWeisbachE = GetFieldValues("BankChannelType_LeftDarcyWeisbachE");
                };
                return m_dictionaryBankChannelType_LeftDarcyWeisbachE;
            }
        }

        private IDictionary BankChannelType_LeftHazenWilliamsCDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_LeftHazenWilliamsC == null)
                {
                    m_dictionaryBankChannelType_LeftHazenWilliamsC = GetFieldValues("BankChannelType_LeftHazenWilliamsC");
                };
                return m_dictionaryBankChannelType_LeftHazenWilliamsC;
            }
        }

        private IDictionary BankChannelType_LeftKuttersNDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_LeftKuttersN == null)
                {
                    m_dictionaryBankChannelType_LeftKuttersN = GetFieldValues("BankChannelType_LeftKuttersN");
                };
                return m_dictionaryBankChannelType_LeftKuttersN;
            }
        }

        /// <summary>
        /// Same lazy pattern for the left-bank Manning's values.
        /// </summary>
        private IDictionary BankChannelType_LeftManningsNDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_LeftManningsN == null)
                {
                    m_dictionaryBankChannelType_LeftManningsN = GetFieldValues("BankChannelType_LeftManningsN");
                };
                return m_dictionaryBankChannelType_LeftManningsN;
            }
        }

        private IDictionary BankChannelType_RightDarcyWeisbachEDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_RightDarcyWeisbachE == null)
                {
                    m_dictionaryBankChannelType_RightDarcyWeisbachE = GetFieldValues("BankChannelType_RightDarcyWeisbachE");
                };
                return m_dictionaryBankChannelType_RightDarcyWeisbachE;
            }
        }

        private IDictionary BankChannelType_RightHazenWilliamsCDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_RightHazenWilliamsC == null)
                {
                    m_dictionaryBankChannelType_RightHazenWilliamsC = GetFieldValues("BankChannelType_RightHazenWilliamsC");
                };
                return m_dictionaryBankChannelType_RightHazenWilliamsC;
            }
        }

        private IDictionary BankChannelType_RightKuttersNDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_RightKuttersN == null)
                {
                    m_dictionaryBankChannelType_RightKuttersN = GetFieldValues("BankChannelType_RightKuttersN");
                };
                return m_dictionaryBankChannelType_RightKuttersN;
            }
        }

        /// <summary>
        /// Same lazy pattern for the right-bank Manning's values.
        /// </summary>
        private IDictionary BankChannelType_RightManningsNDictionary
        {
            get
            {
                if (m_dictionaryBankChannelType_RightManningsN == null)
                {
                    m_dictionaryBankChannelType_RightManningsN = GetFieldValues("BankChannelType_RightManningsN");
                };
                return m_dictionaryBankChannelType_RightManningsN;
            }
        }

        /// <summary>
        /// Same lazy pattern; "CatalogPipeType_CatalogPipeID" also appears in the type 4 field
        /// list, so both strings must stay identical.
        /// </summary>
        private IDictionary CatalogPipeType_CatalogPipeIDDictionary
        {
            get
            {
                if (m_dictionaryCatalogPipeType_CatalogPipeID == null)
                {
                    m_dictionaryCatalogPipeType_CatalogPipeID = GetFieldValues("CatalogPipeType_CatalogPipeID");
                };
                return m_dictionaryCatalogPipeType_CatalogPipeID;
            }
        }

        private IDictionary CircularPipeType_CircularFillDepthDictionary
        {
            get
            {
                if (m_dictionaryCircularPipeType_CircularFillDepth == null)
                {
                    m_dictionaryCircularPipeType_CircularFillDepth = GetFieldValues("CircularPipeType_CircularFillDepth");
                };
                return m_dictionaryCircularPipeType_CircularFillDepth;
            }
        }

        /// <summary>
        /// Same lazy pattern; a unit registered for "ConduitDiameter" applies when this getter
        /// first fills the cache.
        /// </summary>
        private IDictionary ConduitDiameterDictionary
        {
            get
            {
                if (m_dictionaryConduitDiameter == null)
                {
                    m_dictionaryConduitDiameter = GetFieldValues("ConduitDiameter");
                };
                return m_dictionaryConduitDiameter;
            }
        }

        private IDictionary ConduitRiseDictionary
        {
            get
            {
                if (m_dictionaryConduitRise == null)
                {
                    m_dictionaryConduitRise = GetFieldValues("ConduitRise");
                };
                return m_dictionaryConduitRise;
            }
        }

        /// <summary>
        /// Same lazy pattern for shapes.
        /// </summary>
        private IDictionary ConduitShapeDictionary
        {
            get
            {
                if (m_dictionaryConduitShape == null)
                {
                    m_dictionaryConduitShape = GetFieldValues("ConduitShape");
                };
                return m_dictionaryConduitShape;
            }
        }

        private IDictionary ConduitSpanDictionary
        {
            get
            {
                if (m_dictionaryConduitSpan == null)
                {
                    m_dictionaryConduitSpan = GetFieldValues("ConduitSpan");
                };
                return m_dictionaryConduitSpan;
            }
        }

        private IDictionary ConduitTypeDictionary
        {
            get
            {
                if (m_dictionaryConduitType == null)
                {
                    m_dictionaryConduitType = GetFieldValues("ConduitType");
                };
                return m_dictionaryConduitType;
            }
        }

        private IDictionary CulvertCDictionary
        {
            get
            {
                if (m_dictionaryCulvertC == null)
                {
                    m_dictionaryCulvertC = GetFieldValues("CulvertC");
                };
                return m_dictionaryCulvertC;
            }
        }

        /// <summary>
        /// Same lazy pattern for the culvert equation form.
        /// </summary>
        private IDictionary CulvertEquationFormDictionary
        {
            get
            {
                if (m_dictionaryCulvertEquationForm == null)
                {
                    m_dictionaryCulvertEquationForm = GetFieldValues("CulvertEquationForm");
                };
                return m_dictionaryCulvertEquationForm;
            }
        }

        private IDictionary CulvertKDictionary
        {
            get
            {
                if (m_dictionaryCulvertK == null)
                {
                    m_dictionaryCulvertK = GetFieldValues("CulvertK");
                };
                return m_dictionaryCulvertK;
            }
        }

        private IDictionary CulvertKeDictionary
        {
            get
            {
                if (m_dictionaryCulvertKe == null)
                {
                    m_dictionaryCulvertKe = GetFieldValues("CulvertKe");
                };
                return m_dictionaryCulvertKe;
            }
        }

        private IDictionary CulvertKrDictionary
        {
            get
            {
                if (m_dictionaryCulvertKr == null)
                {
                    m_dictionaryCulvertKr = GetFieldValues("CulvertKr");
                };
                return m_dictionaryCulvertKr;
            }
        }

        private IDictionary CulvertMDictionary
        {
            get
            {
                if (m_dictionaryCulvertM == null)
                {
                    m_dictionaryCulvertM = GetFieldValues("CulvertM");
                };
                return m_dictionaryCulvertM;
            }
        }

        private IDictionary CulvertSlopeCorrectionDictionary
        {
            get
            {
                if (m_dictionaryCulvertSlopeCorrection == null)
                {
                    m_dictionaryCulvertSlopeCorrection = GetFieldValues("CulvertSlopeCorrection");
                };
                return m_dictionaryCulvertSlopeCorrection;
            }
        }

        private IDictionary CulvertYDictionary
        {
            get
            {
                if (m_dictionaryCulvertY == null)
                {
                    m_dictionaryCulvertY = GetFieldValues("CulvertY");
                };
                return m_dictionaryCulvertY;
            }
        }

        /// <summary>
        /// No lazy creation here: the map comes from the field initializer and is null only after
        /// Dispose.
        /// </summary>
        private IDictionary DataReaders
        {
            get
            {
                return m_dictionaryDataReaders;
            }
        }

        /// <summary>
        /// Same lazy pattern for the elevation-width curve count.
        /// </summary>
        private IDictionary ElevationWidthCurveCountDictionary
        {
            get
            {
                if (m_dictionaryElevationWidthCurveCount == null)
                {
                    m_dictionaryElevationWidthCurveCount = GetFieldValues("ElevationWidthCurveCount");
                };
                return m_dictionaryElevationWidthCurveCount;
            }
        }

        /// <summary>
        /// Filled by Initialize; null after Dispose.
        /// </summary>
        private IDictionary FieldToAlternativeType
        {
            get
            {
                return m_dictionaryAlternativeType;
            }
        }

        /// <summary>
        /// Created on demand, so GetFieldValues can test Contains even when AddUnit was never
        /// called or Dispose has cleared the table.
        /// </summary>
        private IDictionary FieldUnits
        {
            get
            {
                if (m_dictionaryUnits == null)
                {
                    m_dictionaryUnits = new Hashtable();
                };
                return m_dictionaryUnits;
            }
        }

        /// <summary>
        /// Follows the lazy pattern; Dispose clears its cache with the others.
        /// </summary>
        private IDictionary HMIGeometryDictionary
        {
            get
            {
                if (m_dictionaryHMIGeometry == null)
                {
                    m_dictionaryHMIGeometry = GetFieldValues("HMIGeometry");
                };
                return m_dictionaryHMIGeometry;
            }
        }

        private IDictionary HMIGeometryOpenNumberModifiedDictionary
        {
            get
            {
                if (m_dictionaryHMIGeometryOpenNumberModified == null)
                {
                    m_dictionaryHMIGeometryOpenNumberModified = GetFieldValues("HMIGeometryOpenNumberModified");
                };
                return m_dictionaryHMIGeometryOpenNumberModified;
            }
        }

        private IDictionary HMIGeometryScaledLengthDictionary
        {
            get
            {
                if (m_dictionaryHMIGeometryScaledLength == null)
                {
                    m_dictionaryHMIGeometryScaledLength = GetFieldValues("HMIGeometryScaledLength");
                };
                return m_dictionaryHMIGeometryScaledLength;
            }
        }

        private IDictionary HMITopologyStartNodeIDDictionary
        {
            get
            {
                if (m_dictionaryHMITopologyStartNodeID == null)
                {
                    m_dictionaryHMITopologyStartNodeID = GetFieldValues("HMITopologyStartNodeID");
                };
                return m_dictionaryHMITopologyStartNodeID;
            }
        }

        private IDictionary HMITopologyStopNodeIDDictionary
        {
            get
            {
                if (m_dictionaryHMITopologyStopNodeID == null)
                {
                    m_dictionaryHMITopologyStopNodeID = GetFieldValues("HMITopologyStopNodeID");
                };
                return m_dictionaryHMITopologyStopNodeID;
            }
        }

        private IDictionary InletDescriptionDictionary
        {
            get
            {
                if (m_dictionaryInletDescription == null)
                {
                    m_dictionaryInletDescription = GetFieldValues("InletDescription");
                };
                return m_dictionaryInletDescription;
            }
        }

        private IDictionary IrregularChannelCollectionCountDictionary
        {
            get
            {
                if (m_dictionaryIrregularChannelCollectionCount == null)
                {
                    m_dictionaryIrregularChannelCollectionCount = GetFieldValues("IrregularChannelCollectionCount");
                };
                return m_dictionaryIrregularChannelCollectionCount;
            }
        }

        private IDictionary IrregularChannelType_ElevationsModifierDictionary
        {
            get
            {
                if (m_dictionaryIrregularChannelType_ElevationsModifier == null)
                {
                    m_dictionaryIrregularChannelType_ElevationsModifier = GetFieldValues("IrregularChannelType_ElevationsModifier");
                };
                return m_dictionaryIrregularChannelType_ElevationsModifier;
            }
        }

        private IDictionary IrregularChannelType_LeftBankStationDictionary
        {
            get
            {
                if (m_dictionaryIrregularChannelType_LeftBankStation == null)
                {
                    m_dictionaryIrregularChannelType_LeftBankStation = GetFieldValues("IrregularChannelType_LeftBankStation");
                };
                return m_dictionaryIrregularChannelType_LeftBankStation;
            }
        }

        private IDictionary IrregularChannelType_RightBankStationDictionary
        {
            get
            {
                if (m_dictionaryIrregularChannelType_RightBankStation == null)
                {
                    m_dictionaryIrregularChannelType_RightBankStation = GetFieldValues("IrregularChannelType_RightBankStation");
                };
                return m_dictionaryIrregularChannelType_RightBankStation;
            }
        }

        private IDictionary IrregularChannelType_StationsModifierDictionary
        {
            get
            {
                if (m_dictionaryIrregularChannelType_StationsModifier == null)
                {
                    m_dictionaryIrregularChannelType_StationsModifier = GetFieldValues("IrregularChannelType_StationsModifier");
                };
                return m_dictionaryIrregularChannelType_StationsModifier;
            }
        }

        /// <summary>
        /// Same lazy pattern; "isCulvert" keeps its lower-case start, which must match the field
        /// type name.
        /// </summary>
        private IDictionary isCulvertDictionary
        {
            get
            {
                if (m_dictionaryisCulvert == null)
                {
                    m_dictionaryisCulvert = GetFieldValues("isCulvert");
                };
                return m_dictionaryisCulvert;
            }
        }

        private IDictionary OutputOptionsTypeDictionary
        {
            get
            {
                if (m_dictionaryOutputOptionsType == null)
                {
                    m_dictionaryOutputOptionsType = GetFieldValues("OutputOptionsType");
                };
                return m_dictionaryOutputOptionsType;
            }
        }

        private IDictionary Physical_ConduitShapeLabelDictionary
        {
            get
            {
                if (m_dictionaryPhysical_ConduitShapeLabel == null)
                {
                    m_dictionaryPhysical_ConduitShapeLabel = GetFieldValues("Physical_ConduitShapeLabel");
                };
                return m_dictionaryPhysical_ConduitShapeLabel;
            }
        }

        private IDictionary Headloss_ContractionLossCoefficientDictionary
        {
            get
            {
                if (m_dictionaryHeadloss_ContractionLossCoefficient == null)
                {
                    m_dictionaryHeadloss_ContractionLossCoefficient = GetFieldValues("Headloss_ContractionLossCoefficient");
                };
                return m_dictionaryHeadloss_ContractionLossCoefficient;
            }
        }

        private IDictionary Physical_CulvertDepthIncrementDictionary
        {
            get
            {
                if (m_dictionaryPhysical_CulvertDepthIncrement == null)
                {
                    m_dictionaryPhysical_CulvertDepthIncrement = GetFieldValues("Physical_CulvertDepthIncrement");
                };
                return m_dictionaryPhysical_CulvertDepthIncrement;
            }
        }

        private IDictionary Headloss_EntranceLossCoefficientDictionary
        {
            get
            {
                if (m_dictionaryHeadloss_EntranceLossCoefficient == null)
                {
                    m_dictionaryHeadloss_EntranceLossCoefficient = GetFieldValues("Headloss_EntranceLossCoefficient");
                };
                return m_dictionaryHeadloss_EntranceLossCoefficient;
            }
        }

        private IDictionary Headloss_ExitLossCoefficientDictionary
        {
            get
            {
                if (m_dictionaryHeadloss_ExitLossCoefficient == null)
                {
                    m_dictionaryHeadloss_ExitLossCoefficient = GetFieldValues("Headloss_ExitLossCoefficient");
                };
                return m_dictionaryHeadloss_ExitLossCoefficient;
            }
        }

        private IDictionary Headloss_ExpansionLossCoefficientDictionary
        {
            get
            {
                if (m_dictionaryHeadloss_ExpansionLossCoefficient == null)
                {
                    m_dictionaryHeadloss_ExpansionLossCoefficient = GetFieldValues("Headloss_ExpansionLossCoefficient");
                };
                return m_dictionaryHeadloss_ExpansionLossCoefficient;
            }
        }

        private IDictionary Physical_HasFlapGateDictionary
        {
            get
            {
                if (m_dictionaryPhysical_HasFlapGate == null)
                {
                    m_dictionaryPhysical_HasFlapGate = GetFieldValues("Physical_HasFlapGate");
                };
                return m_dictionaryPhysical_HasFlapGate;
            }
        }

        private IDictionary Physical_HasOvertoppingWeirDictionary
        {
            get
            {
                if (m_dictionaryPhysical_HasOvertoppingWeir == null)
                {
                    m_dictionaryPhysical_HasOvertoppingWeir = GetFieldValues("Physical_HasOvertoppingWeir");
                };
                return m_dictionaryPhysical_HasOvertoppingWeir;
            }
        }

        /// <summary>
        /// The table cached here may be the empty one GetFieldValues returns after a failed read.
        /// </summary>
        private IDictionary Physical_HasStartControlStructureDictionary
        {
            get
            {
                if (m_dictionaryPhysical_HasStartControlStructure == null)
                {
                    m_dictionaryPhysical_HasStartControlStructure = GetFieldValues("Physical_HasStartControlStructure");
                };
                return m_dictionaryPhysical_HasStartControlStructure;
            }
        }

        /// <summary>
        /// Same as the start flag: a failed read leaves an empty table here.
        /// </summary>
        private IDictionary Physical_HasStopControlStructureDictionary
        {
            get
            {
                if (m_dictionaryPhysical_HasStopControlStructure == null)
                {
                    m_dictionaryPhysical_HasStopControlStructure = GetFieldValues("Physical_HasStopControlStructure");
                };
                return m_dictionaryPhysical_HasStopControlStructure;
            }
        }

        private IDictionary Physical_MaximumOvertoppingDepthDictionary
        {
            get
            {
                if (m_dictionaryPhysical_MaximumOvertoppingDepth == null)
                {
                    m_dictionaryPhysical_MaximumOvertoppingDepth = GetFieldValues("Physical_MaximumOvertoppingDepth");
                };
                return m_dictionaryPhysical_MaximumOvertoppingDepth;
            }
        }

        private IDictionary Physical_MaximumTailwaterElevationDictionary
        {
            get
            {
                if (m_dictionaryPhysical_MaximumTailwaterElevation == null)
                {
                    m_dictionaryPhysical_MaximumTailwaterElevation = GetFieldValues("Physical_MaximumTailwaterElevation");
                };
                return m_dictionaryPhysical_MaximumTailwaterElevation;
            }
        }

        private IDictionary Physical_NumberOfBarrelsDictionary
        {
            get
            {
                if (m_dictionaryPhysical_NumberOfBarrels == null)
                {
                    m_dictionaryPhysical_NumberOfBarrels = GetFieldValues("Physical_NumberOfBarrels");
                };
                return m_dictionaryPhysical_NumberOfBarrels;
            }
        }

        private IDictionary Physical_RoadwayCrestElevationDictionary
        {
            get
            {
                if (m_dictionaryPhysical_RoadwayCrestElevation == null)
                {
                    m_dictionaryPhysical_RoadwayCrestElevation = GetFieldValues("Physical_RoadwayCrestElevation");
                };
                return m_dictionaryPhysical_RoadwayCrestElevation;
            }
        }

        private IDictionary Physical_RoadwayCrossSectionLengthDictionary
        {
            get
            {
                if (m_dictionaryPhysical_RoadwayCrossSectionLength == null)
                {
                    m_dictionaryPhysical_RoadwayCrossSectionLength = GetFieldValues("Physical_RoadwayCrossSectionLength");
                };
                return m_dictionaryPhysical_RoadwayCrossSectionLength;
            }
        }

        private IDictionary Physical_RoadwayWeirCoefficientDictionary
        {
            get
            {
                if (m_dictionaryPhysical_RoadwayWeirCoefficient == null)
                {
                    m_dictionaryPhysical_RoadwayWeirCoefficient = GetFieldValues("Physical_RoadwayWeirCoefficient");
                };
                return m_dictionaryPhysical_RoadwayWeirCoefficient;
            }
        }

        private IDictionary Physical_StartControlStructureIDDictionary
        {
            get
            {
                if (m_dictionaryPhysical_StartControlStructureID == null)
                {
                    m_dictionaryPhysical_StartControlStructureID = GetFieldValues("Physical_StartControlStructureID");
                };
                return m_dictionaryPhysical_StartControlStructureID;
            }
        }

        private IDictionary Physical_StopControlStructureDictionary
        {
            get
            {
                if (m_dictionaryPhysical_StopControlStructure == null)
                {
                    m_dictionaryPhysical_StopControlStructure = GetFieldValues("Physical_StopControlStructure");
                };
                return m_dictionaryPhysical_StopControlStructure;
            }
        }

        private IDictionary Physical_UseLocalConduitShapeLabelDictionary
        {
            get
            {
                if (m_dictionaryPhysical_UseLocalConduitShapeLabel == null)
                {
                    m_dictionaryPhysical_UseLocalConduitShapeLabel = GetFieldValues("Physical_UseLocalConduitShapeLabel");
                };
                return m_dictionaryPhysical_UseLocalConduitShapeLabel;
            }
        }

        private IDictionary Physical_UserDefinedTailwaterDictionary
        {
            get
            {
                if (m_dictionaryPhysical_UserDefinedTailwater == null)
                {
                    m_dictionaryPhysical_UserDefinedTailwater = GetFieldValues("Physical_UserDefinedTailwater");
                };
                return m_dictionaryPhysical_UserDefinedTailwater;
            }
        }

        private IDictionary Physical_UseWeirDepthTableDictionary
        {
            get
            {
                if (m_dictionaryPhysical_UseWeirDepthTable == null)
                {
                    m_dictionaryPhysical_UseWeirDepthTable = GetFieldValues("Physical_UseWeirDepthTable");
                };
                return m_dictionaryPhysical_UseWeirDepthTable;
            }
        }

        private IDictionary PowerChannelType_PowerExponenetDictionary
        {
            get
            {
                if (m_dictionaryPowerChannelType_PowerExponenet == null)
                {
                    m_dictionaryPowerChannelType_PowerExponenet = GetFieldValues("PowerChannelType_PowerExponenet");
                };
                return m_dictionaryPowerChannelType_PowerExponenet;
            }
        }

        private IDictionary RectRoundChannelType_RectBottomRadiusDictionary
        {
            get
            {
                if (m_dictionaryRectRoundChannelType_RectBottomRadius == null)
                {
                    m_dictionaryRectRoundChannelType_RectBottomRadius = GetFieldValues("RectRoundChannelType_RectBottomRadius");
                };
                return m_dictionaryRectRoundChannelType_RectBottomRadius;
            }
        }

        private IDictionary RectTriangleChannelType_RectTriangleTriangleHeightDictionary
        {
            get
            {
                if (m_dictionaryRectTriangleChannelType_RectTriangleTriangleHeight == null)
                {
                    m_dictionaryRectTriangleChannelType_RectTriangleTriangleHeight = GetFieldValues("RectTriangleChannelType_RectTriangleTriangleHeight");
                };
                return m_dictionaryRectTriangleChannelType_RectTriangleTriangleHeight;
            }
        }

        private IDictionary RoughnessDepthCurveCountDictionary
        {
            get
            {
                if (m_dictionaryRoughnessDepthCurveCount == null)
                {
                    m_dictionaryRoughnessDepthCurveCount = GetFieldValues("RoughnessDepthCurveCount");
                };
                return m_dictionaryRoughnessDepthCurveCount;
            }
        }

        private IDictionary RoughnessFlowCurveCountDictionary
        {
            get
            {
                if (m_dictionaryRoughnessFlowCurveCount == null)
                {
                    m_dictionaryRoughnessFlowCurveCount = GetFieldValues("RoughnessFlowCurveCount");
                };
                return m_dictionaryRoughnessFlowCurveCount;
            }
        }

        /// <summary>
        /// Same lazy pattern for the roughness type.
        /// </summary>
        private IDictionary RoughnessTypeDictionary
        {
            get
            {
                if (m_dictionaryRoughnessType == null)
                {
                    m_dictionaryRoughnessType = GetFieldValues("RoughnessType");
                };
                return m_dictionaryRoughnessType;
            }
        }

        private IDictionary StandardArchCodeType_ArchCodeDictionary
        {
            get
            {
                if (m_dictionaryStandardArchCodeType_ArchCode == null)
                {
                    m_dictionaryStandardArchCodeType_ArchCode = GetFieldValues("StandardArchCodeType_ArchCode");
                };
                return m_dictionaryStandardArchCodeType_ArchCode;
            }
        }

        private IDictionary TrapezoidalChannelType_BaseWidthDictionary
        {
            get
            {
                if (m_dictionaryTrapezoidalChannelType_BaseWidth == null)
                {
                    m_dictionaryTrapezoidalChannelType_BaseWidth = GetFieldValues("TrapezoidalChannelType_BaseWidth");
                };
                return m_dictionaryTrapezoidalChannelType_BaseWidth;
            }
        }

        private IDictionary TrapezoidalChannelType_LeftSideSlopeDictionary
        {
            get
            {
                if (m_dictionaryTrapezoidalChannelType_LeftSideSlope == null)
                {
                    m_dictionaryTrapezoidalChannelType_LeftSideSlope = GetFieldValues("TrapezoidalChannelType_LeftSideSlope");
                };
                return m_dictionaryTrapezoidalChannelType_LeftSideSlope;
            }
        }

        private IDictionary TrapezoidalChannelType_RightSideSlopeDictionary
        {
            get
            {
                if (m_dictionaryTrapezoidalChannelType_RightSideSlope == null)
                {
                    m_dictionaryTrapezoidalChannelType_RightSideSlope = GetFieldValues("TrapezoidalChannelType_RightSideSlope");
                };
                return m_dictionaryTrapezoidalChannelType_RightSideSlope;
            }
        }

        private IDictionary WeirCDepthTableCountDictionary
        {
            get
            {
                if (m_dictionaryWeirCDepthTableCount == null)
                {
                    m_dictionaryWeirCDepthTableCount = GetFieldValues("WeirCDepthTableCount");
                };
                return m_dictionaryWeirCDepthTableCount;
            }
        }

        /// <summary>
        /// True only after Dispose has run; the accessors do not consult it.
        /// </summary>
        public bool IsDisposed
        {
            get { return m_isDisposed; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Each m_dictionary cache field below holds one field's ID-to-value table; null means not
        /// yet read or cleared, and the matching property refills it on next access.
        /// </summary>
        private IDictionary m_dictionaryArchDataType;
        private IDictionary m_dictionaryBankChannelType_ChannelDarcyWeisbachE;
        private IDictionary m_dictionaryBankChannelType_ChannelHazenWilliamsC;
        private IDictionary m_dictionaryBankChannelType_ChannelKuttersN;
        private IDictionary m_dictionaryBankChannelType_ChannelManningsN;
        private IDictionary m_dictionaryBankChannelType_LeftDarcyWeisbachE;
        private IDictionary m_dictionaryBankChannelType_LeftHazenWilliamsC;
        private IDictionary m_dictionaryBankChannelType_LeftKuttersN;
        private IDictionary m_dictionaryBankChannelType_LeftManningsN;
        private IDictionary m_dictionaryBankChannelType_RightDarcyWeisbachE;
        private IDictionary m_dictionaryBankChannelType_RightHazenWilliamsC;
        private IDictionary m_dictionaryBankChannelType_RightKuttersN;
        private IDictionary m_dictionaryBankChannelType_RightManningsN;
        private IDictionary m_dictionaryCatalogPipeType_CatalogPipeID;
        private IDictionary m_dictionaryCircularPipeType_CircularFillDepth;
        private IDictionary m_dictionaryConduitDiameter;
        private IDictionary m_dictionaryConduitRise;
        private IDictionary m_dictionaryConduitShape;
        private IDictionary m_dictionaryConduitSpan;
        private IDictionary m_dictionaryConduitType;
        private IDictionary m_dictionaryCulvertC;
        private IDictionary m_dictionaryCulvertEquationForm;
        private IDictionary m_dictionaryCulvertK;
        private IDictionary m_dictionaryCulvertKe;
        private IDictionary m_dictionaryCulvertKr;
        private IDictionary m_dictionaryCulvertM;
        private IDictionary m_dictionaryCulvertSlopeCorrection;
        private IDictionary m_dictionaryCulvertY;
        /// <summary>
        /// Created with the instance so Initialize can store readers at once; keys are alternative
        /// type names and values are IAlternativeRecordDataReader instances that Dispose disposes.
        /// </summary>
        private IDictionary m_dictionaryDataReaders = new Hashtable();
        private IDictionary m_dictionaryElevationWidthCurveCount;
        private IDictionary m_dictionaryHMIGeometry;
        private IDictionary m_dictionaryHMIGeometryOpenNumberModified;
        private IDictionary m_dictionaryHMIGeometryScaledLength;
        private IDictionary m_dictionaryHMITopologyStartNodeID;
        private IDictionary m_dictionaryHMITopologyStopNodeID;
        private IDictionary m_dictionaryInletDescription;
        private IDictionary m_dictionaryIrregularChannelCollectionCount;
        private IDictionary m_dictionaryIrregularChannelType_ElevationsModifier;
        private IDictionary m_dictionaryIrregularChannelType_LeftBankStation;
        private IDictionary m_dictionaryIrregularChannelType_RightBankStation;
        private IDictionary m_dictionaryIrregularChannelType_StationsModifier;
        private IDictionary m_dictionaryisCulvert;
        private IDictionary m_dictionaryOutputOptionsType;
        private IDictionary m_dictionaryPhysical_ConduitShapeLabel;
        private IDictionary m_dictionaryHeadloss_ContractionLossCoefficient;
        private IDictionary m_dictionaryPhysical_CulvertDepthIncrement;
        private IDictionary m_dictionaryHeadloss_EntranceLossCoefficient;
        private IDictionary m_dictionaryHeadloss_ExitLossCoefficient;
        private IDictionary m_dictionaryHeadloss_ExpansionLossCoefficient;
        private IDictionary m_dictionaryPhysical_HasFlapGate;
        private IDictionary m_dictionaryPhysical_HasOvertoppingWeir;
        private IDictionary m_dictionaryPhysical_HasStartControlStructure;
        private IDictionary m_dictionaryPhysical_HasStopControlStructure;
        private IDictionary m_dictionaryPhysical_MaximumOvertoppingDepth;
        private IDictionary m_dictionaryPhysical_MaximumTailwaterElevation;
        private IDictionary m_dictionaryPhysical_NumberOfBarrels;
        private IDictionary m_dictionaryPhysical_RoadwayCrestElevation;
        private IDictionary m_dictionaryPhysical_RoadwayCrossSectionLength;
        private IDictionary m_dictionaryPhysical_RoadwayWeirCoefficient;
        private IDictionary m_dictionaryPhysical_StartControlStructureID;
        private IDictionary m_dictionaryPhysical_StopControlStructure;
        private IDictionary m_dictionaryPhysical_UseLocalConduitShapeLabel;
        private IDictionary m_dictionaryPhysical_UserDefinedTailwater;
        private IDictionary m_dictionaryPhysical_UseWeirDepthTable;
        private IDictionary m_dictionaryPowerChannelType_PowerExponenet;
        private IDictionary m_dictionaryRectRoundChannelType_RectBottomRadius;
        private IDictionary m_dictionaryRectTriangleChannelType_RectTriangleTriangleHeight;
        private IDictionary m_dictionaryRoughnessDepthCurveCount;
        private IDictionary m_dictionaryRoughnessFlowCurveCount;
        private IDictionary m_dictionaryRoughnessType;
        private IDictionary m_dictionaryStandardArchCodeType_ArchCode;
        private IDictionary m_dictionaryTrapezoidalChannelType_BaseWidth;
        private IDictionary m_dictionaryTrapezoidalChannelType_LeftSideSlope;
        private IDictionary m_dictionaryTrapezoidalChannelType_RightSideSlope;
        /// <summary>
        /// Maps field name to alternative type name; filled by Initialize, where the last type
        /// declaring a name wins, and set to null by Dispose.
        /// </summary>
        private IDictionary m_dictionaryAlternativeType = new Hashtable();
        /// <summary>
        /// Field name to Unit, filled by AddUnit and consulted by GetFieldValues; null until first
        /// needed and again after Dispose.
        /// </summary>
        private IDictionary m_dictionaryUnits;
        private IDictionary m_dictionaryWeirCDepthTableCount;
        /// <summary>
        /// Backs IsDisposed; set only in Dispose.
        /// </summary>
        private bool m_isDisposed;
        #endregion
    }
}
