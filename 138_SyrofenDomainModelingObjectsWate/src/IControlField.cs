/*
 * Field contract that is disposable and also exposes a parameterless Flush operation.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public interface IControlField : IDisposable
    {
        #region Methods
        void Flush();
        #endregion
    }
}
