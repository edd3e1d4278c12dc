using System.IO;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Serialization.Xml
{
    /// <summary>
    /// Adds typed overloads to IFormatter; the inherited Serialize(Stream, object) and
    /// Deserialize(Stream) remain, so Deserialize here must differ from the inherited one only by
    /// return type, which C# allows through interface member hiding.
    /// </summary>
    public interface IECSelectionCriteriaXmlFormatter : System.Runtime.Serialization.IFormatter
    {
        /// <summary>
        /// Serializes the input criteria object into Xml output on the target stream.
        /// </summary>
        /// <param name="serializationStream">The target Xml stream</param>
        /// <param name="criteria">The input criteria to serialize</param>
        void Serialize(Stream serializationStream, IECCriteria criteria);

        /// <summary>
        /// Deserializes the input Xml stream into an criteria object.
        /// </summary>
        /// <param name="serializationStream">The source Xml stream</param>
        /// <returns>The deserialized criteria</returns>
        IECCriteria Deserialize(Stream serializationStream);
    }
}
