/*
 * Wraps geometry values held in native memory, and a spatial reference dictionary that works on a
 * native database connection. SDOGeometryWrapper exposes scalar geometry fields as read-only
 * properties and owns two unmanaged arrays that Dispose releases. SRSOracleBOCIDictionary accepts
 * Open and Close without doing any work. It creates and ends statements on its stored connection
 * pointer, turning each SQLException into an ApplicationException.
 */
namespace Bentley.EngineeringContent.Storage.Oracle {
    
    
    public partial class SDOGeometryWrapper : System.IDisposable {
        private int m_SDO_GTYPE;

        private int m_SDO_SRID;

        private double m_SDO_POINT_X;

        private double m_SDO_POINT_Y;

        private double m_SDO_POINT_Z;

        /// <summary>
        /// SDO_ELEM_INFO_SIZE exposes this count, while the ordinate count in m_ordSize has no
        /// property here.
        /// </summary>
        private int m_SDO_ELEM_INFO_SIZE;

        private int m_ordSize;

        /// <summary>
        /// These unmanaged arrays belong to this instance and stay valid only until Dispose sets
        /// them to null, so nothing should read them after disposal.
        /// </summary>
        private unsafe int* m_elemInfoValues;

        private unsafe double* m_ordValues;
        
        /// <summary>
        /// Frees the two native arrays if they were allocated. The pointers are reset to null
        /// afterwards, so a second call to Dispose does not pass the same pointers to the free
        /// routine again.
        /// </summary>
        public unsafe virtual void Dispose() {
            if (m_elemInfoValues != null) {
                global::Module1.bxp(m_elemInfoValues);
                m_elemInfoValues = null;
            }
            if (m_ordValues != null) {
                global::Module1.bxp(m_ordValues);
                m_ordValues = null;
            }
        }

        public virtual int SDO_GTYPE {
            get {
                return this.m_SDO_GTYPE;
            }
        }
        
        public virtual int SDO_SRID {
            get {
                return this.m_SDO_SRID;
            }
        }
        
        public virtual double SDO_POINT_X {
            get {
                return this.m_SDO_POINT_X;
            }
        }
        
        public virtual double SDO_POINT_Y {
            get {
                return this.m_SDO_POINT_Y;
            }
        }

        public virtual double SDO_POINT_Z {
            get {
                return this.m_SDO_POINT_Z;
            }
        }
        
        public virtual int SDO_ELEM_INFO_SIZE {
            get {
                return this.m_SDO_ELEM_INFO_SIZE;
            }
        }
    }
    
    public partial class SRSOracleBOCIDictionary : Bentley.Geospatial.SpatialReferenceSystems.Oracle10.SRSOracleGenericDictionary {

        /// <summary>
        /// Both statement helpers pass this raw pointer unchanged, so it must be set before either
        /// one is called.
        /// </summary>
        private unsafe Connection* m_connection;
        
        // Overrides the base class implementation of this method by doing nothing.
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool Open(string pi_Dictionary) {
            return true;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool Close() {
            return true;
        }
        
        /// <summary>
        /// Returns null, so callers get no transformation factory from this dictionary and must
        /// check for null.
        /// </summary>
        public override Bentley.Geospatial.SpatialReferenceSystems.ISRSCoordinateTransformationFactory GetCoordinateTransformationFactory() {
            return null;
        }
        
        protected void ValidateInvariants() {
        }
        
        private unsafe Statement* CreateStatement(string statement) {
            Statement* returnStatement;
            // Copies the text to unmanaged UTF-16 memory so native code receives a char pointer. A
            // null statement throws from ToString before any memory is allocated.
            System.IntPtr tmpIntPtr = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(statement.ToString());
            try {
                char* pi_szStatement = ((char*)(tmpIntPtr.ToPointer()));
                returnStatement = global::Module1.bmh(m_connection, pi_szStatement);
            }
            catch(SQLException e) {
                // Only the message is carried over, and the SQLException is not attached as an
                // inner exception.
                throw new System.ApplicationException(e.getMessage());
            }
            finally {
                // Runs on success and on failure, so the unmanaged copy is always released and no
                // pointer to it outlives this call.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(tmpIntPtr);
            }
            return returnStatement;
        }
        
        private unsafe void TerminateStatement(Statement *statement) {
            try {
                global::Module1.bmi (m_connection, statement);
            }
            catch(SQLException e) {
                throw new System.ApplicationException(e.getMessage());
            }
        }
    }
}
