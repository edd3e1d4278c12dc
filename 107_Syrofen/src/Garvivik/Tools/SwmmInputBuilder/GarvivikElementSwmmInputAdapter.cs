/*
 * Turns one domain element into SWMM input sections by extending the shared base adapter with that
 * element and a hydrology/hydraulics runner. The element's Id and Label become the base adapter's
 * CurrentID and CurrentLabel. The element can be fixed in the constructor or swapped on each call
 * to BuildSwmmInputSection, so one adapter can serve many elements one after another. The second
 * constructor leaves the element unset, so one must be assigned before CurrentID or CurrentLabel
 * is read.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.StormSewer;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public abstract class GarvivikElementSwmmInputAdapter : GarvivikSwmmInputAdapter
    {
        private IDomainElement m_DomainElement;
        private IHydrologyHydraulicsRunner m_calculatorDrainageMaster;

        public GarvivikElementSwmmInputAdapter(IDomainElement el, DynamicDomainDataSet domainDataSet, Syrofen.SwmmInputBuilder.SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, builder)
        {
            m_DomainElement = el;
            m_calculatorDrainageMaster = hhRunner;
        }

        public GarvivikElementSwmmInputAdapter(DynamicDomainDataSet proj, Syrofen.SwmmInputBuilder.SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
            : base(proj, file, builder)
        {
            m_calculatorDrainageMaster = hhRunner;
        }

        /// <summary>
        /// The element is stored before validation so that IsValidElement overrides can inspect it;
        /// when validation fails the element stays assigned but no sections are written.
        /// </summary>
        public virtual void BuildSwmmInputSection(IDomainElement el)
        {
            m_DomainElement = el;
            if (IsValidElement())
                BuildSwmmInputSections();
        }

        /// <summary>
        /// The default accepts every element; subclasses override this to skip elements that should
        /// not produce SWMM rows.
        /// </summary>
        public virtual bool IsValidElement()
        {
            return true;
        }

        public IDomainElement IDomainElement
        {
            get { return m_DomainElement; }
            set { m_DomainElement = value; }
        }

        public override int CurrentID
        {
            get { return IDomainElement.Id; }
        }
        protected override string CurrentLabel
        {
            get { return IDomainElement.Label; }
        }

        protected IHydrologyHydraulicsRunner Calculator
        {
            get { return m_calculatorDrainageMaster; }
        }
        /// <summary>
        /// Forwards to the runner's catchment calculator, so this needs a runner to have been
        /// supplied at construction.
        /// </summary>
        protected ICatchmentCalculator CatchmentCalculator
        {
            get { return Calculator.CatchmentCalculator; }
        }
    }
}
