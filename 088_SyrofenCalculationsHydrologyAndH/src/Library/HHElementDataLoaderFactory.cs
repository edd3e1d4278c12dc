/*
 * Hands out one lazily created instance each of the culvert, culvert coefficient and conduit
 * catalog loaders, built on the data set's active scenario. Loaders cannot be fetched by element
 * type, since GetDataLoaderForType always throws. The validation manager is given a hydraulics
 * notification source and validators for the messages the culvert loader raises, such as a missing
 * headwall, a neighbor that is not a headwall, and a barrel-shape mismatch.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Library
{
  /// <summary>Factory class to hand out element data loader instances.</summary>
  public class HHElementDataLoaderFactory : DataLoaderFactoryBase
  {
    #region Constructor

    /// <summary>
    /// Uses the scenario that is active when the factory is constructed, and reads all records.
    /// </summary>
    public HHElementDataLoaderFactory(IDomainDataSet dataSet)
      : base(dataSet, dataSet.ScenarioManager.ActiveScenarioID, LoaderReadMethod.All)
    { }

    #endregion

    #region Properties
    /// <summary>
    /// The catalog loader is built on the base data manager, while the culvert and coefficient
    /// loaders receive this factory.
    /// </summary>
    public ConduitCatalogDataLoader ConduitCatalogDataLoader
    {
      get
      {
        if (_ConduitCatalogDataLoader == null)
          _ConduitCatalogDataLoader = new ConduitCatalogDataLoader(base.DataManager);
        return _ConduitCatalogDataLoader;
      }
    }

    public CulvertCoefficientSetDataLoader CulvertCoeffDataLoader
    {
      get
      {
        if (_CulvertCoeffDataLoader == null)
          _CulvertCoeffDataLoader = new CulvertCoefficientSetDataLoader(this);
        return _CulvertCoeffDataLoader;
      }
    }

    /// <summary>
    /// Each loader is created on first access, and the same instance is returned afterwards.
    /// </summary>
    public CulvertDataLoader CulvertDataLoader
    {
      get
      {
        if (_CulvertDataLoader == null)
          _CulvertDataLoader = new CulvertDataLoader(this);
        return _CulvertDataLoader;
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Callers must use the typed properties instead, because any request by element type throws
    /// NotSupportedException.
    /// </summary>
    public override object GetDataLoaderForType(DomainElementType domType)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Runs the base setup before adding validators to base.ValidationManager; adjacent-structure
    /// and outlet-description messages are informational, while the rounding-loss and
    /// barrel-mismatch messages are warnings.
    /// </summary>
    protected override void InitializeValidatorManager()
    {
      base.InitializeValidatorManager();

      base.ValidationManager.NotificationSource = "HydraulicsValidationSource";
      base.ValidationManager.AddFieldValidator(new ValCannotBeNegativeValidator(base.ValidationManager));
      base.ValidationManager.AddFieldValidator(new ValMustBeGreaterThanZeroValidator(base.ValidationManager));
      base.ValidationManager.AddFieldValidator(new ReferenceValidatorGeneric(MessageKeys.CulvertHeadwallNotDefined, false, base.ValidationManager));
      base.ValidationManager.AddFieldValidator(new ReferenceValidatorGeneric(MessageKeys.CulvertEndwallNotDefined, false, base.ValidationManager));
      base.ValidationManager.AddFieldValidator(new GenericValidator(MessageKeys.AdjacentStructureNotHeadwall, NotificationLevel.Information, base.ValidationManager));
      base.ValidationManager.AddFieldValidator(new GenericValidator(MessageKeys.AdjacentStructureNotEndwall, NotificationLevel.Information, base.ValidationManager));
      base.ValidationManager.AddFieldValidator(new GenericValidator(MessageKeys.OutletDescriptionNotSet, NotificationLevel.Information, base.ValidationManager));
      base.ValidationManager.AddFieldValidator(new InvalidReferenceValidator(base.ValidationManager));
      base.ValidationManager.AddFieldValidator(new GenericValMustBeGreaterThanZeroValidator(MessageKeys.RoundingLossGreaterThanOrEqualToZero, NotificationLevel.Warning, base.ValidationManager, false));
      base.ValidationManager.AddFieldValidator(new GenericValMustBeGreaterThanZeroValidator(MessageKeys.RoundingLossLessThanOnePointFive, NotificationLevel.Warning, base.ValidationManager, false));
      base.ValidationManager.AddFieldValidator(new GenericValidator(MessageKeys.CulvertCoefBarrelMismatch, NotificationLevel.Warning, base.ValidationManager));
    }

    #endregion

    #region Data members
    /// <summary>
    /// Backing fields for the lazy properties; each stays null until its property is first read.
    /// </summary>
    private CulvertDataLoader _CulvertDataLoader;
    private CulvertCoefficientSetDataLoader _CulvertCoeffDataLoader;
    private ConduitCatalogDataLoader _ConduitCatalogDataLoader;
    #endregion
  }
}
