/*
 * Defines length units and the contract an import filter meets: returning a DTM, minimizing and
 * restoring a window, and exposing settings, geometry-name and station-offset properties.
 */
using System;

using Bentley.Geometry;
using Bentley.Civil;
using Bentley.Civil.DTM;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Civil.DTM.ImportExport
    {
    public enum FileUnits
        {
        /// <summary>
        /// Explicit zero makes a default FileUnits value Unknown, and the later members count up
        /// from 1 to 8.
        /// </summary>
        Unknown = 0,
        Millimeters,
        Centimeters,
        Meters,
        Kilometers,
        Inches,
        Feet,
        SurveyFeet,
        Miles,
        }

    public interface IDTMTextFileFilter
        {
        DTM DoImport();

        void MinimizeWindow();

        void RestoreWindow();

        String WizardSettingsFileName { get; set; }

        String GeometryName { get; set; }

        Boolean UsesStationOffset { get; }

        }
    }
