/*
 * Two factories that each hand back a SWMM input builder typed as GarvivikSwmmInputBuilder. The
 * Garvivik factory creates the Garvivik builder, and the Ixsalio factory creates the Ixsalio
 * builder. Each factory has two overloads that mirror the two builder constructors: one takes
 * hydrograph, composite and culvert file paths, and the other takes only the runner and the
 * general settings. Neither overload keeps any state, so every call returns a new, independent
 * builder.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	using System.Collections.Generic;

	using Syrofen.Domain.ModelingObjects.Dynamic;
	using Syrofen.Framework.Manager;
	using Syrofen.Calculations.StormSewer;
	using Syrofen.Support.Units;

	/// <summary>
	/// Factory for Garvivik input builders; each overload forwards its arguments unchanged to the
	/// matching builder constructor.
	/// </summary>
	public class GarvivikSwmmInputBuilderBuilder : SwmmInputBuilderBuilder
	{
		/// <summary>
		/// Overload for callers that have hydrograph, composite and culvert file paths. The runner
		/// comes after the owner window here, but the builder constructor expects it later in its
		/// own argument order.
		/// </summary>
		public override GarvivikSwmmInputBuilder BuildSwmmInputBuilder(string astringAppFilesDir, DynamicDomainDataSet project,
			string hygPath, string compositeEqtPath, string culvertEqtPath, bool useLabelsAsIds, IUserNotificationManager amanagerUserNotifications,
			System.Collections.IDictionary anumericFormatterMap, object aobjectOwnerWindow, IHydrologyHydraulicsRunner hhRunner,
			UnitConversionManager.UnitSystemIndex unitSystem, UnitConversionManager.UnitIndex flowUnit)
		{
			// A new builder is created on each call, so two calls never share builder state.
			return new GarvivikSwmmInputBuilder(astringAppFilesDir, project, hygPath, compositeEqtPath, culvertEqtPath, useLabelsAsIds, amanagerUserNotifications,
				anumericFormatterMap, null, hhRunner, unitSystem, flowUnit);
		}

		/// <summary>
		/// Overload without file paths. The runner comes straight after the project, matching the
		/// shorter builder constructor.
		/// </summary>
		public override GarvivikSwmmInputBuilder BuildSwmmInputBuilder(string astringAppFilesDir, DynamicDomainDataSet project,
			IHydrologyHydraulicsRunner hhRunner, bool useLabelsAsIds, IUserNotificationManager amanagerUserNotifications,
			System.Collections.IDictionary anumericFormatterMap, object aobjectOwnerWindow, UnitConversionManager.UnitSystemIndex unitSystem, UnitConversionManager.UnitIndex flowUnit)
		{
			// Uses the shorter constructor, so the builder is given no hydrograph, composite or
			// culvert paths.
			return new GarvivikSwmmInputBuilder(astringAppFilesDir, project, hhRunner, useLabelsAsIds,
				amanagerUserNotifications, anumericFormatterMap, null, unitSystem, flowUnit);
		}
	}

    /// <summary>
    /// Same factory shape as above, but it returns the Ixsalio builder typed as the Garvivik
    /// builder it derives from.
    /// </summary>
    public class IxsalioSwmmInputBuilderBuilder : SwmmInputBuilderBuilder
    {
        /// <summary>
        /// The return type stays GarvivikSwmmInputBuilder so that callers of either factory can use
        /// the result the same way.
        /// </summary>
        public override GarvivikSwmmInputBuilder BuildSwmmInputBuilder(string astringAppFilesDir, DynamicDomainDataSet project,
               string hygPath, string compositeEqtPath, string culvertEqtPath, bool useLabelsAsIds, IUserNotificationManager amanagerUserNotifications,
               System.Collections.IDictionary anumericFormatterMap, object aobjectOwnerWindow, IHydrologyHydraulicsRunner hhRunner,
               UnitConversionManager.UnitSystemIndex unitSystem, UnitConversionManager.UnitIndex flowUnit)
        {
            // Passes null instead of the owner window, as the Garvivik overload does.
            return new IxsalioSwmmInputBuilder(astringAppFilesDir, project, hygPath, compositeEqtPath, culvertEqtPath, useLabelsAsIds, amanagerUserNotifications,
                anumericFormatterMap, null, hhRunner, unitSystem, flowUnit);
        }

        /// <summary>
        /// Path-free overload that mirrors the Garvivik factory's shorter overload, with the same
        /// argument order.
        /// </summary>
        public override GarvivikSwmmInputBuilder BuildSwmmInputBuilder(string astringAppFilesDir, DynamicDomainDataSet project,
            IHydrologyHydraulicsRunner hhRunner, bool useLabelsAsIds, IUserNotificationManager amanagerUserNotifications,
            System.Collections.IDictionary anumericFormatterMap, object aobjectOwnerWindow, UnitConversionManager.UnitSystemIndex unitSystem, UnitConversionManager.UnitIndex flowUnit)
        {
            // Builds the Ixsalio builder through its shorter constructor, so no file paths are
            // supplied.
            return new IxsalioSwmmInputBuilder(astringAppFilesDir, project, hhRunner, useLabelsAsIds,
                amanagerUserNotifications, anumericFormatterMap, null, unitSystem, flowUnit);
        }
    }
}
