/*
 * Models Oracle column definitions as a small class hierarchy. The abstract Column holds a name
 * and a nullability flag, and requires each subclass to report an OCI type code (TypeNo) and a
 * default SQL length. Concrete leaf classes return both values as constants. The intermediate
 * abstract classes DateColumn, TimeStampColumn and LobColumn fix only the length and leave TypeNo
 * to further subclasses. ObjectColumn also carries the name of its object type, given once at
 * construction. Callers can read TypeNo and DefaultSqlLength through a Column reference without
 * switching on the column kind.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Bentley.Exceptions;
using System.Security.Permissions;

namespace Bentley.EngineeringContent.Storage.Oracle
    {
    internal unsafe class StringColumn : Column
        {
        public override ushort TypeNo
            {
            get
                {
                return 5; // = SQLT_STR   
                }
            }

        public override int DefaultSqlLength
            {
            get
                {
                // A zero default length means string columns carry no fixed size here, unlike the
                // numeric, interval, date, timestamp and LOB kinds, which return a positive
                // constant.
                return 0;
                }
            }
        }


    internal unsafe class NumberColumn : Column
        {
        public override ushort TypeNo
            {
            get
                {
                return 22; // = SQLT_BDOUBLE   
                }
            }
        public override int DefaultSqlLength
            {
            get
                {
                return 8;
                }
            }
        }


    internal unsafe class YearMonthIntervalColumn : Column
        {
        public override ushort TypeNo
            {
            get
                {
                return 189; // = SQLT_INTERVAL_YM
                }
            }
        public override int DefaultSqlLength
            {
            get
                {
                return 5;
                }
            }
        }


    internal unsafe class DaySecondIntervalColumn : Column
        {
        public override ushort TypeNo
            {
            get
                {
                return 190; // = SQLT_INTERVAL_DS
                }
            }
        public override int DefaultSqlLength
            {
            get
                {
                return 11;
                }
            }
        }


    /// <summary>
    /// This class is abstract because it supplies only the length; a concrete subclass must still
    /// provide TypeNo.
    /// </summary>
    internal unsafe abstract class DateColumn : Column
        {
        public override int DefaultSqlLength
            {
            get
                {
                return 8;
                }
            }
        }


    /// <summary>
    /// As with DateColumn, only the length is fixed here, and subclasses must supply the type code.
    /// </summary>
    internal unsafe abstract class TimeStampColumn : Column
        {
        public override int DefaultSqlLength
            {
            get
                {
                return 8;
                }
            }
        }


    internal unsafe class ObjectColumn : Column
        {
        /// <summary>
        /// This field is set only by the constructor and has no setter, so an ObjectColumn's type
        /// name cannot change after creation.
        /// </summary>
        String m_typeName;

        public ObjectColumn
            (
            String typeName
            ) : base()
            {
            this.m_typeName = typeName;
            }

        public override ushort TypeNo
            {
            get
                {
                return 108; // SQLT_NTY
                }
            }

        public override int DefaultSqlLength
            {
            get
                {
                // This is the only negative default length among the column kinds; string columns
                // use 0 instead.
                return -1;
                }
            }

        public string TypeName
            {
            get
                {
                return this.m_typeName;
                }
            }
        }


    /// <summary>
    /// ClobColumn and BlobColumn share this length of 8 and differ only in TypeNo.
    /// </summary>
    internal unsafe abstract class LobColumn : Column
        {
        public override int DefaultSqlLength
            {
            get
                {
                return 8;
                }
            }
        }


    internal unsafe class ClobColumn : LobColumn
        {
        public override ushort TypeNo
            {
            get
                {
                return 112; // SQLT_CLOB
                }
            }
        }


    internal unsafe class BlobColumn : LobColumn
        {
        public override ushort TypeNo
            {
            get
                {
                return 113; // SQLT_BLOB
                }
            }
        }



    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    ///     Column
    /// </summary>
    //////////////////////////////////////////////////////////////////////////
    internal unsafe abstract class Column
        {
        /// <summary>
        /// This is the backing field for Name, which exposes no setter.
        /// </summary>
        private String m_Name;
        /// <summary>
        /// This field defaults to false, so a column counts as non-nullable until IsNullable is
        /// set.
        /// </summary>
        private Boolean m_Nullable;
        /// <summary>
        ///     Represents the definition
        /// </summary>
        public string Name
            {
            get { return this.m_Name; }
            }
        public abstract ushort TypeNo
            {
            get;
            }

        /// <summary>
        /// The property is virtual, so a subclass may derive nullability differently instead of
        /// using the stored flag.
        /// </summary>
        public virtual Boolean IsNullable
            {
            get { return this.m_Nullable; }
            set { this.m_Nullable = value; }
            }

        public abstract int DefaultSqlLength
            {
            get;
            }
        }
    }
