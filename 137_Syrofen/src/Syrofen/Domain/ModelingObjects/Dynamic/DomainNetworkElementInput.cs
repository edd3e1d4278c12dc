/*
 * Lazily builds one input object per network element type and keeps it in a cache field, feeding
 * each from the single data set given to the constructor. Each public accessor checks its own
 * field. When that field is empty or its object reports IsDisposed, the accessor calls Initialize
 * with the matching element type. Initialize creates the object, stores it in the field and calls
 * the object's Initialize with the shared data set, and the accessor then returns the field.
 * Dispose releases every object built so far, and DisposeElementInput releases one object chosen
 * by its numeric type ID. Disposed objects stay referenced, so the next accessor call for that
 * type replaces them with fresh ones.
 */
using System;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Implements IDisposable because the cached inputs own disposable data readers, so whoever
	/// creates this wrapper should call Dispose when finished with the data set.
	/// </summary>
	public class DomainNetworkElementInput : IDisposable
	{
		#region Constructor

		/// <summary>
		/// Shared by every input object this class builds; it is assigned only in the constructor
		/// and passed unchanged to each input's Initialize.
		/// </summary>
		private IDomainDataSet dataset;

		/// <summary>
		/// No element data is opened here; each type's data is read only on the first call to its
		/// accessor.
		/// </summary>
		public DomainNetworkElementInput(IDomainDataSet dataset)
		{
			// There is no null check; a null data set is stored as is and passed on to each
			// input's Initialize.
			this.dataset = dataset;
		}

		#endregion

		#region Retrieving MemoryInputs of Elements
			
		/// <summary>
		/// Cache for the manhole input, null until the first ManholeElementInput call; every field
		/// below follows the same pattern for its own element type.
		/// </summary>
		private ManholeElementInput manholeelementinput = null;
		public ManholeElementInput ManholeElementInput()
		{
			// Rebuilds when nothing is cached or the cached object reports IsDisposed, for example
			// after Dispose or after DisposeElementInput with the manhole type ID; otherwise the
			// same instance comes back on every call, so anything it has already loaded is reused.
			if(manholeelementinput == null || (manholeelementinput != null && manholeelementinput.IsDisposed))
			{
				// Initialize sets manholeelementinput as a side effect, and this method relies on
				// that field rather than on a return value.
				Initialize(DomainElementType.ManholeElementManager);
			}
			return manholeelementinput;
		}
		private CatchBasinElementInput catchbasinelementinput = null;
		public CatchBasinElementInput CatchBasinElementInput()
		{
			if(catchbasinelementinput == null || (catchbasinelementinput != null && catchbasinelementinput.IsDisposed))
			{
				Initialize(DomainElementType.CatchBasinElementManager);
			}
			return catchbasinelementinput;
		}
		private ConduitElementInput conduitelementinput = null;
		public ConduitElementInput ConduitElementInput()
		{
			if(conduitelementinput == null || (conduitelementinput != null && conduitelementinput.IsDisposed))
			{
				Initialize(DomainElementType.ConduitElementManager);
			}
			return conduitelementinput;
		}

		private ChannelElementInput channelelementinput = null;
		public ChannelElementInput ChannelElementInput()
		{
			if( channelelementinput == null || (channelelementinput != null && channelelementinput.IsDisposed))
			{
				Initialize(DomainElementType.ChannelElementManager);
			}
			return channelelementinput;
		}
		private OutfallElementInput outfallelementinput = null;
		public OutfallElementInput OutfallElementInput()
		{
			if(outfallelementinput == null || (outfallelementinput != null && outfallelementinput.IsDisposed))
			{
				Initialize(DomainElementType.OutfallElementManager);
			}
			return outfallelementinput;
		}
		private CatchmentElementInput catchmentelementinput = null;
		public CatchmentElementInput CatchmentElementInput()
		{
			if(catchmentelementinput == null || (catchmentelementinput != null && catchmentelementinput.IsDisposed))
			{
				Initialize(DomainElementType.CatchmentElementManager);
			}
			return catchmentelementinput;
		}
		private PondElementInput pondelementinput = null;
		public PondElementInput PondElementInput()
		{
			if(pondelementinput == null || (pondelementinput != null && pondelementinput.IsDisposed))
			{
				Initialize(DomainElementType.PondElementManager);
			}
			return pondelementinput;
		}

		private PondOutletStructureElementInput pondoutletstructureelementinput = null;
		public PondOutletStructureElementInput PondOutletStructureElementInput()
		{
			if(pondoutletstructureelementinput == null || (pondoutletstructureelementinput != null && pondoutletstructureelementinput.IsDisposed))
			{
				Initialize(DomainElementType.PondOutletStructureElementManager);
			}
			return pondoutletstructureelementinput;
		}

		private CrossSectionNodeElementInput crosssectionnodeelementinput = null;
		public CrossSectionNodeElementInput CrossSectionNodeElementInput()
		{
			if(crosssectionnodeelementinput == null || (crosssectionnodeelementinput != null && crosssectionnodeelementinput.IsDisposed))
			{
				Initialize(DomainElementType.CrossSectionNodeElementManager);
			}
			return crosssectionnodeelementinput;
		}
		private GutterLinkElementInput gutterlinkelementinput = null;
		public GutterLinkElementInput GutterLinkElementInput()
		{
			if(gutterlinkelementinput == null || (gutterlinkelementinput != null && gutterlinkelementinput.IsDisposed))
			{
				Initialize(DomainElementType.GutterLinkElementManager);
			}
			return gutterlinkelementinput;
		}
		private StandardPumpElementInput standardpumpelementinput = null;
		public StandardPumpElementInput StandardPumpElementInput()
		{
			if(standardpumpelementinput == null || (standardpumpelementinput != null && standardpumpelementinput.IsDisposed))
			{
				Initialize(DomainElementType.StandardPumpElementManager);
			}
			return standardpumpelementinput;
		}
		private WetWellElementInput wetwellelementinput = null;
		public WetWellElementInput WetWellElementInput()
		{
			if(wetwellelementinput == null || (wetwellelementinput != null && wetwellelementinput.IsDisposed))
			{
				Initialize(DomainElementType.WetWellElementManager);
			}
			return wetwellelementinput;
		}
		private PhysicalLinkInput physicallinkelementinput = null;
		/// <summary>
		/// The method name PhysicalLinkElementInput differs from its field and return type
		/// PhysicalLinkInput; callers use the method name.
		/// </summary>
		public PhysicalLinkInput PhysicalLinkElementInput()
		{
			if(physicallinkelementinput == null || (physicallinkelementinput != null && physicallinkelementinput.IsDisposed))
			{
				Initialize(DomainElementType.PhysicalLinkElementManager);
			}
			return physicallinkelementinput;
		}
		private GravityNodeInput gravitynodeinput = null;
		public GravityNodeInput GravityNodeInput()
		{
			// Same test as the accessors above in shorter form: || short-circuits, so IsDisposed
			// is read only when the field is not null.
			if(gravitynodeinput == null || gravitynodeinput.IsDisposed)
			{
				Initialize(DomainElementType.GravityNodeElementManager);
			}
			return gravitynodeinput;
		}
		private BaseNodeInput basenodeinput = null;
		public BaseNodeInput BaseNodeInput()
		{
			if(basenodeinput == null || basenodeinput.IsDisposed)
			{
				Initialize(DomainElementType.BaseNodeElementManager);
			}
			return basenodeinput;
		}
		private GravitySurfaceStructureInput gravitysurfacestructureinput = null;
		public GravitySurfaceStructureInput GravitySurfaceStructureInput()
		{
			if(gravitysurfacestructureinput == null || gravitysurfacestructureinput.IsDisposed)
			{
				Initialize(DomainElementType.GravitySurfaceStructureElementManager);
			}
			return gravitysurfacestructureinput;
		}
		private GravityStructureInput gravitystructureinput = null;
		public GravityStructureInput GravityStructureInput()
		{
			if(gravitystructureinput == null || gravitystructureinput.IsDisposed)
			{
				Initialize(DomainElementType.GravityStructureElementManager);
			}
			return gravitystructureinput;
		}
		private BaseLinkInput baselinkinput = null;
		public BaseLinkInput BaseLinkInput()
		{
			if(baselinkinput == null || baselinkinput.IsDisposed)
			{
				Initialize(DomainElementType.BaseLinkElementManager);
			}
			return baselinkinput;
		}
		private GravityLinkInput gravitylinkinput = null;
		public GravityLinkInput GravityLinkInput()
		{
			if(gravitylinkinput == null || gravitylinkinput.IsDisposed)
			{
				Initialize(DomainElementType.GravityLinkElementManager);
			}
			return gravitylinkinput;
		}

		private BaseDirectedNodeInput basedirectednodeinput = null;
		public BaseDirectedNodeInput BaseDirectedNodeInput()
		{
			if (basedirectednodeinput == null || basedirectednodeinput.IsDisposed)
			{
				Initialize(DomainElementType.BaseDirectedNodeElementManager);
			}
			return basedirectednodeinput;
		}

		private BasePumpInput basepumpinput = null;
		public BasePumpInput BasePumpInput()
		{
			if(basepumpinput == null || basepumpinput.IsDisposed)
			{
				// BasePump is the one enum member here without the ElementManager suffix, and it
				// must match the case labels in Initialize and DisposeElementInput or this
				// accessor returns null.
				Initialize(DomainElementType.BasePump);
			}
			return basepumpinput;
		}

		#endregion
		

		#region Initialize and Dispose Method
		/// <summary>
		/// Exposes the shared data set typed as DynamicDomainDataSet.
		/// </summary>
		public DynamicDomainDataSet DomainDataSet
		{
			get
			{
				// A direct cast that throws InvalidCastException if the constructor got another
				// IDomainDataSet implementation, and yields null if it got null.
				return (DynamicDomainDataSet)dataset;
			}
		}


		/// <summary>
		/// Virtual so that a subclass can change how inputs are built; the accessors rely on it
		/// leaving the matching field set. A type with no case here leaves every field untouched,
		/// and the accessor then returns whatever the field held, which is null on first use.
		/// </summary>
		protected virtual void Initialize(DomainElementType DomainElementType)
		{			
			switch(DomainElementType)
			{
				case DomainElementType.ManholeElementManager:
					// The new object is stored in its field before its own Initialize runs, so the
					// field is already set if that call throws.
					manholeelementinput = new ManholeElementInput();
					// Passes the raw IDomainDataSet and not the DynamicDomainDataSet cast, so
					// building inputs does not depend on that cast succeeding.
					manholeelementinput.Initialize(dataset);
					break;
				case DomainElementType.CatchBasinElementManager:
					catchbasinelementinput = new CatchBasinElementInput();
					catchbasinelementinput.Initialize(dataset);
					break;
				case DomainElementType.ConduitElementManager:
					conduitelementinput = new ConduitElementInput();
					conduitelementinput.Initialize(dataset);
					break;
				case DomainElementType.ChannelElementManager:
					channelelementinput = new ChannelElementInput();
					channelelementinput.Initialize(dataset);
					break;
				case DomainElementType.OutfallElementManager:
					outfallelementinput = new OutfallElementInput();
					outfallelementinput.Initialize(dataset);
					break;
				case DomainElementType.CatchmentElementManager:
					catchmentelementinput = new CatchmentElementInput();
					catchmentelementinput.Initialize(dataset);
					break;
				case DomainElementType.PondElementManager:
					pondelementinput = new PondElementInput();
					pondelementinput.Initialize(dataset);
					break;
				case DomainElementType.PondOutletStructureElementManager:
					pondoutletstructureelementinput = new PondOutletStructureElementInput();
					pondoutletstructureelementinput.Initialize(dataset);
					break;
				case DomainElementType.CrossSectionNodeElementManager:
					crosssectionnodeelementinput = new CrossSectionNodeElementInput();
					crosssectionnodeelementinput.Initialize(dataset);
					break;
				case DomainElementType.GutterLinkElementManager:
					gutterlinkelementinput = new GutterLinkElementInput();
					gutterlinkelementinput.Initialize(dataset);
					break;
				case DomainElementType.StandardPumpElementManager:
					standardpumpelementinput = new StandardPumpElementInput();
					standardpumpelementinput.Initialize(dataset);
					break;
				case DomainElementType.WetWellElementManager:
					wetwellelementinput = new WetWellElementInput();
					wetwellelementinput.Initialize(dataset);
					break;
				case DomainElementType.PhysicalLinkElementManager:
					physicallinkelementinput = new PhysicalLinkInput();
					physicallinkelementinput.Initialize(dataset);
					break;
				case DomainElementType.GravityNodeElementManager:
					gravitynodeinput = new GravityNodeInput();
					gravitynodeinput.Initialize(dataset);
					break;
				case DomainElementType.BaseNodeElementManager:
					basenodeinput = new BaseNodeInput();
					basenodeinput.Initialize(dataset);
					break;
				case DomainElementType.GravitySurfaceStructureElementManager:
					gravitysurfacestructureinput = new GravitySurfaceStructureInput();
					gravitysurfacestructureinput.Initialize(dataset);
					break;
				case DomainElementType.GravityStructureElementManager:
					gravitystructureinput = new GravityStructureInput();
					gravitystructureinput.Initialize(dataset);
					break;
				case DomainElementType.BaseLinkElementManager:
					baselinkinput = new BaseLinkInput();
					baselinkinput.Initialize(dataset);
					break;
				case DomainElementType.GravityLinkElementManager:
					gravitylinkinput = new GravityLinkInput();
					gravitylinkinput.Initialize(dataset);
					break;
				case DomainElementType.BasePump:
					basepumpinput = new BasePumpInput();
					basepumpinput.Initialize(dataset);
					break;
				case DomainElementType.BaseDirectedNodeElementManager:
					basedirectednodeinput = new BaseDirectedNodeInput();
					basedirectednodeinput.Initialize(dataset);
					break;

			}
		}

		/// <summary>
		/// Disposes each cached input that exists. Fields are not cleared, so each accessor
		/// rebuilds its object on the next call once that object reports IsDisposed. Types that
		/// were never requested are skipped because their fields are still null.
		/// </summary>
		public virtual void Dispose()
		{
			if(manholeelementinput!=null)
			{
				// For inputs derived from DomainElementInput, such as GravityNodeInput, Dispose
				// releases the data readers and marks the object disposed, which is what the
				// accessors test.
				manholeelementinput.Dispose();
			}
			if(catchbasinelementinput!=null)
			{
				catchbasinelementinput.Dispose();
			}
			if(conduitelementinput!=null)
			{
				conduitelementinput.Dispose();
			}
			if(channelelementinput!=null)
			{
				channelelementinput.Dispose();
			}
			if(outfallelementinput!=null)
			{
				outfallelementinput.Dispose();
			}
			if(catchmentelementinput!=null)
			{
				catchmentelementinput.Dispose();
			}
			if(pondelementinput!=null)
			{
				pondelementinput.Dispose();
			}
			if(pondoutletstructureelementinput!=null)
			{
				pondoutletstructureelementinput.Dispose();
			}
			if(crosssectionnodeelementinput!=null)
			{
				crosssectionnodeelementinput.Dispose();
			}
			if(gutterlinkelementinput!=null)
			{
				gutterlinkelementinput.Dispose();
			}
			if(standardpumpelementinput!=null)
			{
				standardpumpelementinput.Dispose();
			}
			if(wetwellelementinput!=null)
			{
				wetwellelementinput.Dispose();
			}
			if(physicallinkelementinput!=null)
			{
				physicallinkelementinput.Dispose();
			}
			if(basenodeinput!=null)
			{
				basenodeinput.Dispose();
			}
			if(gravitystructureinput!=null)
			{
				gravitystructureinput.Dispose();
			}
			if(gravitysurfacestructureinput!=null)
			{
				gravitysurfacestructureinput.Dispose();
			}
			if(gravitynodeinput!=null)
			{
				gravitynodeinput.Dispose();
			}
			if(gravitylinkinput!=null)
			{
				gravitylinkinput.Dispose();
			}
			if(basepumpinput!=null)
			{
				basepumpinput.Dispose();
			}
			if (basedirectednodeinput != null)
			{
				basedirectednodeinput.Dispose();
			}
			if(baselinkinput!=null)
			{
				baselinkinput.Dispose();
			}
		}
		/// <summary>
		/// Disposes the cached input object of the given domain element type.
		/// </summary>
		/// <param name="elementTypeId"></param>
		public virtual void DisposeElementInput(int elementTypeId)
		{
			// Holds the selected input as IDisposable so that one Dispose call at the end serves
			// every case.
			IDisposable iDisposable = null;
			// Takes the raw int element type ID, so each case label casts its enum member to int
			// for the comparison.
			switch(elementTypeId)
			{
				case (int)DomainElementType.ConduitElementManager:
					iDisposable = conduitelementinput;
					break;
				case (int)DomainElementType.ChannelElementManager:
					iDisposable = channelelementinput;
					break;
				case (int)DomainElementType.GutterLinkElementManager:
					iDisposable = gutterlinkelementinput;
					break;
				case (int)DomainElementType.ManholeElementManager:
					iDisposable = manholeelementinput;
					break;
				case (int)DomainElementType.CatchBasinElementManager:
					iDisposable = catchbasinelementinput;
					break;
				case (int)DomainElementType.OutfallElementManager:
					iDisposable = outfallelementinput;
					break;
				case (int)DomainElementType.PondOutletStructureElementManager:
					iDisposable = pondoutletstructureelementinput;
					break;
				case (int)DomainElementType.CrossSectionNodeElementManager:
					iDisposable = crosssectionnodeelementinput;
					break;
				case (int)DomainElementType.StandardPumpElementManager:
					iDisposable = standardpumpelementinput;
					break;
				case (int)DomainElementType.WetWellElementManager:
					iDisposable = wetwellelementinput;
					break;
				case (int)DomainElementType.CatchmentElementManager:
					iDisposable = catchmentelementinput;
					break;
				case (int)DomainElementType.PondElementManager:
					iDisposable = pondelementinput;
					break;
				case (int)DomainElementType.BaseNodeElementManager:
					iDisposable = basenodeinput;
					break;
				case (int)DomainElementType.BaseDirectedNodeElementManager:
					iDisposable = basedirectednodeinput;
					break;
				case (int)DomainElementType.BaseLinkElementManager:
					iDisposable = baselinkinput;
					break;
				case (int)DomainElementType.PhysicalLinkElementManager:
					iDisposable = physicallinkelementinput;
					break;
				case (int)DomainElementType.GravityStructureElementManager:
					iDisposable = gravitystructureinput;
					break;
				case (int)DomainElementType.GravitySurfaceStructureElementManager:
					iDisposable = gravitysurfacestructureinput;
					break;
				case (int)DomainElementType.GravityNodeElementManager:
					iDisposable = gravitynodeinput;
					break;
				case (int)DomainElementType.GravityLinkElementManager:
					iDisposable = gravitylinkinput;
					break;
				case (int)DomainElementType.BasePump:
					iDisposable = basepumpinput;
					break;
				default:
					// Any ID outside these 21 cases throws NotSupportedException instead of being
					// silently ignored.
					throw new NotSupportedException("Invalid element type");
			}
			// Null means the input for that type was never built, so there is nothing to release;
			// the reference is kept, and the accessor replaces the object once it reports
			// IsDisposed.
			if(iDisposable != null)
			{
				iDisposable.Dispose();
			}

		}
		#endregion
	}
}
