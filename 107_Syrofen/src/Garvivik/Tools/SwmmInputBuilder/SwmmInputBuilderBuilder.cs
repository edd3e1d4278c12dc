/*
 * Declares the factory contract that concrete builders implement to produce a
 * GarvivikSwmmInputBuilder for a project, unit system and flow unit.
 */
using System.Collections;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
  /// <summary>
  /// Abstract factory for GarvivikSwmmInputBuilder. The two overloads differ in whether hydrograph
  /// and equation file paths are supplied.
  /// </summary>
  public abstract class SwmmInputBuilderBuilder
  {
    /// <summary>
    /// This overload takes the hydrograph path and the composite and culvert equation paths, along
    /// with the options shared with the other overload.
    /// </summary>
    public abstract GarvivikSwmmInputBuilder BuildSwmmInputBuilder(string astringAppFilesDir, DynamicDomainDataSet project, string hygPath, string compositeEqtPath, string culvertEqtPath, bool useLabelsAsIds, IUserNotificationManager amanagerUserNotifications, IDictionary anumericFormatterMap, object aobjectOwnerWindow, IHydrologyHydraulicsRunner hhRunner, UnitConversionManager.UnitSystemIndex unitSystem, UnitConversionManager.UnitIndex flowUnit);
    /// <summary>
    /// This overload takes no file paths. The runner comes before useLabelsAsIds here, so the two
    /// signatures differ in parameter order as well as count.
    /// </summary>
    public abstract GarvivikSwmmInputBuilder BuildSwmmInputBuilder(string astringAppFilesDir, DynamicDomainDataSet project, IHydrologyHydraulicsRunner hhRunner, bool useLabelsAsIds, IUserNotificationManager amanagerUserNotifications, IDictionary anumericFormatterMap, object aobjectOwnerWindow, UnitConversionManager.UnitSystemIndex unitSystem, UnitConversionManager.UnitIndex flowUnit);
  }
}
