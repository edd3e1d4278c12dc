/*
 * Base for adapters that write SWMM rows for a support element rather than a domain element. Id
 * and label come from SupportElement, which must be set before CurrentID or CurrentLabel is read.
 * The constructor calls InitalizeMapsAndFields, which runs before any derived constructor body, so
 * overrides cannot rely on fields assigned there.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public abstract class GarvivikSupportElementInputAdapter : GarvivikSwmmInputAdapter
    {
        private ISupportElement m_SupportElement;
        protected abstract void InitalizeMapsAndFields();

        public GarvivikSupportElementInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, builder)
        {
            InitalizeMapsAndFields();
        }

        protected override string CurrentLabel
        {
            get { return SupportElement.Label; }
        }
        public override int CurrentID
        {
            get { return SupportElement.Id; }
        }
        /// <summary>
        /// Taken from the input file on each read, so it follows any later change to InputFile.
        /// </summary>
        protected UnitConversionManager.UnitSystemIndex UnitSystemIndex
        {
            get { return InputFile.UnitSystem; }
        }

        public ISupportElement SupportElement
        {
            get { return m_SupportElement; }
            set { m_SupportElement = value; }
        }
    }
}
