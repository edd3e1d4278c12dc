/*
 * Declares the manager of annotation table field elements. It combines list, object list,
 * disconnected element and storage contracts, and adds copying from another object and loading
 * predefined fields from an application description.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Framework.Application;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface ICanvasAnnotationTableFieldElementManager : IObjectListManager,
        IDisconnectedElementManager, IListManager, IStorageAtom, INamable, ICloneable, IStorageElement
    {
        void CopyFrom(object canvasAnnotationTableOptions);
        void LoadPredefinedFields(IApplicationDescription applicationDescription);
    }
}
