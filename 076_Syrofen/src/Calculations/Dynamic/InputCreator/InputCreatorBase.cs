/*
 * Shared base for the input creators. It keeps the file creator, input data, network and support
 * input, scenario ID, output writer, network parser and license given at construction, and exposes
 * them through protected properties. Subclasses implement CreateInput to write their section
 * through SW. They use WriteDouble and WriteDoubleLine for culture-independent numbers and the
 * GetAlternativeField overloads to resolve fields for the current scenario. Dispose drops the
 * references without closing the writer.
 */
using System;
using System.Globalization;
using System.IO;
using Syrofen.Support.Support;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Units;
using Syrofen.Garvivik.Validation;
using Syrofen.Calculations.Dynamic;
using Syrofen.LicensingFacade;
using Syrofen.Calculations.HHSolver.Domain;
using System.Diagnostics.CodeAnalysis;




namespace Syrofen.Calculations.Dynamic.InputCreator
{
    public abstract class InputCreatorBase : IDisposable
    {
        private License m_license=null;
        private FileCreatorBase fileCreator;
        private InputData inputData;
        private DomainNetworkElementInput networkInput;
        private SupportElementElementInput supportInput;
        private int scenarioId;
        private StreamWriter sw;
        private IHFLDNetworkParser networkParser;

        /// <summary>
        /// Entry point each subclass implements to write its part of the input file.
        /// </summary>
        public abstract void CreateInput();

        public InputCreatorBase(FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId, StreamWriter sw, IHFLDNetworkParser networkParser, License license)
        {
            m_license = license;
            this.fileCreator = fileCreator;
            this.inputData = inputData;
            this.networkInput = networkInput;
            this.supportInput = supportInput;
            this.scenarioId = scenarioId;
            this.sw = sw;
            this.networkParser = networkParser;
        }

        /// <summary>
        /// Both overloads ask the current Scenario for the ID of the alternative it uses for the
        /// given type.
        /// </summary>
        protected int GetAlternativeId(string alternativeTypeName)
        {
            return Scenario.AlternativeID(alternativeTypeName);
        }

        protected int GetAlternativeId(int alternativeTypeId)
        {
            return Scenario.AlternativeID(alternativeTypeId);
        }

        /// <summary>
        /// Resolves a field in the alternative that the current scenario uses for that alternative
        /// type.
        /// </summary>
        protected IField GetAlternativeField(string fieldName, string alternativeTypeName, string domainElementTypeName)
        {

            return NetworkInput.DomainDataSet.FieldManager.AlternativeField(fieldName, alternativeTypeName, domainElementTypeName, GetAlternativeId(alternativeTypeName));
        }

        protected IField GetAlternativeField(string fieldName, int alternativeTypeId, int domainElementTypeId)
        {

            return NetworkInput.DomainDataSet.FieldManager.AlternativeField(fieldName, alternativeTypeId, domainElementTypeId, GetAlternativeId(alternativeTypeId));
        }

        /// <summary>
        /// The enum overloads cast to integer IDs and forward to the integer version.
        /// </summary>
        protected IField GetAlternativeField(string fieldName, AlternativeType alternativeType, DomainElementType domainElementType)
        {

            return GetAlternativeField(fieldName, (int)alternativeType, (int)domainElementType);
        }

        protected IField GetAlternativeField(string fieldName, AlternativeType alternativeType, int elementTypeId)
        {

            return GetAlternativeField(fieldName, alternativeType, (DomainElementType)elementTypeId);

        }

        protected IScenario Scenario
        {
            get
            {
                // Looked up through the ScenarioManager on every access rather than cached.
                return (IScenario)NetworkInput.DomainDataSet.ScenarioManager.Element(ScenarioId);
            }
        }

        protected FileCreatorBase FileCreator
        {
            get
            {
                return fileCreator;
            }
        }

        protected License License
        {
           get
            {
               return m_license;
            }

         
        }

        protected InputData InputData
        {
            get
            {
                return inputData;
            }
        }

        protected DomainNetworkElementInput NetworkInput
        {
            get
            {
                return networkInput;
            }
        }

        protected SupportElementElementInput SupportInput
        {
            get
            {
                return supportInput;
            }
        }

        protected int ScenarioId
        {
            get
            {
                return scenarioId;
            }
        }

        protected StreamWriter SW
        {
            get
            {
                return sw;
            }
        }

        protected IHFLDNetworkParser NetworkParser
        {
            get
            {
                return networkParser;
            }
        }

        /// <summary>
        /// Formats with the invariant culture, so the decimal separator is always '.' whatever the
        /// machine's culture. For example, " {0, 7:g}" with 1.5 writes a space followed by 1.5
        /// right-aligned in 7 characters.
        /// </summary>
        protected void WriteDouble(string formatter, double val)
        {
            string newFormatter = string.Format(CultureInfo.InvariantCulture, formatter, val);
            SW.Write(newFormatter);
        }

        protected void WriteDoubleLine(string formatter, double val)
        {
            string newFormatter = string.Format(CultureInfo.InvariantCulture, formatter, val);
            SW.WriteLine(newFormatter);
        }

        /// <summary>
        /// Nulls the held references, so the protected properties return null afterwards. The
        /// StreamWriter is not closed here.
        /// </summary>
        public virtual void Dispose()
        {

            fileCreator = null;
            inputData = null;
            networkInput = null;
            supportInput = null;
            sw = null;
            networkParser = null;
        }

    }
}
