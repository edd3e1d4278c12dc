/*
 * Holds one domain data set, owner window and license, and builds five calculators from them on
 * demand: composite outlet structure, culvert, pipe volume, storage chamber and catchment. Each
 * calculator property creates its instance on first read and then returns that same instance, so
 * every caller shares one calculator of each kind. Close forwards one element id to every
 * calculator's output reader. Dispose disposes whichever calculators exist and clears their
 * fields. Subclasses pick the culvert calculator by overriding NewCulvertCalculator.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.HandH.Calculations.Hydraulics.Volumes;
using Syrofen.Calculations.HandH.Calculations.Hydraulics.OutletStructures;
using Syrofen.LicensingFacade;
using Syrofen.Calculations.HandH.Calculations.Hydrology;

namespace Syrofen.Calculations.HydrologyHydraulics.Calculations
{
    public class HydrologyHydraulicsRunner : IHydrologyHydraulicsRunner, IDisposable
    {
        IDomainDataSet m_domainDataSet;

        #region Calculators

        /// <summary>
        /// Backing fields for the lazily built calculators; null means not yet built, or cleared by
        /// Dispose.
        /// </summary>
        ICompositeStructureCalculator m_outletStructureCalculator;
        ICulvertCalculator m_culvertCalculator;
        IPipeVolumeCalculator m_pipeVolumeCalculator;
        IStorageChamberVolumeCalculator m_storageChamberCalculator;
        ICatchmentCalculator m_catchmentCalculator;

        #endregion

        /// <summary>
        /// Kept only to be handed to calculator constructors and exposed to subclasses through the
        /// protected properties below.
        /// </summary>
        object m_ownerWindow;
        License m_license;

        #region Constructors

        /// <summary>
        /// Stores the three inputs as given; no calculator is built until its property is first
        /// read.
        /// </summary>
        public HydrologyHydraulicsRunner(IDomainDataSet domainDataSet, object ownerWindow, License license)
        {
            m_domainDataSet = domainDataSet;
            m_ownerWindow = ownerWindow;
            m_license = license;
        }

        #endregion

        #region IHydrologyHydraulicsRunner Members

        /// <summary>
        /// Reads each calculator through its property, so a calculator that was never built is
        /// created here just so its output reader can close the id.
        /// </summary>
        public void Close(int id)
        {
			CompositeStructureCalculator.OutputReader.Close(id);
			CulvertCalculator.OutputReader.Close(id);
			PipeVolumeCalculator.OutputReader.Close(id);
			CatchmentCalculator.OutputReader.Close(id);
			StorageChamberVolumeCalculator.OutputReader.Close(id);
        }

        #region IDisposable Members

        /// <summary>
        /// Tests the backing field rather than the property so disposal never builds an unused
        /// calculator; the property is read only to reach an instance that already exists.
        /// </summary>
        public void Dispose()
        {
            if (m_outletStructureCalculator != null)
            {
				CompositeStructureCalculator.Dispose();
            }

            // Clearing the field makes a repeated Dispose do nothing for this calculator, and a
            // later property read builds a fresh one.
            m_outletStructureCalculator = null;

            if (m_culvertCalculator != null)
            {
				CulvertCalculator.Dispose();
            }

            m_culvertCalculator = null;

            if (m_pipeVolumeCalculator != null)
            {
				PipeVolumeCalculator.Dispose();
            }

            m_pipeVolumeCalculator = null;

            if (m_catchmentCalculator != null)
            {
				CatchmentCalculator.Dispose();
            }

            m_catchmentCalculator = null;

            if (m_storageChamberCalculator != null)
            {
				StorageChamberVolumeCalculator.Dispose();
            }

            m_storageChamberCalculator = null;
        }

        #endregion

		#endregion

        #region Properties

        /// <summary>
        /// Unlike the other calculators, this one takes the owner window before the data set in its
        /// constructor.
        /// </summary>
        public ICompositeStructureCalculator CompositeStructureCalculator
        {
            get
            {
                if (m_outletStructureCalculator == null)
                {
                    m_outletStructureCalculator = new CompositeStructureCalculator(OwnerWindow, DomainDataSet, License);
                }

                return m_outletStructureCalculator;
            }
        }

        /// <summary>
        /// Built through the virtual NewCulvertCalculator, so a subclass decides which culvert
        /// variant is created; the instance is then cached like the others.
        /// </summary>
        public ICulvertCalculator CulvertCalculator
        {
            get
            {
                if (m_culvertCalculator == null)
                {
                    m_culvertCalculator = NewCulvertCalculator();
                }

                return m_culvertCalculator;
            }
        }

        public IPipeVolumeCalculator PipeVolumeCalculator
        {
            get
            {
                if (m_pipeVolumeCalculator == null)
                {
                    // The fully qualified name refers to the calculator type, which shares its
                    // simple name with this property.
                    m_pipeVolumeCalculator = new Syrofen.Calculations.HandH.Calculations.Hydraulics.Volumes.PipeVolumeCalculator(DomainDataSet, OwnerWindow, License);
                }

                return m_pipeVolumeCalculator;
            }
        }

        public IStorageChamberVolumeCalculator StorageChamberVolumeCalculator
        {
            get
            {
                if (m_storageChamberCalculator == null)
                {
                    m_storageChamberCalculator = new Syrofen.Calculations.HandH.Calculations.Hydraulics.Volumes.StorageChamberVolumeCalculator(DomainDataSet, OwnerWindow, License);
                }

                return m_storageChamberCalculator;
            }
        }

        public ICatchmentCalculator CatchmentCalculator
        {
            get
            {
                if (m_catchmentCalculator == null)
                {
                    // Exposed only as ICatchmentCalculator; the concrete storm-sewer catchment
                    // calculator type stays hidden from callers.
                    m_catchmentCalculator = new PpkStormSewerCatchmentCalculator(DomainDataSet, OwnerWindow, License);
                }

                return m_catchmentCalculator;
            }
        }

        #endregion

        /// <summary>
        /// Override point for the culvert variant; the base passes true, and GVFHydraulicsRunner
        /// passes false.
        /// </summary>
        protected virtual CulvertCalculator NewCulvertCalculator()
        {
            return new CulvertCalculator(DomainDataSet, OwnerWindow, true, License);
        }

        /// <summary>
        /// Protected accessors give subclasses the same inputs that the runner passes to every
        /// calculator it builds.
        /// </summary>
        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        protected object OwnerWindow
        {
            get
            {
                return m_ownerWindow;
            }
        }

        protected License License
        {
            get
            {
                return m_license;
            }
        }
    }
}
