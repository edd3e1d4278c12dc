/*
 * Base for the loader that gathers model input for the storm sewer numerical engine: derived
 * classes supply the element readers and the Load steps, while this class holds run state they
 * share. Validators are created on first use, and all of them write into the single notification
 * list made in the constructor; CheckIfThereIsErrorUserNotification later scans that list, and
 * design warnings are appended to it. Material strings are turned into sequential integer ids kept
 * in one map that both material lookups share. CheckEngineLoadingStep aborts loading by throwing
 * once cancellation is reported, and Dispose releases the design catalog reader and the engine
 * input.
 */
using System;
using System.Collections;

using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.StormSewer
{
 public abstract class EngineDataLoaderBase : IEngineDataLoader
  {
    #region Member Variables
    /// <summary>
    /// Created in the constructor and never replaced, so the list handed to the validators stays
    /// the one ValidationUserNotifications returns.
    /// </summary>
    private IList m_listUserNotifications;
    private bool m_boolNeedAASHTOCurve;
    private INumericalEngineInput m_engineInput;
    private IEngineLoadingProgress m_progressIndicator;
    private GVFCalculationType m_GvfCalculationType;
    /// <summary>
    /// Used as a set of material/shape combo ids; the stored values are always 0.
    /// </summary>
    private IDictionary m_materialShapeComboIntMap;
    /// <summary>
    /// Maps a trimmed, lower-cased material string to its sequential id, starting at 0.
    /// </summary>
    private IDictionary m_materialStringIdMap;
    private IGenericCurveDataReader m_curveDataReader;
    private IElementValidation m_validationStandard;
    private IGravityStructureValidation m_validationGravityStructure;
    private INetworkValidation m_validatioNetwork;
    private IElementDataReader m_readerDesignCatalogConduit;
    private bool m_boolCancelledByUser;
    /// <summary>
    /// Starts true; it is only stored and exposed here.
    /// </summary>
    private bool m_isRunningSewerGEMS = true;
    #endregion

    #region Constructors
    public EngineDataLoaderBase(INumericalEngineInput engineInput,
      IEngineLoadingProgress progressIndicator)
    {
      m_engineInput = engineInput;
      m_progressIndicator = progressIndicator;
      m_listUserNotifications = new ArrayList();
    }
    #endregion

		#region Default Loading Input
		public abstract IDictionary Load(bool isValidating,
			IEngineLoadingProgress progressIndicator);
		#endregion

    #region Abstract Members
    public abstract IHmIDToObjectDictionary ActiveNodeMap
    {
      get;
    }

    public abstract IGravitySurfaceStructureDataReader ManholeDataReader
    {
      get;
    }

    public abstract IGravityStructureDataReader JunctionChamberDataReader
    {
      get;
    }

    public abstract IConduitDataReader ConduitDataReader
    {
      get;
    }

    public abstract IOutfallDataReader OutfallDataReader
    {
      get;
    }

    public abstract ICalculationOptionsDataReader CalculationOptionsDataReader
    {
      get;
    }

    public abstract IElementDataReader GlobalConstraintDataReader
    {
      get;
    }

    protected abstract IHmIDToObjectDictionary LoadCalculationOptions(bool isValidating);

    protected abstract IHmIDToObjectDictionary LoadNodes(bool isValidating);

    protected abstract IHmIDToObjectDictionary LoadBoundaryNodes(bool isValidating);

    protected abstract IHmIDToObjectDictionary LoadConduits(bool isValidating);
    #endregion

    #region Destructors
    /// <summary>
    /// The catalog reader is nulled after disposal, so a second call skips it; the engine input is
    /// disposed here only when no test unit is running.
    /// </summary>
    public void Dispose()
    {
      if (m_readerDesignCatalogConduit != null)
      {
        m_readerDesignCatalogConduit.Dispose();
      }
      m_readerDesignCatalogConduit = null;
      if (Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning() == false)
      {
        this.EngineInput.Dispose();
      }
    }
    #endregion

		#region Public Methods
		/// <summary>
		/// The progress indicator is asked first; CancelledByUser is read only when the indicator
		/// reports no cancellation, and either one throws EngineFatalErrorException to stop
		/// loading.
		/// </summary>
		public virtual void CheckEngineLoadingStep()
		{
			if (ProgressIndicator.NextStepIsCanceled() ||
				CancelledByUser)
			{
        throw new EngineFatalErrorException();
			}
		}

    /// <summary>
    /// Empty hook that derived loaders may override to react to each load step.
    /// </summary>
    public virtual void UpdateLoadStatus(EngineLoadStepStartedEventArgs e)
    {
    }
	
    /// <summary>
    /// design and catalog 
    /// </summary>
    /// <param name="conduitMaterialShapeComboId"></param>
    public void AddDesignConduitMaterialShapeId(int conduitMaterialShapeComboId)
    {
      // Duplicate ids are ignored, so each combo id is stored once with the placeholder value 0.
      if (!MaterialShapeComboIntMap.Contains(conduitMaterialShapeComboId))
      {
        MaterialShapeComboIntMap.Add(conduitMaterialShapeComboId, 0);
      }
    }

    /// <summary>
    /// gets the materal id based on a given meterial string
    /// </summary>
    /// <param name="materialStr"></param>
    /// <returns></returns>
    public int GetDomainMaterialId(string materialStr)
    {
      // Null or empty input returns -1 and is not stored.
      if (materialStr == null)
      {
        return -1;
      }
      if (materialStr.Equals(string.Empty))
      {
        return -1;
      }

      // Normalizing before the lookup makes " PVC" and "pvc" share one id; a whitespace-only
      // string passes the checks above and gets an id of its own.
      materialStr = materialStr.Trim().ToLowerInvariant();

      if (MaterialStringIdMap.Contains(materialStr))
      {
        return (int)MaterialStringIdMap[materialStr];
      }

      // A new string takes the current count as its id, so ids run 0, 1, 2 in first-seen order:
      // "Concrete", then "PVC", then "concrete" yield 0, 1, 0.
      MaterialStringIdMap.Add(materialStr, MaterialStringIdMap.Count);
      return MaterialStringIdMap.Count - 1;
    }

    /// <summary>
    /// gets the catalog conduit material id.
    /// </summary>
    /// <param name="materialStr">catalog conduit material id to be used by 
    /// design manager. if the material string does not exist, return -1.</param>
    /// <returns></returns>
    public int GetCatalogConduitMaterialId(string materialStr)
    {
      // Lookup only: unlike GetDomainMaterialId this never adds, so it returns an id only for
      // strings already registered through GetDomainMaterialId and -1 for everything else.
      if (materialStr == null)
      {
        return -1;
      }
      if (materialStr.Equals(String.Empty))
      {
        return -1;
      }

      materialStr = materialStr.Trim().ToLowerInvariant();

      // Catches strings that were only whitespace before trimming.
      if (materialStr.Length == 0)
      {
        return -1;
      }
      if (MaterialStringIdMap.Contains(materialStr))
      {
        return (int)MaterialStringIdMap[materialStr];
      }
      return -1;
    }

    /// <summary>
    /// This method is used to check the whether there is any error collected so far.
    /// </summary>
    /// <returns></returns>
    public bool CheckIfThereIsErrorUserNotification()
    {
      // Returns true at the first notification whose level is Error; a list holding only warnings
      // or other levels gives false.
      int numNotifications = ValidationUserNotifications.Count;
      if (numNotifications == 0)
      {
        return false;
      }
      for (int i = 0; i < numNotifications; i++)
      {
        IUserNotification nf =
          (IUserNotification)ValidationUserNotifications[i];
        if (nf.Level == NotificationLevel.Error)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// This method is used to convert Calculation warning into UserNotification
    /// </summary>
    /// <param name="designWarningList"></param>
    public void CreateDesignResultsValidationUserNotification(
      IList designWarningList)
    {
      // Each warning yields exactly one notification appended to ValidationUserNotifications; the
      // foreach cast throws InvalidCastException if an item is not a DesignWarning.
      foreach (DesignWarning designWarning in designWarningList)
      {
        IUserNotification unCalculationNotification = null;
        int id = designWarning.ElementId;

        string key = String.Empty;

        switch (designWarning.WarningType)
        {
          case DesignWarningType.BelowCriticalVelocity:
            key = MessageKeys.DesignInfoFullFlowBelowCritical.ToString();
            break;
          case DesignWarningType.BelowMinimumVelocity:
            key = MessageKeys.DesignInfoFullFlowBelowMinimum.ToString();
            break;
          case DesignWarningType.BelowCriticalDepth:
            key = MessageKeys.DesignInfoDesignDischargeBelowCriticalGeneric.ToString();
            break;
          case DesignWarningType.MaximumFrictionSlope:
            key = MessageKeys.DesignInfoMaximumFrictionSlope.ToString();
            break;
          case DesignWarningType.NoOutputDepthDueToCriticalFlow:
            key = MessageKeys.DesignInfoNoOutputDepthDueToCriticalFlow.ToString();
            break;
          case DesignWarningType.NoOutputDepthDueToFullFlow:
            key = MessageKeys.DesignInfoNoOutputDepthDueToFullFlow.ToString();
            break;
    			case DesignWarningType.InvertElevationError:
    				key = MessageKeys.DesignDownstreamBelowUpstreamInvert.ToString();
    				break;
    			case DesignWarningType.InfeasibleStartingCriticalSituation:
    				key = MessageKeys.DesignInfoDeflectionTranslationError.ToString();
    				break;
    			case DesignWarningType.FlowProfileError:
					key = MessageKeys.DesignInfoFlowProfileError.ToString();
					break;
          // The only case that builds its own notification, a Warning with source
          // "HydraulicResults"; every other case leaves it null and falls through to the Error
          // notification below.
          case DesignWarningType.NormalDepthBelowCriticalDepth:
            unCalculationNotification = new CalculationUserNotification(0,
              NotificationLevel.Warning, MessageKeys.DesignProfileBelowCritical.ToString(),
              "HydraulicResults", id, string.Empty, EngineInput.ActiveScenario);
            break;
          case DesignWarningType.TractiveStressBelowCriticalDepth:
            key = "DesignTractiveStressWarning";
            break;
          // These types and any unlisted type keep key as String.Empty, yet still produce an Error
          // notification.
          case DesignWarningType.NoInterMediateRENDATIALine:
          case DesignWarningType.InterMediateRENDATIAIsSmallerLine:
          case DesignWarningType.FlowTooSmallInPipeMatch:
          default:
            break;
        }

        // Error level and the "HydraulicsValidationSource" source apply to every warning type
        // except NormalDepthBelowCriticalDepth.
        if (unCalculationNotification == null)
        {
          unCalculationNotification = new CalculationUserNotification(
            0,
            NotificationLevel.Error, key, "HydraulicsValidationSource",
            id, String.Empty, EngineInput.ActiveScenario);
        }
        ValidationUserNotifications.Add(unCalculationNotification);
      }
    }
    #endregion

    #region Properties

    #region Public Properties

    /// <summary>
    /// Shared by all three validators below, so every validation message and every design warning
    /// ends up in this one list.
    /// </summary>
    public IList ValidationUserNotifications
    {
      get { return m_listUserNotifications; }
    }

    public bool NeedAashtoCurve
    {
      get
      {
        return m_boolNeedAASHTOCurve;
      }
      set
      {
        m_boolNeedAASHTOCurve = value;
      }
    }

    public GVFCalculationType GvfCalculationType
    {
      get
      {
        return m_GvfCalculationType;
      }
      set
      {
        m_GvfCalculationType = value;
      }
    }
    #endregion

    #region Protected Properties
    /// <summary>
    /// Created on first use with this loader and the engine input, then reused.
    /// </summary>
    public IGenericCurveDataReader CurveDataReader
    {
      get
      {
        if (m_curveDataReader == null)
        {
          m_curveDataReader = new GenericCurveDataReader(this,
            EngineInput);
        }
        return m_curveDataReader;
      }
    }

    public IElementValidation StandardValidation
    {
      get
      {
        if (m_validationStandard == null)
        {
          // The third argument is null here, whereas the other two validators receive an element
          // manager.
          m_validationStandard = new StandardElementValidation(
            EngineInput.ActiveScenario,
            ValidationUserNotifications,
            null);
        }
        return m_validationStandard;
      }
    }

    public IGravityStructureValidation GravityStructureValidation
    {
      get
      {
        if (m_validationGravityStructure == null)
        {
          // Bound to the junction chamber element manager, whichever readers the derived loader
          // supplies.
          m_validationGravityStructure = new JunctionChamberValidation(
              EngineInput.ActiveScenario,
              ValidationUserNotifications, 
              EngineInput.DomainDataSet.DomainElementManager(
              (int)DomainElementType.JunctionChamberElementManager));
        }
        return m_validationGravityStructure;
      }
    }

    public IConduitValidation ConduitValidation
    {
      get
      {
        // Not cached here; each read goes through the abstract ConduitDataReader.
        return this.ConduitDataReader.ConduitValidater;
      }
    }

    public INetworkValidation NetworkValidation
    {
      get
      {
        if (m_validatioNetwork == null)
        {
          // Bound to the conduit element manager.
          m_validatioNetwork = new NetworkValidation(
            EngineInput.ActiveScenario,
            ValidationUserNotifications,
            EngineInput.DomainDataSet.DomainElementManager(
              (int)DomainElementType.ConduitElementManager));
        }
        return m_validatioNetwork;
      }
    }

    /// <summary>
    /// Created lazily, so this property never returns null.
    /// </summary>
    public IDictionary MaterialShapeComboIntMap
    {
      get
      {
        if (m_materialShapeComboIntMap == null)
        {
          m_materialShapeComboIntMap = new Hashtable();
        }
        return m_materialShapeComboIntMap;
      }
    }

    public IDictionary MaterialStringIdMap
    {
      get
      {
        if (m_materialStringIdMap == null)
        {
          m_materialStringIdMap = new Hashtable();
        }
        return m_materialStringIdMap;
      }
    }
    #endregion

    public ICatalogConduitDataReader CatalogConduitDataReader
    {
      get { return this.ConduitDataReader.CatalogConduitDataReader; }
    }

    /// <summary>
    /// Created once and owned by this loader, which releases it in Dispose.
    /// </summary>
    public IElementDataReader DesignCatalogConduitDataReader
    {
      get
      {
        if (m_readerDesignCatalogConduit == null)
        {
          m_readerDesignCatalogConduit = new Design.DesignCatalogConduitDataReader(
            this, EngineInput,
            (int)SupportElementType.CatalogConduitElementManager);
        }
        return m_readerDesignCatalogConduit;
      }
    }

    #region Run State
    /// <summary>
    /// Set from outside; CheckEngineLoadingStep turns it into an abort at the next check.
    /// </summary>
    public bool CancelledByUser
    {
      get { return m_boolCancelledByUser; }
      set { m_boolCancelledByUser = value; }
    }

    public bool IsRunningSewerGEMS
    {
      get { return m_isRunningSewerGEMS; }
      set { m_isRunningSewerGEMS = value; }
    }
    #endregion

    #region Private Properties

    protected INumericalEngineInput EngineInput
    {
      get
      {
        return m_engineInput;
      }
    }

    /// <summary>
    /// The indicator given to the constructor; the indicator passed to Load does not replace it.
    /// </summary>
    protected IEngineLoadingProgress ProgressIndicator
    {
      get
      {
        return m_progressIndicator;
      }
    }
    #endregion
    #endregion
  }
}
