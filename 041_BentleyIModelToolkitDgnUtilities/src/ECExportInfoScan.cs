using System;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using Bentley.ECPlugin.Persistence;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Expressions;
using System.Xml;

namespace Bentley.IModelToolkit.DgnUtilities
{
    internal class ECExportInfoScan : IDisposable
    {
        #region Fields
        protected static ECExportInfoScan mInstance = null;
        protected XmlTextWriter mXmlWriter;
        protected readonly ECInstanceXmlWriter mEcInstanceXmlWriter;
        #endregion Fields

        #region Methods

        /// <summary>
        /// Gets the information about the element
        /// </summary>
        /// <param name="elementRef"> element reference handle </param>
        /// <returns>Single string containing elemet information</returns>
        private static unsafe String GetElementInformation(IElementRef* elementRef )
        { 
            // The three values are formatted with the current culture and joined into one line.
            return String.Format(CultureInfo.CurrentCulture, "Type={0}, File Position={1}, Element Id={2}", new object[]{
                                                       Module1.elementRef_getElemType(elementRef), 
                                                       Module1.elementRef_getFilePos(elementRef), 
                                                       Module1.elementRef_getElemID(elementRef) });
        }

        /// <summary>
        /// ECInstance list enumerator.
        /// </summary>
        /// <param name="ecXmlInstance">IECInstance instance.</param>
        /// <param name="xAttrHandle"> This is the handle to the extended element. This is currently not being used. </param>
        /// <param name="userObj"> This is a "context" object that the user can provide so the can get access to it inside the callback.</param>
        /// <returns>boolean value.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        private static bool ECInstanceListDelegate(IECInstance ecXmlInstance, System.IntPtr xAttrHandle, Object userObj)
        {            
            // A user object that is not an ECInstanceList is ignored, and the instance is dropped.
            ECInstanceList ecList = userObj as ECInstanceList;
            if (null != ecList)
            {
                ecList.Add(ecXmlInstance);
            }
            // False is returned for every instance, whether or not it was added.
            return false;
        }
#endregion Methods

        #region Constructor 

        public ECExportInfoScan(XmlTextWriter xmlWriter)
        {
            mXmlWriter = xmlWriter;
            mEcInstanceXmlWriter = new ECInstanceXmlWriter();
            // mInstance is static, so each new scan replaces whatever instance an earlier scan
            // registered, and the field refers to the most recently constructed one.
            mInstance = this;
        }

        #endregion Constructor

        /// <summary>
        /// Used to dispose off all internal fields and unmanaged allocated resources
        /// </summary>
        private void ReleaseInstance()
        {
            // This has the same effect on the static field as Dispose(true).
            mInstance = null;

        }

        #region IDisposable Members
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                mInstance = null;                
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
