/*
 * Declares storable, cloneable annotation table options that hold only the table's visibility,
 * plus CopyFrom from an untyped object.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface ICanvasAnnotationTableOptions : IStorageAtom, INamable, ICloneable
    {
        bool IsAnnotationTableVisible
        { 
            get; 
            set; 
        }
        
        void CopyFrom(object canvasAnnotationTableOptions);
    }
}
