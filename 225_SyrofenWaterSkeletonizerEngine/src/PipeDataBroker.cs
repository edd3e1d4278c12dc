/*
 * Reads and writes pipe records in the data set through typed fields bound by InitializeFields in
 * the constructor. Most setters cast a field to an edit field and store one value for one pipe ID.
 * A few combine steps, such as setting the user-defined length flag with the length, marking new
 * pipes active, or choosing the roughness field by the roughnessType given at construction.
 * Material names come from materialDic by index, and pipe creation and deletion go through the
 * pipe element manager.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class PipeDataBroker
	{
		private IDomainDataSet dataSet;
		private IDomainElementManager pipeManager;
		private IField diameterField;
		private IField startNodeIDField;
		private IField stopNodeIDField;
		private IField compositeMinorLossesField;
		private IField specifyLocalBulkReactionRateField;
		private IField bulkReactionRateField;
		private IField specifyLocalWallReactionRateField;
		private IField wallReactionRateField;
		private IField waveSpeedField;
		private IField isUserDefinedLengthField;
		private IField userDefinedLengthField;
		private IField scaledLengthField;
		private IField darcyWeisbachEField;
		private IField pipeManningsField;
		private IField pipeHazenWilliamsCField;
		private IField hasCheckValveField;
		private IField pipeMaterialField;
		private IField installationYearField;
		private IField isActiveField;
		private IGeometryPolylineField geometryPolylineField;
		private IField pipeStatusField;
		/// <summary>
		/// Selects which field SetRoughness writes: 0 Darcy-Weisbach, 1 Hazen-Williams, 2
		/// Manning's; any other value makes SetRoughness throw.
		/// </summary>
		private int roughnessType;

      private IField noteField;
      private IField labelField;
      private IField zoneIdField;
      // Utility
      private int materialIndex;
      private int noneSelectedIndex;
      /// <summary>
      /// Both tables start empty in the constructor; GetMaterialFromMaterialIndex looks names up by
      /// integer index in materialDic.
      /// </summary>
      private System.Collections.Hashtable lowCaseMaterialDic;
      private System.Collections.Hashtable materialDic;
      private int zoneId;


		/// <summary>
		/// The counters and tables are set after InitializeFields, so any value it gave them is
		/// overwritten here.
		/// </summary>
		public PipeDataBroker(IDomainDataSet dataSet, int roughnessType)
		{
			this.dataSet = dataSet;
			this.roughnessType = roughnessType;
			InitializeFields();
         materialIndex = 0;
			noneSelectedIndex = 0;
			lowCaseMaterialDic = new System.Collections.Hashtable();
			materialDic = new System.Collections.Hashtable();
		}



		/// <summary>
		/// Uses the lazily resolved manager, so deletion works even when pipeManager was not yet
		/// assigned.
		/// </summary>
		internal void DeletePipe(int id)
		{
			IListManager listMan = PipeManager();
			listMan.Delete(id);
		}

		/// <summary>
		/// New pipes are explicitly marked active right after creation.
		/// </summary>
		internal int AddPipe()
		{
			int id = pipeManager.Add();
			((IEditField)isActiveField).SetValue(id, true);
			return id;
		}

		internal void SetPipeDiameter(int id, double diameter)
		{
			((IEditField)diameterField).SetValue(id, diameter);
		}

		/// <summary>
		/// Sets the user-defined flag together with the length so both always change as a pair.
		/// </summary>
		internal void SetPipeLength(int id, double length)
		{
			((IEditField)isUserDefinedLengthField).SetValue(id, true);
			((IEditField)userDefinedLengthField).SetValue(id, length);
		}

		internal void SetDarcyWeisbachE(int id, double darcyWeisbachE)
		{
			((IEditField)darcyWeisbachEField).SetValue(id, darcyWeisbachE);
		}

		internal void SetPipeMannings(int id, double pipeMannings)
		{
			((IEditField)pipeManningsField).SetValue(id, pipeMannings);
		}

		internal void SetPipeHazenWilliamC(int id, double pipeHazenWilliamC)
		{
			((IEditField)pipeHazenWilliamsCField).SetValue(id, pipeHazenWilliamC);
		}

		internal GeometryPoint[] GetPipeGeometryPoints(int id)
		{
			return this.geometryPolylineField.GetPoints(id);
		}

		internal void SetPipeGeometryPoints(int id, GeometryPoint[] points)
		{
			this.geometryPolylineField.SetPoints(id, points);
		}

		internal void SetPipeStartNodeId(int id, int startNodeId)
		{
			((IEditField)startNodeIDField).SetValue(id, startNodeId);
		}

		internal void SetPipeStopNodeId(int id, int stopNodeId)
		{
			((IEditField)stopNodeIDField).SetValue(id, stopNodeId);
		}

		internal void SetCompositeMinorLoss(int id, double minorLoss)
		{
			((IEditField)compositeMinorLossesField).SetValue(id, minorLoss);
		}

		internal void SetHasCheckValve(int id, bool hasCheckValve)
		{
			((IEditField)hasCheckValveField).SetValue(id, hasCheckValve);
		}

		/// <summary>
		/// A negative material ID stores an empty material name; an index missing from materialDic
		/// also yields an empty name through GetMaterialFromMaterialIndex.
		/// </summary>
		internal void SetPipeMaterialId(int id, int materialId)
		{
			string materialName;

			if (materialId < 0)
			{
				materialName = "";
			}
			else
			{
				materialName = this.GetMaterialFromMaterialIndex(materialId);
			}

			((IEditField)pipeMaterialField).SetValue(id, materialName);
		}

		internal void SetInstallationYear(int id, int installationYear)
		{
			((IEditField)installationYearField).SetValue(id, installationYear);
		}

		/// <summary>
		/// Example: with roughnessType 1, SetRoughness(5, 130.0) writes 130.0 to the Hazen-Williams
		/// C field of pipe 5, leaving the other roughness fields untouched.
		/// </summary>
		internal void SetRoughness(int id, double roughness)
		{
			switch (roughnessType)
			{
				case 0:
					((IEditField)darcyWeisbachEField).SetValue(id, roughness);
					break;
				case 1:
					((IEditField)pipeHazenWilliamsCField).SetValue(id, roughness);
					break;
				case 2:
					((IEditField)pipeManningsField).SetValue(id, roughness);
					break;
				default:
					throw new Exception("Pipe roughness type is not correct");
			}
		}

		internal void SetBulkReactionRate(int id, double bulkRate)
		{
			((IEditField)bulkReactionRateField).SetValue(id, bulkRate);
		}

		internal void SetWallReactionRate(int id, double wallRate)
		{
			((IEditField)wallReactionRateField).SetValue(id, wallRate);
		}

		internal void SetNotes(int id, string notes)
		{
			((IEditField)noteField).SetValue(id, notes);
		}

		internal void SetLabel(int id, string label)
		{
			((IEditField)labelField).SetValue(id, label);
		}

		/// <summary>
		/// Returns null when the stored value is not a string.
		/// </summary>
		internal string GetLabel(int id)
		{
			return labelField.GetValue(id) as string;
		}

		internal string GetNotes(int id)
		{
			return noteField.GetValue(id) as string;
		}

		internal void SetSpecifyLocalBulkReactionRate(int id, bool specifyLocalBulkRate)
		{
			((IEditField)specifyLocalBulkReactionRateField).SetValue(id, specifyLocalBulkRate);
		}

		internal void SetSpecifyLocalWallReactionRate(int id, bool specifyLocalWallRate)
		{
			((IEditField)specifyLocalWallReactionRateField).SetValue(id, specifyLocalWallRate);
		}

		internal void SetWaveSpeed(int id, double waveSpeed)
		{
			((IEditField)waveSpeedField).SetValue(id, waveSpeed);
		}

      /// <summary>
      /// Only positive zone IDs are written; zero or a negative value leaves the pipe's current
      /// zone as it is.
      /// </summary>
      internal void SetZoneId(int pipeId, int zoneId)
      {
         if (zoneId > 0)
         {
            ((IEditField)zoneIdField).SetValue(pipeId, zoneId);
         }
      }

		internal bool Contains(int pipeId)
		{
			return pipeManager.Exists(pipeId);
		}

		/// <summary>
		/// Looks up the manager by name on first use and caches it in pipeManager.
		/// </summary>
		private IDomainElementManager PipeManager()
		{
			if (pipeManager == null)
			{
				pipeManager = dataSet.DomainElementManager("IdahoPipe");
			}
			return pipeManager;
		}

		/// <summary>
		/// Returns the stored name, null if that entry is not a string, or an empty string when the
		/// index is absent.
		/// </summary>
		private string GetMaterialFromMaterialIndex(int materialIndex)
		{
			if (materialDic.Contains(materialIndex))
			{
				return materialDic[materialIndex] as string;
			}
			else
			{
				return "";
			}
		}
	}
}
