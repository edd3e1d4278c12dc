/*
 * Base implementation for brokers of support element types stored in the MetaDataCache
 * SupportElementType table. Almost every member finds its row by primary key through
 * SupportElementTypeRowFor. Exists relies on that lookup returning null, so the other getters and
 * setters fail on unknown IDs. Lookups by name sort the table's DefaultView by Name and then use
 * Find. A type can carry an associated action stored in one CSV column: factory class, method,
 * then alternating parameter keys and values. SetAssociatedAction writes this column and
 * GetAssociatedAction parses it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.DataObjects
{
    public abstract class SupportElementTypeDataBrokerBase : ElementTypeDataBrokerBase, ISupportElementTypeDataBroker
    {
        #region Public Methods

        public virtual string GetLabel(int id)
        {
            return SupportElementTypeRowFor(id).Label;
        }

        public virtual void SetLabel(int id, string label)
        {
            SupportElementTypeRowFor(id).Label = label;
        }

        public virtual string GetName(int id)
        {
            return SupportElementTypeRowFor(id).Name;
        }

        public virtual void SetName(int id, string name)
        {
            MetaDataCache.SupportElementTypeRow row = SupportElementTypeRowFor(id);
            string oldName = row.Name;
            row.Name = name;
        }

        public virtual string GetNotes(int id)
        {
            return SupportElementTypeRowFor(id).Notes;
        }

        public virtual void SetNotes(int id, string notes)
        {
            SupportElementTypeRowFor(id).Notes = notes;
        }

        public virtual int GetId(string name)
        {
            DataView dataView = this.MetaDataCache.SupportElementType.DefaultView;
            // Find searches the sort column, so the view must be sorted by Name first. A miss
            // returns ElementTypeDataBrokerBase.Null.
            dataView.Sort = "Name";

            int rowIndex = dataView.Find(name);
            if (rowIndex < 0)
            {
                return ElementTypeDataBrokerBase.Null;
            }

            return ((MetaDataCache.SupportElementTypeRow)dataView[rowIndex].Row).SupportElementTypeID;
        }

        public virtual bool IsValidName(string name)
        {
            // Every name is accepted at this level.
            return true;
        }

        public virtual void Delete(int id)
        {
            this.MetaDataCache.SupportElementType.RemoveSupportElementTypeRow(SupportElementTypeRowFor(id));
        }

        public bool IsStandardType(int id)
        {
            return SupportElementTypeRowFor(id).IsStandardType;
        }

        public void GetAssociatedAction(int supportElementTypeID, out string factoryClassName,
            out string methodName, out IDictionary<string, string> parameters)
        {
            MetaDataCache.SupportElementTypeRow row = SupportElementTypeRowFor(supportElementTypeID);

            // parameters stays null unless a non-empty CSV value is present.
            parameters = null;

            if (row.IsActionFactoryClassMethodNull() == false)
            {
                string compound = row.ActionFactoryClassMethod;
                if (string.IsNullOrEmpty(compound) == false)
                {
                    string[] seprated = StringLibrary.TokenizeCsv(compound);
                    // Fewer than two tokens means there is no class and method pair, and this is
                    // rejected with IndexOutOfRangeException.
                    if (seprated.Length < 2)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    factoryClassName = seprated[0];
                    methodName = seprated[1];

                    // Tokens after the first two are read as key/value pairs. Example:
                    // "F,M,a,1,b,2" gives factory F, method M, and parameters a=1 and b=2.
                    parameters = new Dictionary<string, string>((seprated.Length - 2) / 2);
                    for (int iPair = 2; iPair < seprated.Length; iPair += 2)
                    {
                        parameters.Add(seprated[iPair], seprated[iPair + 1]);
                    }
                    return;
                }
            }

            // A null or empty column yields empty names and null parameters.
            methodName = factoryClassName = string.Empty;
        }

        public void SetAssociatedAction(int supportElementTypeID, string factoryClassName,
            string methodName, IDictionary<string, string> parameters)
        {
            MetaDataCache.SupportElementTypeRow row = SupportElementTypeRowFor(supportElementTypeID);

            // When both names are empty the column is cleared, and GetAssociatedAction reads that
            // back as empty names.
            if (string.IsNullOrEmpty(factoryClassName) && string.IsNullOrEmpty(methodName))
            {
                row.SetActionFactoryClassMethodNull();
            }
            else
            {
                List<string> elements = new List<string>();

                elements.Add(factoryClassName);
                elements.Add(methodName);
                // Without parameters only two tokens are written, and reading them back yields an
                // empty dictionary rather than null.
                if (parameters != null)
                {
                    foreach (KeyValuePair<string, string> pair in parameters)
                    {
                        elements.Add(pair.Key);
                        elements.Add(pair.Value);
                    }
                }

                row.ActionFactoryClassMethod = StringLibrary.ToCsv(elements);
            }
        }

        public virtual void SetID(int oldId, int newId)
        {
            // The row's own key changes first, then every FieldType row that references the old ID
            // as a support element is pointed at the new ID. An unknown oldId fails here, before
            // any reference is touched.
            SupportElementTypeRowFor(oldId).SupportElementTypeID = newId;

            string filter = string.Format(CultureInfo.InvariantCulture,
                "ReferencedElementType = '{0}' AND ReferencedTypeId = {1}", ReferencedElementType.SupportElement.ToString(), oldId);

            foreach (DataRow dataRow in MetaDataCache.FieldType.Select(filter))
            {
                dataRow["ReferencedTypeId"] = newId;
            }
        }

        public virtual int Add(string name)
        {
            // Label, notes and the two trailing columns start as empty strings, and the standard
            // flag comes from DataLibrary.
            MetaDataCache.SupportElementTypeRow row =
                this.MetaDataCache.SupportElementType.AddSupportElementTypeRow(
                name,
                string.Empty,
                string.Empty,
                DataLibrary.IsStandardElementType(),
                string.Empty,
                string.Empty);
            return row.SupportElementTypeID;
        }

        public virtual bool Exists(int supportElementTypeID)
        {
            return SupportElementTypeRowFor(supportElementTypeID) != null;
        }

        public bool Exists(string supportElementTypeName)
        {
            DataView dataView = this.MetaDataCache.SupportElementType.DefaultView;
            dataView.Sort = "Name";
            return dataView.Find(supportElementTypeName) >= 0;
        }

        public virtual HmIDCollection SupportElementTypeIDs()
        {
            HmIDCollection ids = new HmIDCollection();

            // IDs come back in table row order.
            for (int i = 0; i < this.MetaDataCache.SupportElementType.Count; i++)
            {
                ids.Add(this.MetaDataCache.SupportElementType[i].SupportElementTypeID);
            }

            return ids;
        }

        #endregion

        #region Protected Methods

        public SupportElementTypeDataBrokerBase(IDataConnection dataConnection)
            : base(dataConnection)
        {
        }

        protected MetaDataCache.SupportElementTypeRow SupportElementTypeRowFor(int id)
        {
            return this.MetaDataCache.SupportElementType.FindBySupportElementTypeID(id);
        }

        #endregion
    }
}
