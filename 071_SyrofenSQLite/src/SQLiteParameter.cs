/*
 * Holds a named input value for an SQLite command, together with a flag recording whether that
 * value is currently bound to the command's prepared statement. Changing Value clears the flag.
 * SQLiteCommand.Prepare also clears it for every parameter when it prepares a new statement. The
 * properties for size, nullability and source columns are not supported and throw
 * NotImplementedException.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Syrofen.SQLite {

    public class SQLiteParameter
      : DbParameter
    {
        private DbType dbType;
        private ParameterDirection direction;
        private string name;
        private object value;
        /// <summary>
        /// True while the current value is known to be bound. It is reset by a change of Value and
        /// by a new Prepare.
        /// </summary>
        private bool valueBound;

        public SQLiteParameter(string parameterName, DbType parameterType, object initialValue)
        {
            dbType = parameterType;
            name = parameterName;
            value = initialValue;
            InitFields();
        }

        public SQLiteParameter(string parameterName, DbType parameterType)
        {
            dbType = parameterType;
            name = parameterName;
            InitFields();
        }

        /// <summary>
        /// Starts with DbType.Object and no name or value.
        /// </summary>
        public SQLiteParameter()
        {
            ResetDbType();
            InitFields();
        }

        public override void ResetDbType()
        {
            dbType = DbType.Object;
        }

        public override DbType DbType
        {
            get
            {
                return dbType;
            }
            set
            {
                dbType = value;
            }
        }

        public override ParameterDirection Direction
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }

        public override bool IsNullable
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override string ParameterName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public override int Size
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override string SourceColumn
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override object Value
        {
            get
            {
                return value;
            }
            set
            {
                // Assigning an equal value keeps the bound flag, so an unchanged value is not
                // marked for rebinding. Null always counts as a change, as does any value whose
                // Equals differs. For example, an int 5 followed by a long 5 is a change, because
                // Equals on boxed numbers compares their types as well.
                if (value == null || !value.Equals(this.value))
                {
                    this.value = value;
                    ValueBound = false;
                }
            }
        }

        public override DataRowVersion SourceVersion
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override bool SourceColumnNullMapping
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        internal bool ValueBound
        {
            get
            {
                return valueBound;
            }
            set
            {
                valueBound = value;
            }
        }

        /// <summary>
        /// Every parameter starts as Input and unbound.
        /// </summary>
        private void InitFields()
        {
            direction = ParameterDirection.Input;
            valueBound = false;
        }
    }
}
