namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    
    /// <summary>
    /// Represents extended behavior on Texture Streams
    /// </summary>
    /// <remarks>Deprecated functionality.</remarks>
    public interface IECTextureStorageSession : IECRelationalStorageSession
    {
        /// <summary>
        /// Gets the texture by its ID
        /// </summary>
        /// <param name="identifier">An identifier for the texture.</param>
        /// <returns>Texture data for the identifier.</returns>
        Object GetTextureById(string identifier);

        /// <summary>
        /// Update the texture that related to the given identifier with the given data.
        /// </summary>
        /// <param name="identifier">An identifier that identifies the texture</param>
        /// <param name="nativeValue">The texture data.</param>
        void UpdateTextureById(string identifier, object nativeValue);
    }
}
