/*
 * Declares the storage side of an engineering library. It covers opening and closing, element IDs
 * with their parent links and kinds, per-element dates, and field values read and written by
 * element ID and field name. It also covers copy, delete, restore and commit. Elements are
 * addressed by an int ID, with GetID and GetGuid converting to and from a Guid. The interface
 * extends IDisposable, so whoever creates a broker owns its disposal.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.LibraryObjects
{
    public interface IEngineeringLibraryDataBroker : IDisposable
    {
        void Open();
        bool IsOpen();
        void Close();
        void Close(bool allowPrompts);
        bool ForceCheckIfAvailable();
        IField Field(string name);
        FieldCollection SupportedFields();
        DateTime GetLibraryDateModified();
        DateTime GetDateModified(int id);
        void SetDateModified(int id, DateTime dateTime);
        int GetCount();
        HmIDCollection GetElementIDs();
        HmIDCollection GetBaseElementIDs();
        HmIDCollection GetChildrenOfElement(int id);
        int GetID(Guid guid);
        int AddEngineeringReference();
        int AddFolder();
        int GetParentID(int id);
        void SetParentID(int id, int parentId);
        LibraryElementType GetLibraryElementType(int id);
        Guid CreateEngineeringLibrary();
        Guid LoadEngineeringLibraryGuid();
        string EngineeringLibraryTypeName { get; }
        Guid GetGuid(int id);
        int Copy(int id);
        bool Exists(int id);
        bool Exists(Guid guid);
        void Delete(int id);
        void Restore(int id);
        void Commit();
        IFieldTypeDataBroker FieldTypeDataBroker { get; }
        object GetValue(int id, string fieldName);
        /// <summary>
        /// Collection-valued fields travel as a DataTable in both directions, unlike the plain
        /// object of GetValue and SetValue.
        /// </summary>
        DataTable GetCollectionValue(int id, string fieldName);
        IDictionary GetValues(string fieldName);
        void SetValue(int id, string fieldName, object value);
        void SetValues(string fieldName, SetValuesOperation operation, object value);
        void SetCollectionValue(int id, string fieldName, DataTable value);
        bool IsEditable { get; }
        bool IsSourceAvailable();
        bool IsEnumerable { get; }
        IMessageQuestionHandler MessageQuestionHandler { get; set; }
    }
}
