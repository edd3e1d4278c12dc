/*
 * Describes a CAD file as a vector data set with an open or closed state and record navigation.
 * Open, Close and IsOpen manage the state. MoveFirst, MoveNext and MovePrevious step through
 * records, while EntityType, Fields and GeometryData report attributes and shape.
 */
using System;

namespace Syrofen.Support.Cad
{
    public interface ICADFileDataSet:IVectorFileDataSet , IDisposable
    {
        #region Properties
        CADEntityType EntityType
        {
            get;
        }
        ICADFieldCollection Fields
        {
            get;
        }
        /// <summary>
        /// Returned as the base geometry interface, which carries its own EntityType.
        /// </summary>
        ICADGeometryData GeometryData
        {
            get;
        }

        bool IsOpen
        {
            get;
        }

        #endregion
        
        #region Methods

        void MoveFirst();

        void MoveNext();

        void MovePrevious();

        void Open();

        void Close();

        #endregion

    }

}
