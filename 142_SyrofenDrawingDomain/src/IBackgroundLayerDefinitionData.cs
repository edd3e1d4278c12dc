/*
 * Gives a background layer a settable Id and a read-only data kind, and requires it to be
 * disposable.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public interface IBackgroundLayerDefinitionData : IBackgoundLayer, IDisposable
    {
        int Id { get; set; }

        EnumBackgoundLayerDefinitionDataType LayerDefinitionDataType { get; }
    }
}
