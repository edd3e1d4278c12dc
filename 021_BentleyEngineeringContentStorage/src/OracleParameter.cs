/*
 * Describes bind-parameter kinds for Oracle statements. The abstract Parameter requires an OCI
 * SqlType code and a DefaultSqlLength. PrimitiveParameter stores the length passed to its
 * constructor. StringParameter takes that length from the caller, while DateParameter and
 * IntParameter pass fixed constants. ObjectParameter and the LOB kinds bypass the stored length
 * and report zero; CLOB and BLOB differ only in type code.
 */
using System.Security.Permissions;
using Bentley.Exceptions;
using Bentley.EngineeringContent.Storage;

namespace Bentley.EngineeringContent.Storage.Oracle
    {
    internal unsafe class StringParameter : PrimitiveParameter
        {
        public StringParameter
            (
            int sqlLength
            )
            : base(sqlLength)
            {
            }

        /// <summary>
        /// The length for a string parameter comes from the constructor argument, so each instance
        /// can bind a different buffer size.
        /// </summary>
        public override int SqlType
            {
            get
                {
                return 5; // SQLT_STR
                }
            }
        }


    internal unsafe class DateParameter : PrimitiveParameter
        {
        public DateParameter
            (
            )
            : base(13)
            {
            }

        public override int SqlType
            {
            get
                {
                return 188; // SQLT_TIMESTAMP_TZ
                }
            }
        /// <summary>
        /// This override returns the same constant the constructor passed to the base, so the
        /// result matches the stored m_sqlLength. Changing one without the other would make them
        /// disagree.
        /// </summary>
        public override int DefaultSqlLength
            {
            get
                {
                return 13;
                }
            }
        }


    internal unsafe class IntParameter : PrimitiveParameter
        {
        public IntParameter
            (
            )
            : base(4)
            {
            }

        public override int SqlType
            {
            get
                {
                return 3; // SQLT_INT
                }
            }
        /// <summary>
        /// As in DateParameter, this constant must stay equal to the value passed to the base
        /// constructor.
        /// </summary>
        public override int DefaultSqlLength
            {
            get
                {
                return 4;
                }
            }
        }

    /// <summary>
    /// This class derives directly from Parameter rather than PrimitiveParameter, so it stores no
    /// length.
    /// </summary>
    internal unsafe class ObjectParameter : Parameter
        {

        // OCI_TYPECODE_OBJECT  108
        public override int SqlType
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
                return 0;
                }
            }
        }


    /// <summary>
    /// This class is abstract because it fixes only the zero length; CLOBParameter and
    /// BLOBParameter supply the type code.
    /// </summary>
    internal unsafe abstract class LOBParameter : Parameter
        {
        public override int DefaultSqlLength
            {
            get
                {
                return 0;
                }
            }
        }

    internal unsafe class CLOBParameter : LOBParameter
        {
        public override int SqlType
            {
            get
                {
                return 112; // SQLT_CLOB
                }
            }
        }
    internal unsafe class BLOBParameter : LOBParameter
        {
        public override int SqlType
            {
            get
                {
                return 113; // SQLT_BLOB
                }
            }
        }



    internal unsafe abstract class PrimitiveParameter : Parameter
        {
        /// <summary>
        /// This field is assigned once in the constructor and read by DefaultSqlLength, unless a
        /// subclass overrides that property.
        /// </summary>
        private int m_sqlLength;
        public override int DefaultSqlLength
            {
            get
                {
                return this.m_sqlLength;
                }
            }

        public PrimitiveParameter
            (
            int sqlLength
            )
            : base()
            {
            this.m_sqlLength = sqlLength;
            }
        }



    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    ///     OracleParameter
    /// </summary>
    //////////////////////////////////////////////////////////////////////////
    internal unsafe abstract class Parameter
        {
        public abstract int DefaultSqlLength
            {
            get;
            }

        public abstract int SqlType
            {
            get;
            }
        }
    }
