/*
 * Declares the change log filter types, the date filter modes Last and Between, and two extended
 * property names kept on the change log table.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Framework.Library;

using System;

namespace Syrofen.Framework.ChangeLog.Manager
{
    /// <summary>
    /// Keys into the log DataTable's ExtendedProperties; Requery sets both to null after each read.
    /// </summary>
    public struct ExtendedPropertyNames
    {
        public const string FilteredIDs = "FilteredIDs";
        public const string SelectedIDs = "SelectedIDs";
    }

    public enum FilterType
    {
        TimeStamp = 0,
        ElementID,
        ElementType,
        Element,
        Action,
        Context,
        Field,
        Scenario,
        AlternativeType,
        Alternative,
        User
    }

    public enum DateFilterType
    {
        Last = 0,
        Between,
    }
}
