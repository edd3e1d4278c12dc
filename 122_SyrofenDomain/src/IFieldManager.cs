using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Manages field object artifacts.
   /// </summary>
   public interface IFieldManager
   {
      /// <summary>
      /// Get the domain data set associated with this field manager.
      /// </summary>
      IDomainDataSet DomainDataSet { get; }

      /// <summary>
      /// Get a modeling element field by name, type, and element type unique identifier.
      /// </summary>
      /// <param name="name">Field name</param>
      /// <param name="type">Modeling element type</param>
      /// <param name="elementTypeID">Element type unique identifier</param>
      /// <returns>Returns a modeling element field object.</returns>
      IField ModelingElementField(string name, ModelingElementType type, int elementTypeID);

      /// <summary>
      /// Get a FieldCollection of the modeling element fields for the argument element type.
      /// </summary>
      /// <param name="type">Modeling element type.</param>
      /// <param name="elementTypeID">Element type unique identifier.</param>
      /// <returns>Return modeling element FieldCollection.</returns>
      FieldCollection ModelingElementFields(ModelingElementType type, int elementTypeID);
      /// <summary>
      /// Get the FieldCollection of support element fields.
      /// </summary>
      /// <param name="supportElementTypeID">Support element type unique identifier.</param>
      /// <returns>A FieldCollection.</returns>
      FieldCollection SupportElementFields(int supportElementTypeID);
      /// <summary>
      /// Get a field from a support element type by field name and an integer type of 
      /// unique identifier.
      /// </summary>
      /// <param name="name">Field name.</param>
      /// <param name="supportElementTypeID">Support element type unique identifier.</param>
      /// <returns>A field object.</returns>
      IField SupportElementField(string name, int supportElementTypeID);

      /// <summary>
      /// Same lookup as the overload above, with the support element type given by name instead of
      /// by ID.
      /// </summary>
      IField SupportElementField(string name, string supportElementTypeName);

      /// <summary>
      /// Get a field from a domain element by field name and an integer type of 
      /// unique identifier.
      /// </summary>
      /// <param name="name">Field name.</param>
      /// <param name="domainElementTypeID">Domain element type unique identifier.</param>
      /// <returns>A field object.</returns>
      IField DomainElementField(string name, int domainElementTypeID);

      /// <summary>
      /// Same lookup as the ID overload above, with the domain element type given by name.
      /// </summary>
      IField DomainElementField(string name, string domainElementTypeName);
      /// <summary>
      /// Get a DomainElementField object.
      /// </summary>
      /// <param name="name">Field name.</param>
      /// <param name="alternativeTypeID">Alternative type unique identifier.</param>
      /// <param name="domainElementTypeID">Domain element type unique identifier.</param>
      /// <returns>A DomainElementField object.</returns>
      IField DomainElementField(string name, int alternativeTypeID, int domainElementTypeID);
      /// <summary>
      /// Name-based form of the alternative-type and domain-element-type lookup above. Both names
      /// must identify types that exist in the data set.
      /// </summary>
      IField DomainElementField(string name, string alternativeTypeName, string domainElementTypeName);
      /// <summary>
      /// Get an AlternativeField object.
      /// </summary>
      /// <param name="name">Field name.</param>
      /// <param name="alternativeTypeID">Alternative type unique identifier.</param>
      /// <param name="domainElementTypeID">Domain element type unique identifier.</param>
      /// <param name="alternativeID">Alternative unique identifier.</param>
      /// <returns>An AlternativeField object.</returns>
      IField AlternativeField(string name, int alternativeTypeID, int domainElementTypeID, int alternativeID = 0);
      /// <summary>
      /// Name-based form of AlternativeField. The alternative itself is still given by its integer
      /// ID.
      /// </summary>
      IField AlternativeField(string name, string alternativeTypeName, string domainElementTypeName, int alternativeID = 0);
      /// <summary>
      /// Get a system record field.
      /// </summary>
      /// <param name="name">Field name.</param>
      /// <param name="alternativeTypeID">Alternative type unique identifier.</param>
      /// <returns>A system record field object.</returns>
      IField SystemRecordField(string name, int alternativeTypeID);
      /// <summary>
      /// Name-based form of SystemRecordField, with the alternative type given by name.
      /// </summary>
      IField SystemRecordField(string name, string alternativeTypeName);
      /// <summary>
      /// Get a FieldCollection of system record fields by alternative type unique identifier.
      /// </summary>
      /// <param name="alternativeTypeID">Alternative type unique identifier.</param>
      /// <returns>Returns a FieldCollection object.</returns>
      FieldCollection SystemRecordFields(int alternativeTypeID);
      /// <summary>
      /// Gets a FieldCollection of alternative fields by element type, element type unique identifier,
      /// and alternative unique identifier.  Also available is the ability to auto create an 
      /// alternative record.
      /// </summary>
      /// <param name="alternativeTypeID">Alternative type unique identifier.</param>
      /// <param name="domainElementTypeID">Domain element unique identifier.</param>
      /// <param name="alternativeID">Alternative unique identifier.</param>
      /// <returns>Returns a FieldCollection object.</returns>
      FieldCollection AlternativeFields(int alternativeTypeID, int domainElementTypeID, int alternativeID);
      /// <summary>
      /// Gets a FieldCollection of alternative fields by element type, and 
      /// scenario unique identifier.  Also available is the ability to auto create an 
      /// scenario record.
      /// </summary>
      /// <param name="domainElementTypeID">Element unique identifier.</param>
      /// <param name="scenarioID">Scenario unique identifier.</param>
      /// <returns>Returns a FieldCollection object.</returns>
      FieldCollection AlternativeFields(int domainElementTypeID, int scenarioID);
      /// <summary>
      /// Get a result field.
      /// </summary>
      /// <param name="name">Field name.</param>
      /// <param name="numericalEngineType">Numerical engine type name this field is associated with.</param>
      /// <param name="resultRecordTypeName">Result record type name this field is associated with.</param>
      /// <returns>A result field object.</returns>
      IField ResultField(string name, string numericalEngineType, string resultRecordTypeName);
      /// <summary>
      /// Get a FieldCollection of domain element fields by element name, alternative type unique identifier,
      /// and element type unique identifier.  Also available is the ability to auto create an 
      /// alternative record.
      /// </summary>
      /// <param name="alternativeTypeID">Alternative type unique identifier.</param>
      /// <param name="domainElementTypeID">Element unique identifier.</param>
      /// <returns>Returns a FieldCollection object.</returns>
      FieldCollection DomainElementFields(int alternativeTypeID, int domainElementTypeID);
      /// <summary>
      /// Domain element fields for the element type alone, without an alternative type. Use the
      /// two-argument overload to narrow the result to one alternative type.
      /// </summary>
      FieldCollection DomainElementFields(int domainElementTypeID);
      /// <summary>
      /// Get result fields associated with a particular engine, result record, and domain element type.
      /// </summary>
      /// <param name="numericalEngineTypeName">The numerical engine type name.</param>
      /// <param name="resultRecordTypeName">The result record type name.</param>
      /// <param name="domainElementTypeID">The domain element type unique identifier.</param>
      /// <returns>A collection of IField objects.</returns>
      FieldCollection ResultFields(string numericalEngineTypeName, string resultRecordTypeName, int domainElementTypeID);
      /// <summary>
      /// Get scenario result fields associated with a particular engine.
      /// </summary>
      /// <param name="numericalEngineTypeName">The numerical engine type name.</param>
      /// <returns>A collection of scenario IField objects.</returns>
      FieldCollection ScenarioResultFields(string numericalEngineTypeName);

      /// <summary>
      /// Get a domain data set field by unique identifier or domain data set type.
      /// </summary>
      /// <param name="name">Field name.</param>
      /// <returns>A field object.</returns>
      IField DomainDataSetField(string name);
   }
}
