using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.LoadBuilder.Support;
using Syrofen.Framework.Manager;
using System.Data;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Domain
{
    /// <summary>
    /// Holds the label and target alternative shared by all load build methods, and their round
    /// trip to the "LoadBuild" table.
    /// </summary>
    public abstract class LoadBuildMethodBase : ElementListManagerElementBase
    {
        private string _label;
        private ExportType _targetAlternativeType;
        private int _targetAlternativeId;
        private string _targetAlternativeLabel;
        private int _targetAlternativeParentId;

        #region Abstract

        public abstract LoadBuilderMethods LoadBuilderMethod { get; }
        public abstract UnitConversionManager.UnitIndex FlowResultUnit { get; }

        /// <summary>
        /// Get a new, initialized LoadBuildEngine.
        /// </summary>
        /// <param name="context">The InputDataContext for class.</param>
        /// <returns></returns>
        public abstract ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context);

        #endregion

        public LoadBuildMethodBase(int id, IElementListManager manager)
            : base(id, manager)
        { 
        
        }

        #region Properties

        public override string Label
        {
            get
            {
                return _label;
            }
            set
            {
                // Null and unchanged values are ignored. Initialize relies on this: a DBNull label
                // reads as null and leaves the current label in place.
                if (value != null && value != _label)
                {
                    _label = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the target alternative type associated with this load build.
        /// </summary>
        /// <value>The target alternative type.</value>
        public ExportType TargetAlternativeType
        {
            get { return _targetAlternativeType; }
            set 
            {
                _targetAlternativeType = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the target alternative.
        /// </summary>
        /// <value>The ID of the target alternative.</value>
        public int TargetAlternativeID
        {
            get { return _targetAlternativeId; }
            set { _targetAlternativeId = value; }
        }

        /// <summary>
        /// Gets or sets the saved label of the target alternative.
        /// </summary>
        /// <value>The label of the target alternative.</value>
        public string TargetAlternativeLabel
        {
            get { return _targetAlternativeLabel; }
            set { _targetAlternativeLabel = value; }
        }

        /// <summary>
        /// Gets or sets the parent ID of the target alternative scenario.
        /// </summary>
        /// <value>The ID of the parent scenario of the target alternative.</value>
        public int TargetAlternativeParentID
        {
            get { return _targetAlternativeParentId; }
            set { _targetAlternativeParentId = value; }
        }

        #endregion

        /// <summary>
        /// Initializes the LoadBuildMethod with values from the given DataSet.
        /// </summary>
        /// <param name="ds">The data set to read the values from.</param>
        public virtual void Initialize(DataSet ds, DataRow dr)
        {
            this.Label = dr["Label"] as string;

            object oTargetAlternativeType = dr["TargetAlternativeType"];
            // Missing, non-string, empty or unrecognised values all fall back to NewAlternative,
            // so a bad row never stops loading. Enum.Parse is case-sensitive here, and a numeric
            // string is accepted as the underlying enum value.
            if (oTargetAlternativeType == DBNull.Value || !(oTargetAlternativeType is string) ||
                (string)oTargetAlternativeType == String.Empty)
            {
                this.TargetAlternativeType = ExportType.NewAlternative;
            }
            else
            {
                try
                {
                    this.TargetAlternativeType = (ExportType)Enum.Parse(typeof(ExportType), (string)oTargetAlternativeType);
                }
                catch
                {
                    this.TargetAlternativeType = ExportType.NewAlternative;
                }
            }

            this.TargetAlternativeID = GetInt32FromDataRow(dr, "TargetAlternativeID");
            this.TargetAlternativeParentID = GetInt32FromDataRow(dr, "TargetAlternativeParentID");
            this.TargetAlternativeLabel = dr["TargetAlternativeLabel"] as string;
        }

        /// <summary>
        /// Checks that the load builder has input parameters that are supported.
        /// </summary>
        /// <returns>True if validation was successful.</returns>
        public virtual bool ValidateInput(IMessageHandler messageHandler, IProgressIndicator progressIndicator, InputDataContext context)
        {
            // The base accepts any input. Overrides add method-specific checks.
            return true;
        }

        public virtual IDictionary<String, String> GetLoadBuilderSettings()
        {
            // The base adds one entry. The capacity of 4 leaves room for entries added by
            // overrides.
            IDictionary<string, string> dictionary = DictionaryLibrary.NewDictionary<String, String>(4);
            dictionary.Add("LoadBuildingType", Enum.GetName(typeof(LoadBuilderMethods), LoadBuilderMethod));
            return dictionary;
        }

        public virtual void Save(DataSet ds)
        {
            DataTable dt = ds.Tables["LoadBuild"];
            // Each call appends a new row rather than updating an existing one, so saving the same
            // method twice gives two rows with the same LoadID.
            DataRow dr = dt.NewRow();
            dr["LoadID"] = this.ID;
            dr["Label"] = this.Label;
            dr["Method"] = this.LoadBuilderMethod.ToString();
            // Written with ToString so that Initialize can read it back with Enum.Parse.
            dr["TargetAlternativeType"] = this.TargetAlternativeType.ToString();
            dr["TargetAlternativeID"] = this.TargetAlternativeID;
            dr["TargetAlternativeLabel"] = this.TargetAlternativeLabel;
            dr["TargetAlternativeParentID"] = this.TargetAlternativeParentID;

            dt.Rows.Add(dr);
        }

        /// <summary>
        /// Returns 0 for DBNull and for any value not boxed as Int32, including Int64 or numeric
        /// strings. A column of another integer type would therefore always read as 0.
        /// </summary>
        private int GetInt32FromDataRow(DataRow dr, string fieldName)
        {
            object oValue = dr[fieldName];
            if (oValue is Int32)
            {
                return (int)oValue;
            }
            else
            {
                return 0;
            }
        }
    }
}
