/*
 * Gives each test its own dynamic model database: a SQLite file in a fresh temp folder, opened
 * through data sources made by the constructor's factory. Create must run first; it makes the
 * file, opens it and adds the data set type the source expects, then leaves Source open. Reopen
 * closes that source and opens the same file through a new one, so a test can check what was
 * saved. Dispose closes any open source and deletes the folder with its file. Set and Get write
 * and read one element field by name and alternative.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain.Tests
{
    /// <summary>
    /// (As in 137's tests.) A dynamic model (of either product) in a SQLite file in the temp folder, made and reopened
    /// through the product's data source as the program does; lengths in metres.
    /// </summary>
    internal sealed class DynamicModel : IDisposable
    {
        /// <summary>
        /// Called for every source, so Reopen never reuses a closed instance.
        /// </summary>
        private readonly Func<DynamicDataSource> newSource;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "108_SyrofenCivilStormCalculationsSWM.Tests-" + Guid.NewGuid().ToString("N"));
        public readonly string FileName;

        public DynamicModel(Func<DynamicDataSource> newSource)
        {
            this.newSource = newSource;
            Directory.CreateDirectory(folder);
            FileName = Path.Combine(folder, "model.sqlite");
        }

        public DynamicDataSource Source { get; private set; }

        public static DynamicModel Garvivik()
        {
            return new DynamicModel(() => new GarvivikDataSource());
        }

        public static DynamicModel Ixsalio()
        {
            return new DynamicModel(() => new IxsalioDataSource());
        }

        public DynamicDomainDataSet Create()
        {
            Source = NewSource();
            Source.Create();
            Source.Open();
            // Schema changes must go between BeginSchemaEdit and EndSchemaEdit, and the source
            // must be open before they start.
            Source.BeginSchemaEdit();
            Source.AddDomainDataSetType(Source.ExpectedDomainDataSetTypeName);
            Source.EndSchemaEdit();
            return Source.DynamicDomainDataSet;
        }

        public DynamicDomainDataSet Reopen()
        {
            // Only Create sets Source, so calling Reopen before Create throws a
            // NullReferenceException.
            Source.Close();
            Source = NewSource();
            Source.Open();
            return Source.DynamicDomainDataSet;
        }

        private DynamicDataSource NewSource()
        {
            DynamicDataSource source = newSource();
            // Every source points at the same SQLite file, which is what lets Reopen see data
            // written through the earlier source.
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, FileName);
            return source;
        }

        /// <summary>
        /// To write, the field is cast to IEditField; a field that does not implement that
        /// interface throws InvalidCastException.
        /// </summary>
        public static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        public static object Get(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id)
        {
            return dataSet.DomainElementManager((int)type).DomainElementField(field, alternative).GetValue(id);
        }

        public void Dispose()
        {
            // The check lets Dispose run after a test that never called Create or has already
            // closed the source. The recursive delete then removes the SQLite file with its
            // folder.
            if (Source != null && Source.IsOpen())
                Source.Close();
            Directory.Delete(folder, true);
        }
    }
}
