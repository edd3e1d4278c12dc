/*
 * Stores a command's parameters twice: in a list that keeps their order and index, and in a
 * dictionary keyed by ParameterName for lookup by name. Each mutating method updates both. The
 * dictionary key is the name at the time of insertion, so a parameter renamed afterwards is found
 * only by its old name. Parameters added under the same name all appear in the list, but the
 * dictionary holds only the last one added.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Syrofen.SQLite {
    [DefaultMember("Item")]
    public class SQLiteParameterCollection
      : DbParameterCollection
    {
        List<SQLiteParameter> list = new List<SQLiteParameter>();
        Dictionary<string, SQLiteParameter> map = new Dictionary<string, SQLiteParameter>();

        internal SQLiteParameterCollection()
        {
        }

        /// <summary>
        /// The cast throws InvalidCastException for anything that is not an SQLiteParameter.
        /// Returns the new list index.
        /// </summary>
        public override int Add(object obj)
        {
            list.Add((SQLiteParameter)obj);
            map[((SQLiteParameter)obj).ParameterName] = (SQLiteParameter)obj;
            return list.Count - 1;
        }

        /// <summary>
        /// Each element goes through Add, so duplicate names follow its rule.
        /// </summary>
        public override void AddRange(Array values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                this.Add(values.GetValue(i));
            }
        }

        public override bool Contains(string value)
        {
            return map.ContainsKey(value);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "0#")]
        public override bool Contains(object value)
        {
            return Contains(((SQLiteParameter)value).ParameterName);
        }

        /// <summary>
        /// The target must be an SQLiteParameter array; any other array fails the cast.
        /// </summary>
        public override void CopyTo(Array toArray, int index)
        {
            list.CopyTo((SQLiteParameter[])toArray, index);
        }

        public override void Clear()
        {
            list.Clear();
            map.Clear();
        }

        public override System.Collections.IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name.
        /// </summary>
        protected override DbParameter GetParameter(string name)
        {
            return map[name];
        }

        protected override DbParameter GetParameter(int index)
        {
            return list[index];
        }

        /// <summary>
        /// A linear search over the list in which the first match wins and -1 means absent.
        /// RemoveAt and SetParameter by name use it, so an unknown name reaches the list as -1 and
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public override int IndexOf(string name)
        {
            int retVal = -1;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ParameterName == name)
                {
                    retVal = i;
                    break;
                }
            }
            return retVal;
        }

        public override int IndexOf(object obj)
        {
            return list.IndexOf((SQLiteParameter)obj);
        }

        public override void Insert(int index, object obj)
        {
            list.Insert(index, (SQLiteParameter)obj);
            map[((SQLiteParameter)obj).ParameterName] = (SQLiteParameter)obj;
        }

        public override void Remove(object obj)
        {
            list.Remove((SQLiteParameter)obj);
            map.Remove(((SQLiteParameter)obj).ParameterName);
        }

        public override void RemoveAt(string name)
        {
            RemoveAt(IndexOf(name));
        }

        public override void RemoveAt(int index)
        {
            SQLiteParameter parameter = this.list[index];
            list.RemoveAt(index);
            map.Remove(parameter.ParameterName);
        }

        protected override void SetParameter(string name, DbParameter obj)
        {
            SetParameter(IndexOf(name), obj);
        }

        protected override void SetParameter(int index, DbParameter obj)
        {
            // The old parameter's name entry is removed before the new one's is added, so a
            // replacement with a different name leaves no stale key.
            SQLiteParameter parameter = list[index];
            map.Remove(parameter.ParameterName);
            list[index] = (SQLiteParameter)obj;
            map[((SQLiteParameter)obj).ParameterName] = (SQLiteParameter)obj;
        }

        public override int Count
        {
            get
            {
                return list.Count;
            }
        }

        public override bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public override bool IsSynchronized
        {
            get
            {
                return true;
            }
        }

        public override object SyncRoot
        {
            get
            {
                return this;
            }
        }
    }
}
