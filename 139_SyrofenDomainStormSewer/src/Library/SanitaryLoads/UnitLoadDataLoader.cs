/*
 * Loads unit sanitary load elements: each element reads UnitSanitaryLoad_UnitLoad as its load per
 * count, then gets a pattern ID from the active pattern load setup. That setup is resolved once,
 * on first use, from the CivilStormDynamicEngine_PatternSetupID calc option through the factory's
 * PatternSetupDataLoader; when the option holds no value a PatternLoadSetup(-1, 0) is built
 * instead.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Domain.StormSewer.Library.SanitaryLoads
{
    public class UnitLoadDataLoader : SupportElementDataLoaderBase<UnitLoadElement>
    {
        public UnitLoadDataLoader(LoaderReadMethod readMethod, SanitaryLoadsNodeDataFactory dataFactory) : base(readMethod, dataFactory)
        {
        }

        protected override SupportElementType SupportType
        {
            get { return SupportElementType.UnitSanitaryLoadElementManager; }
        }

        protected override string[] FieldsToInitialize
        {
            get
            {
                return new[]
                    {
                        "UnitSanitaryLoad_UnitLoad"
                    };
            }
        }

        protected override UnitLoadElement GetNewElementImpl()
        {
            // The cast unboxes, so the stored value must be a boxed double.
            double factor =  (double) GetFieldValue("UnitSanitaryLoad_UnitLoad", CurrentID);

            var element = new UnitLoadElement(CurrentID, factor);

            ApplyPattern(element);


            return element;
        }

        private void ApplyPattern(UnitLoadElement unitLoad)
        {
            unitLoad.PatternID = PatternSetup.GetPatternForUnitLoad(unitLoad.ElementID);
        }

        private PatternLoadSetup _PatternSetUp;
        private PatternLoadSetup PatternSetup
        {
            get
            {
                if(_PatternSetUp == null)
                {
                    InitializePatternSetup();
                }
                return _PatternSetUp;
            }
        }

        private void InitializePatternSetup()
        {
            // A null option value becomes a null int?, which selects the else branch below.
            int? patternSetupID = (int?) Factory.DataManager.GetCalcOptionsValue("CivilStormDynamicEngine_PatternSetupID");

            if (patternSetupID.HasValue)
            {
                // The constructor accepts only a SanitaryLoadsNodeDataFactory, so this cast
                // matches the factory it was given.
                _PatternSetUp = ((SanitaryLoadsNodeDataFactory) Factory).PatternSetupDataLoader.GetElement(patternSetupID.Value);
            }
            else
            {
                _PatternSetUp = new PatternLoadSetup(-1, 0);
            }
        }
    }

    /// <summary>
    /// PatternID is left unset by the constructor and filled in afterwards by ApplyPattern.
    /// </summary>
    public class UnitLoadElement
    {
        public UnitLoadElement(int elementID, double loadPerCount)
        {
            ElementID = elementID;
            LoadPerCount = loadPerCount;
        }

        public int? PatternID { get; set; }
        public double LoadPerCount { get; private set; }

        public int ElementID { get; private set; }
    }
}
