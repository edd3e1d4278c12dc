/*
 * Base contract for every data reader here. Load returns an IHmIDToObjectDictionary, and the
 * reader also exposes its modeling element manager and a geometry map.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer
{
    public interface IElementDataReader : IDisposable
    {
        IHmIDToObjectDictionary Load(bool isValidating);
        IModelingElementManager ModelingElementManager
        {
            get;
        }

        IDictionary HmiGeometryMap
        {
            get;
        }
    }
}
