/*
 * Provides the FlowMaster data set: a single object through which callers reach one manager per
 * FlowMaster support element type, covering channel sections, pressure pipes, orifices, weirs,
 * inlets, box and ellipse sections, and folders. Each typed property builds its manager on first
 * read by passing its enum value, as an int, to NewSupportElementManager, then caches the result
 * in a private field. That override maps the ID back to the enum and constructs the matching
 * manager class, giving it this data set and a data broker from DataConnection for the same ID.
 * IDs it does not recognize go to the base class.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
{
    /// <summary>
    /// One data set's view of FlowMaster data; besides the ID, broker and data set manager passed
    /// to the base class, its only state is the lazily filled manager cache below.
    /// </summary>
    public class FlowMasterDomainDataSet : DomainDataSetBase
    {
        #region Fields

        /// <summary>
        /// Each m_ field stays null until its property is first read, and then holds that manager
        /// for the rest of this data set's life; null means "not requested yet", not a failed load.
        /// </summary>
        private RectangularWorksheetElementManager m_RectangularWorksheetElementManager = null;
        private TrapezoidalWorksheetElementManager m_TrapezoidalWorksheetElementManager = null;
        private ParabolicWorksheetElementManager m_ParabolicWorksheetElementManager = null;
        private TriangularWorksheetElementManager m_TriangularWorksheetElementManager = null;
        private CircularWorksheetElementManager m_CircularWorksheetElementManager = null;
        private GutterWorksheetElementManager m_GutterWorksheetElementManager = null;
        private PressurePipeWorksheetElementManager m_PressurePipeWorksheetElementManager = null;
        private IrregularWorksheetElementManager m_IrregularWorksheetElementManager = null;
        private CircularOrificeWorksheetElementManager m_CircularOrificeWorksheetElementManager = null;
        private GenericOrificeWorksheetElementManager m_GenericOrificeWorksheetElementManager = null;
        private RectangularOrificeWorksheetElementManager m_RectangularOrificeWorksheetElementManager = null;
        private RectangularWeirWorksheetElementManager m_RectangularWeirWorksheetElementManager = null;
        private VNotchWeirWorksheetElementManager m_VNotchWeirWorksheetElementManager = null;
        private CipollettiWeirWorksheetElementManager m_CipollettiWeirWorksheetElementManager = null;
        private GenericWeirWorksheetElementManager m_GenericWeirWorksheetElementManager = null;
        private BroadCrestedWeirWorksheetElementManager m_BroadCrestedWeirWorksheetElementManager = null;
        private CombinationInletInSagWorksheetElementManager m_CombinationInletInSagWorksheetElementManager = null;
        private CombinationInletOnGradeWorksheetElementManager m_CombinationInletOnGradeWorksheetElementManager = null;
        private CurbInletInSagWorksheetElementManager m_CurbInletInSagWorksheetElementManager = null;
        private CurbInletOnGradeWorksheetElementManager m_CurbInletOnGradeWorksheetElementManager = null;
        private DitchInletInSagWorksheetElementManager m_DitchInletInSagWorksheetElementManager = null;
        private DitchInletOnGradeWorksheetElementManager m_DitchInletOnGradeWorksheetElementManager = null;
        private GrateInletInSagWorksheetElementManager m_GrateInletInSagWorksheetElementManager = null;
        private GrateInletOnGradeWorksheetElementManager m_GrateInletOnGradeWorksheetElementManager = null;
        private SlotInletInSagWorksheetElementManager m_SlotInletInSagWorksheetElementManager = null;
        private SlotInletOnGradeWorksheetElementManager m_SlotInletOnGradeWorksheetElementManager = null;
        /// <summary>
        /// These three have no initializer, but reference-type fields still start as null, so their
        /// lazy checks work just like the fields above.
        /// </summary>
        private BoxWorksheetElementManager m_BoxWorksheetElementManager;
        private EllipseWorksheetElementManager m_EllipseWorksheetElementManager;
        private FolderElementManager m_FolderElementManager;

        #endregion

		#region Constructor

		/// <summary>
		/// Passes its arguments to the base class and creates no managers; every manager is built
		/// later, on first access to its property.
		/// </summary>
		public FlowMasterDomainDataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager)
            : base(id, dataBroker, domainDataSetManager)
		{
		}

		#endregion

        #region Public Properties

        /// <summary>
        /// Every read after the first returns the same instance, so state held by the manager is
        /// shared by all callers of this data set.
        /// </summary>
        public RectangularWorksheetElementManager RectangularWorksheetElementManager
        {
            get
            {
                // The null test ensures that only the first read calls NewSupportElementManager;
                // later reads skip the switch and the DataConnection broker lookup.
                if (m_RectangularWorksheetElementManager == null)
                {
                    // The cast relies on the switch in NewSupportElementManager mapping
                    // RectangularChannel to this exact class.
                    m_RectangularWorksheetElementManager = (RectangularWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.RectangularChannel);
                }
                return m_RectangularWorksheetElementManager;
            }
        }

        /// <summary>
        /// Lazily built from the TrapezoidalChannel ID; if the switch below returned another class
        /// for that ID, this cast would throw InvalidCastException on first read.
        /// </summary>
        public TrapezoidalWorksheetElementManager TrapezoidalWorksheetElementManager
        {
            get
            {
                if (m_TrapezoidalWorksheetElementManager == null)
                {
                    m_TrapezoidalWorksheetElementManager = (TrapezoidalWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.TrapezoidalChannel);
                }
                return m_TrapezoidalWorksheetElementManager;
            }
        }

        /// <summary>
        /// Uses the enum member Parabolic, which has no "Channel" suffix unlike its neighbours; a
        /// change to that member's name must be matched here and in the switch.
        /// </summary>
        public ParabolicWorksheetElementManager ParabolicWorksheetElementManager
        {
            get
            {
                if (m_ParabolicWorksheetElementManager == null)
                {
                    m_ParabolicWorksheetElementManager = (ParabolicWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.Parabolic);
                }
                return m_ParabolicWorksheetElementManager;
            }
        }

        /// <summary>
        /// Cached after the first read; the enum value TriangularChannel, cast to int, is the key
        /// both here and in the switch case that builds it.
        /// </summary>
        public TriangularWorksheetElementManager TriangularWorksheetElementManager
        {
            get
            {
                if (m_TriangularWorksheetElementManager == null)
                {
                    m_TriangularWorksheetElementManager = (TriangularWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.TriangularChannel);
                }
                return m_TriangularWorksheetElementManager;
            }
        }

        /// <summary>
        /// Built from CircularChannel on first read; this is the open-channel circular section and
        /// is separate from CircularOrificeWorksheetElementManager, which uses its own enum member.
        /// </summary>
        public CircularWorksheetElementManager CircularWorksheetElementManager
        {
            get
            {
                if (m_CircularWorksheetElementManager == null)
                {
                    m_CircularWorksheetElementManager = (CircularWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.CircularChannel);
                }
                return m_CircularWorksheetElementManager;
            }
        }

        /// <summary>
        /// GutterChannel selects this manager; the field is set only here, so no other member of
        /// this class can replace the cached instance.
        /// </summary>
        public GutterWorksheetElementManager GutterWorksheetElementManager
        {
            get
            {
                if (m_GutterWorksheetElementManager == null)
                {
                    m_GutterWorksheetElementManager = (GutterWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.GutterChannel);
                }
                return m_GutterWorksheetElementManager;
            }
        }

        /// <summary>
        /// On first read the PressurePipe ID passes through the switch; every later read returns
        /// the stored field without calling DataConnection again.
        /// </summary>
        public PressurePipeWorksheetElementManager PressurePipeWorksheetElementManager
		{
            get
            {
                if (m_PressurePipeWorksheetElementManager == null)
                {
                    m_PressurePipeWorksheetElementManager = (PressurePipeWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.PressurePipe);
                }
                return m_PressurePipeWorksheetElementManager;
            }
		}     

		/// <summary>
		/// IrregularChannel maps to this manager in the switch; the section points themselves are
		/// held elsewhere, and this property only supplies the manager.
		/// </summary>
		public IrregularWorksheetElementManager IrregularWorksheetElementManager
        {
            get
            {
                if (m_IrregularWorksheetElementManager == null)
                {
                    m_IrregularWorksheetElementManager = (IrregularWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.IrregularChannel);
                }
                return m_IrregularWorksheetElementManager;
            }
        }

        /// <summary>
        /// Lazily built from CircularOrifice; the cast holds because that switch case constructs
        /// exactly CircularOrificeWorksheetElementManager.
        /// </summary>
        public CircularOrificeWorksheetElementManager CircularOrificeWorksheetElementManager
		{
            get
            {
                if (m_CircularOrificeWorksheetElementManager == null)
                {
                    m_CircularOrificeWorksheetElementManager = (CircularOrificeWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.CircularOrifice);
                }
                return m_CircularOrificeWorksheetElementManager;
            }
		}

        /// <summary>
        /// The GenericOrifice ID is routed through the same factory method as the other types, so
        /// this manager also receives this data set and an ID-specific broker.
        /// </summary>
        public GenericOrificeWorksheetElementManager GenericOrificeWorksheetElementManager
        {
            get
            {
                if (m_GenericOrificeWorksheetElementManager == null)
                {
                    m_GenericOrificeWorksheetElementManager = (GenericOrificeWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.GenericOrifice);
                }
                return m_GenericOrificeWorksheetElementManager;
            }
        }

        /// <summary>
        /// Created once from RectangularOrifice and cached; keep it distinct from
        /// RectangularWorksheetElementManager, which uses the RectangularChannel ID.
        /// </summary>
        public RectangularOrificeWorksheetElementManager RectangularOrificeWorksheetElementManager
		{
            get
            {
                if (m_RectangularOrificeWorksheetElementManager == null)
                {
                    m_RectangularOrificeWorksheetElementManager = (RectangularOrificeWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.RectangularOrifice);
                }
                return m_RectangularOrificeWorksheetElementManager;
            }
		}

        /// <summary>
        /// First read builds the manager from RectangularWeir; the null check keeps repeated reads
        /// from creating extra instances.
        /// </summary>
        public RectangularWeirWorksheetElementManager RectangularWeirWorksheetElementManager
        {
            get
            {
                if (m_RectangularWeirWorksheetElementManager == null)
                {
                    m_RectangularWeirWorksheetElementManager = (RectangularWeirWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.RectangularWeir);
                }
                return m_RectangularWeirWorksheetElementManager;
            }
        }

        /// <summary>
        /// VNotchWeir maps to this class in the switch; if the enum value changed without that case
        /// changing, the default branch would run and this cast would fail.
        /// </summary>
        public VNotchWeirWorksheetElementManager VNotchWeirWorksheetElementManager
        {
            get
            {
                if (m_VNotchWeirWorksheetElementManager == null)
                {
                    m_VNotchWeirWorksheetElementManager = (VNotchWeirWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.VNotchWeir);
                }
                return m_VNotchWeirWorksheetElementManager;
            }
        }

        /// <summary>
        /// Cached CipollettiWeir manager; like every property here it has no setter, so the cache
        /// can only be filled, never reset, from outside.
        /// </summary>
        public CipollettiWeirWorksheetElementManager CipollettiWeirWorksheetElementManager
        {
            get
            {
                if (m_CipollettiWeirWorksheetElementManager == null)
                {
                    m_CipollettiWeirWorksheetElementManager = (CipollettiWeirWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.CipollettiWeir);
                }
                return m_CipollettiWeirWorksheetElementManager;
            }
        }

        /// <summary>
        /// GenericWeir on first read; the returned object is reused by every later caller.
        /// </summary>
        public GenericWeirWorksheetElementManager GenericWeirWorksheetElementManager
        {
            get
            {
                if (m_GenericWeirWorksheetElementManager == null)
                {
                    m_GenericWeirWorksheetElementManager = (GenericWeirWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.GenericWeir);
                }
                return m_GenericWeirWorksheetElementManager;
            }
        }

        /// <summary>
        /// Uses the enum member BroadCrested, with no "Weir" suffix, while the class name includes
        /// "Weir"; both names must stay in step with the switch case.
        /// </summary>
        public BroadCrestedWeirWorksheetElementManager BroadCrestedWeirWorksheetElementManager
        {
            get
            {
                if (m_BroadCrestedWeirWorksheetElementManager == null)
                {
                    m_BroadCrestedWeirWorksheetElementManager = (BroadCrestedWeirWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.BroadCrested);
                }
                return m_BroadCrestedWeirWorksheetElementManager;
            }
        }

        /// <summary>
        /// Inlet managers come from the Syrofen.FlowMaster.Domain.Inlets namespace imported above;
        /// this one is built from CombinationInletInSag on first read.
        /// </summary>
        public CombinationInletInSagWorksheetElementManager CombinationInletInSagWorksheetElementManager
        {
            get
            {
                if (m_CombinationInletInSagWorksheetElementManager == null)
                {
                    m_CombinationInletInSagWorksheetElementManager = (CombinationInletInSagWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.CombinationInletInSag);
                }
                return m_CombinationInletInSagWorksheetElementManager;
            }
        }

        /// <summary>
        /// Lazily built from CombinationInletOnGrade; the in-sag and on-grade variants are separate
        /// IDs, separate fields and separate manager instances.
        /// </summary>
        public CombinationInletOnGradeWorksheetElementManager CombinationInletOnGradeWorksheetElementManager
        {
            get
            {
                if (m_CombinationInletOnGradeWorksheetElementManager == null)
                {
                    m_CombinationInletOnGradeWorksheetElementManager = (CombinationInletOnGradeWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.CombinationInletOnGrade);
                }
                return m_CombinationInletOnGradeWorksheetElementManager;
            }
        }
        /// <summary>
        /// CurbInletInSag selects this manager; it is cached like the others and built through the
        /// same switch.
        /// </summary>
        public CurbInletInSagWorksheetElementManager CurbInletInSagWorksheetElementManager
        {
            get
            {
                if (m_CurbInletInSagWorksheetElementManager == null)
                {
                    m_CurbInletInSagWorksheetElementManager = (CurbInletInSagWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.CurbInletInSag);
                }
                return m_CurbInletInSagWorksheetElementManager;
            }
        }

        /// <summary>
        /// First read passes CurbInletOnGrade through the factory; later reads return the stored
        /// field.
        /// </summary>
        public CurbInletOnGradeWorksheetElementManager CurbInletOnGradeWorksheetElementManager
        {
            get
            {
                if (m_CurbInletOnGradeWorksheetElementManager == null)
                {
                    m_CurbInletOnGradeWorksheetElementManager = (CurbInletOnGradeWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.CurbInletOnGrade);
                }
                return m_CurbInletOnGradeWorksheetElementManager;
            }
        }
        /// <summary>
        /// DitchInletInSag maps to this class; the cast depends on the matching switch case.
        /// </summary>
        public DitchInletInSagWorksheetElementManager DitchInletInSagWorksheetElementManager
        {
            get
            {
                if (m_DitchInletInSagWorksheetElementManager == null)
                {
                    m_DitchInletInSagWorksheetElementManager = (DitchInletInSagWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.DitchInletInSag);
                }
                return m_DitchInletInSagWorksheetElementManager;
            }
        }

        /// <summary>
        /// Cached manager for DitchInletOnGrade, created only when first requested.
        /// </summary>
        public DitchInletOnGradeWorksheetElementManager DitchInletOnGradeWorksheetElementManager
        {
            get
            {
                if (m_DitchInletOnGradeWorksheetElementManager == null)
                {
                    m_DitchInletOnGradeWorksheetElementManager = (DitchInletOnGradeWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.DitchInletOnGrade);
                }
                return m_DitchInletOnGradeWorksheetElementManager;
            }
        }
        /// <summary>
        /// GrateInletInSag on first read; the broker it receives comes from DataConnection for that
        /// same ID.
        /// </summary>
        public GrateInletInSagWorksheetElementManager GrateInletInSagWorksheetElementManager
        {
            get
            {
                if (m_GrateInletInSagWorksheetElementManager == null)
                {
                    m_GrateInletInSagWorksheetElementManager = (GrateInletInSagWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.GrateInletInSag);
                }
                return m_GrateInletInSagWorksheetElementManager;
            }
        }

        /// <summary>
        /// Lazily created from GrateInletOnGrade and reused afterwards.
        /// </summary>
        public GrateInletOnGradeWorksheetElementManager GrateInletOnGradeWorksheetElementManager
        {
            get
            {
                if (m_GrateInletOnGradeWorksheetElementManager == null)
                {
                    m_GrateInletOnGradeWorksheetElementManager = (GrateInletOnGradeWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.GrateInletOnGrade);
                }
                return m_GrateInletOnGradeWorksheetElementManager;
            }
        }
        /// <summary>
        /// SlotInletInSag selects this manager in the switch; one instance per data set.
        /// </summary>
        public SlotInletInSagWorksheetElementManager SlotInletInSagWorksheetElementManager
        {
            get
            {
                if (m_SlotInletInSagWorksheetElementManager == null)
                {
                    m_SlotInletInSagWorksheetElementManager = (SlotInletInSagWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.SlotInletInSag);
                }
                return m_SlotInletInSagWorksheetElementManager;
            }
        }

        /// <summary>
        /// Built on first read from SlotInletOnGrade; like the other inlet pairs, it is independent
        /// of its in-sag counterpart.
        /// </summary>
        public SlotInletOnGradeWorksheetElementManager SlotInletOnGradeWorksheetElementManager
        {
            get
            {
                if (m_SlotInletOnGradeWorksheetElementManager == null)
                {
                    m_SlotInletOnGradeWorksheetElementManager = (SlotInletOnGradeWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.SlotInletOnGrade);
                }
                return m_SlotInletOnGradeWorksheetElementManager;
            }
        }

        /// <summary>
        /// Built from the Box ID on first read and cached in a field that, like Ellipse and Folder
        /// below, relies on the default null.
        /// </summary>
        public BoxWorksheetElementManager BoxWorksheetElementManager
        {
            get
            {
                if (m_BoxWorksheetElementManager == null)
                {
                    m_BoxWorksheetElementManager = (BoxWorksheetElementManager) this.NewSupportElementManager((int) FlowMasterSupportElementTypes.Box);
                }
                return m_BoxWorksheetElementManager;
            }
        }

        /// <summary>
        /// Ellipse on first read; the cast requires the Ellipse case to keep returning
        /// EllipseWorksheetElementManager.
        /// </summary>
        public EllipseWorksheetElementManager EllipseWorksheetElementManager
        {
            get
            {
                if (m_EllipseWorksheetElementManager == null)
                {
                    m_EllipseWorksheetElementManager = (EllipseWorksheetElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.Ellipse);
                }
                return m_EllipseWorksheetElementManager;
            }
        }

        /// <summary>
        /// The Folder ID yields FolderElementManager, whose elements are FolderElement instances;
        /// the manager is cached once per data set, as the others are.
        /// </summary>
        public FolderElementManager FolderElementManager
        {
            get
            {
                if (m_FolderElementManager == null)
                {
                    m_FolderElementManager = (FolderElementManager)this.NewSupportElementManager((int)FlowMasterSupportElementTypes.Folder);
                }
                return m_FolderElementManager;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Builds a new manager on every call; caching happens only in the properties above. For
        /// example, BoxWorksheetElementManager passes (int)FlowMasterSupportElementTypes.Box; the
        /// switch converts it back, matches the Box case, and constructs BoxWorksheetElementManager
        /// with this data set and DataConnection's broker for that same ID.
        /// </summary>
        protected override ISupportElementManager NewSupportElementManager(int aintSupportElementTypeID)
        {
            // Casting an int to the enum does not check it, so any value, including one not named
            // in FlowMasterSupportElementTypes, reaches the switch and falls to default if no case
            // matches.
            switch ((FlowMasterSupportElementTypes)aintSupportElementTypeID)
            {
                // Each case passes the unchanged int ID to DataConnection, so a manager always
                // gets the broker for its own type.
                case FlowMasterSupportElementTypes.RectangularChannel:
                    return new RectangularWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.TrapezoidalChannel:
                    return new TrapezoidalWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.Parabolic:
                    return new ParabolicWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.TriangularChannel:
                    return new TriangularWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.CircularChannel:
                    return new CircularWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                // Case order does not matter here, since each enum value appears once; it differs
                // from the field order above.
                case FlowMasterSupportElementTypes.IrregularChannel:
                    return new IrregularWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.PressurePipe:
                    return new PressurePipeWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.GutterChannel:
                    return new GutterWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.CircularOrifice:
                    return new CircularOrificeWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.GenericOrifice:
                    return new GenericOrificeWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.RectangularOrifice:
                    return new RectangularOrificeWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.RectangularWeir:
                    return new RectangularWeirWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.VNotchWeir:
                    return new VNotchWeirWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.CipollettiWeir:
                    return new CipollettiWeirWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.GenericWeir:
                    return new GenericWeirWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.BroadCrested:
                    return new BroadCrestedWeirWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                // Box and Ellipse are handled by the same pattern as the channel types, with no
                // extra setup.
                case FlowMasterSupportElementTypes.Box:
                    return new BoxWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.Ellipse:
                    return new EllipseWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                // Every inlet case, in sag or on grade, constructs its own manager class; a new
                // inlet type needs an enum member, a case here, a field and a property.
                case FlowMasterSupportElementTypes.CombinationInletInSag:
                    return new CombinationInletInSagWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.CombinationInletOnGrade:
                    return new CombinationInletOnGradeWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.CurbInletInSag:
                    return new CurbInletInSagWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.CurbInletOnGrade:
                    return new CurbInletOnGradeWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.DitchInletInSag:
                    return new DitchInletInSagWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.DitchInletOnGrade:
                    return new DitchInletOnGradeWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.GrateInletInSag:
                    return new GrateInletInSagWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.GrateInletOnGrade:
                    return new GrateInletOnGradeWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.SlotInletInSag:
                    return new SlotInletInSagWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                case FlowMasterSupportElementTypes.SlotInletOnGrade:
                    return new SlotInletOnGradeWorksheetElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                // Folder is the only case that builds a non-worksheet manager; it goes through the
                // same broker lookup.
                case FlowMasterSupportElementTypes.Folder:
                    return new FolderElementManager(this, DataConnection.SupportElementManagerDataBroker(aintSupportElementTypeID));

                // IDs not listed above go to the base implementation, which lets shared support
                // element types still resolve through this override.
                default:
                    return base.NewSupportElementManager(aintSupportElementTypeID);
            }
        }

        #endregion
    }
}
