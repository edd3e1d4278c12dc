namespace Syrofen.ModelBuilder.BatchImport
{
	using System;
	using System.IO;
	using Syrofen.Framework.Support;

	/// <summary>
	/// Handles using an existing file for import.
	/// </summary>
	public class ExistingModelManager : ModelManagerBase
	{
		/// <summary>
		/// Separate from the base TempFileMover because this one needs the backup settings set
		/// below.
		/// </summary>
		private TempFileMover m_tempFileMover;
		/// <summary>
		/// Stays null until Open succeeds. Save checks it to detect a call made before Open.
		/// </summary>
		private string m_modelPathActual;
		private string m_modelPathNominal;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExistingModelManager"/> class.
		/// </summary>
		/// <param name="modelPath">The model path.</param>
		public ExistingModelManager(string modelPath)
		{
			m_modelPathNominal = modelPath;
			m_modelPathActual = null;
			m_tempFileMover = NewTempFileMover();
		}

		private TempFileMover NewTempFileMover()
		{
			// Keeps up to 10 numbered backups with a "." separator. A unique temporary path keeps
			// two runs from sharing a working copy.
			return new TempFileMover
			{
				AppendBackupCount = true,
				BackupCountSeparator = ".",
				GuaranteeUniqueTemporaryPath = true,
				NewSaved = false,
				PrototypePath = null,
				BackupLevels = 10
			};
		}

		/// <summary>
		/// Saves the model using the temporary file mover.
		/// </summary>
		public override void Save()
		{
			if (m_modelPathActual == null)
			{
				throw new InvalidOperationException("Should have an actual path when saving. Make sure the file was opened");
			}

			// Writes the working copy back to the nominal path through the mover, which applies
			// the backup settings.
			m_tempFileMover.Save(m_modelPathNominal, m_modelPathActual);
		}

		/// <summary>
		/// Opens the model using the temporary file mover.
		/// </summary>
		/// <returns>The temp path of the model for future use.</returns>
		public override string Open()
		{
			if (!File.Exists(m_modelPathNominal))
			{
				throw new FileNotFoundException();
			}

			// From here on, work happens on the temporary copy. The nominal file changes only
			// through Save.
			m_modelPathActual = m_tempFileMover.Open(m_modelPathNominal);

			return m_modelPathActual;
		}

		/// <summary>
		/// Cleans up the temp files.
		/// </summary>
		public override void CleanUp()
		{
			// File.Exists returns false for a null path, so CleanUp is harmless before Open.
			if (File.Exists(m_modelPathActual))
			{
				File.Delete(m_modelPathActual);
			}
		}

		/// <summary>
		/// Gets the type of the model.
		/// </summary>
		public override ModelType ModelType
		{
			get { return ModelType.Existing; }
		}
	}
}
