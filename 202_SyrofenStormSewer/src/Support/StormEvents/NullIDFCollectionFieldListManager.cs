/*
 * Stands in for an IDF collection field list manager when there is nothing to manage. Every member
 * returns a fixed empty, zero or false result and every setter discards its value, so callers can
 * use the interface without checking for null. Field is the exception to the empty results: it
 * hands back a NullField for any name. No call changes any state, so calls can come in any order
 * and the next call never sees the effect of an earlier one.
 */
using System;

using Syrofen.Drawing;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.StormSewer.Support.StormEvents
{
    public class NullIDFCollectionFieldListManager : IIDFCollectionFieldListManager
    {

        #region Construtor(s)

        public NullIDFCollectionFieldListManager()
        { }

        #endregion

        #region IIDFCollectionFieldListManager Members

        /// <summary>
        /// Both validation overloads accept any text. The string form returns string.Empty whatever
        /// showMessage is, and the void form does nothing.
        /// </summary>
        public string HandleReturnPeriodValidation(string text, bool showMessage)
        {
            return string.Empty;
        }

        public void HandleReturnPeriodValidation(string text)
        {
            return;
        }

        public void HandleDurationValidation(string text)
        {
            return;
        }

        public string HandleDurationValidation(string text, bool showMessage)
        {
            return string.Empty;
        }

        public string Name
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Add, Insert and both AddDuration overloads report 0 and store nothing, so Count stays 0
        /// afterwards.
        /// </summary>
        public int Add()
        { return 0; }

        public int Count
        { get { return 0; } }


        /// <summary>
        /// Returns a default-constructed Pair, not a pair built from the duration passed in.
        /// </summary>
        public Pair NewDurationInserted(double duration)
        {
            return new Pair();
        }

        /// <summary>
        /// IsLoading, AddingRange, DeletingRange, BatchEdit and SavingResults always read false,
        /// and NewDuration always reads 0. Their setters drop the value, so a caller that sets a
        /// flag and reads it back sees the default.
        /// </summary>
        public bool IsLoading
        {
            get { return false; }
            set { return; }
        }

        public double NewDuration
        {
            get { return 0; }
            set { return; }
        }

        /// <summary>
        /// Always reports RainFile as the group type.
        /// </summary>
        public IDFStormEventTreeNodeType StormEventGroupType
        {
            get { return IDFStormEventTreeNodeType.RainFile; }
        }

        public bool AddingRange
        {
            get
            {
                return false;
            }
            set
            {
                return;
            }
        }

        public bool DeletingRange
        {
            get
            {
                return false;
            }
            set
            {
                return;
            }
        }

        public bool BatchEdit
        {
            get
            {
                return false;
            }
            set
            {
                return;
            }
        }

        public bool SavingResults
        {
            get
            {
                return false;
            }
            set
            {
                return;
            }
        }



        #endregion

        #region ICollectionFieldListManager Members

        public int Insert(int position)
        {
            return 0;
        }

        public void Delete(int id)
        {
            return;
        }

        /// <summary>
        /// SupportedFields and Columns each build a new empty FieldCollection on every call, so
        /// anything added to one result is not seen by the next call.
        /// </summary>
        public FieldCollection SupportedFields()
        {
            return new FieldCollection();
        }

        /// <summary>
        /// AddReturnEvent returns null, but Field never does: any name gets a new NullField that
        /// uses the name for both constructor arguments.
        /// </summary>
        public IField Field(string name)
        {
            return new NullField(name, name);
        }

        public void Clear()
        {
            return;
        }

        public void Load(int stormEventGroupID)
        {
            return;
        }

        public IField AddReturnEvent(string returnEvent, Guid rowGuid)
        {
            return null;
        }

        public int AddDuration(double duration)
        {
            return 0;
        }

        public int AddDuration(double duration, UnitConversionManager.UnitIndex durationUnit)
        {
            return 0;
        }

        public void RemoveReturnEvent(int columnIndex)
        {
            return;
        }

        public void RemoveDuration(int row)
        {
            return;
        }

        public FieldCollection Columns()
        {
            return new FieldCollection();
        }

        public void Commit()
        {
            return;
        }

        public void ComputeHydro35(Hydro35ElementManager hydro35)
        {
            return;
        }

        public void ComputeTableEquation(int stormEventGroupID)
        {
            return;
        }

        /// <summary>
        /// The three import methods return false without opening the file named.
        /// </summary>
        public bool ImportInRoadsIDFFile(string filename)
        {
            return false;
        }

        public bool ImportTextFile(string fileName)
        {
            return false;
        }

        public bool ImportTBLFile(string fileName)
        {
            return false;
        }

        public void ComputeFloodEstimationHandbookUK(int stormEventGroupID)
        {
            return;
        }

        #endregion
    }
}
