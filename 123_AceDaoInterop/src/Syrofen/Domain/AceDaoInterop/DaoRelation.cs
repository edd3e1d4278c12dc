/*
 * Owns one native DAO relation and, once they are asked for, DaoField wrappers for its field
 * pairs. Attributes reads and writes through Module1, and the names come from the relation
 * accessor. Dispose releases the field wrappers before deleting the relation, and repeat calls do
 * nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Domain.DaoInterop
{
	public class DaoRelation:IDisposable
	{	
	#region Constructor

		unsafe internal DaoRelation(CDaoRelation* relation)
		{
			pFields=null;
			pRelation=relation;
		}

		#endregion

		#region IDisposable Implementation

		unsafe protected void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
			// The field wrappers go first so that none of them outlives the relation they were
			// read from.
			if (pFields!=null)
			{
				for (int i=0;i<pFields.Length;i++)
				{
					pFields[i].Dispose();
				}
				pFields=null;
			}
			if(pRelation != null)
			{
				CDaoRelation* temp = pRelation;
				if (temp != null)
				{
					Module1.DeleteDaoRelation(temp, 1u);
				}
				pRelation = null;
			}
		}

		public virtual void Dispose()
		{
			Dispose (true);
		}

		#endregion

		#region Public Methods

		unsafe private DaoField[] pFields;
		unsafe private CDaoRelation* pRelation;

		public int Attributes
		{
			get
			{
				unsafe
				{
					int result = Module1.GetDaoRelationAttributes(pRelation);


					return result;
				}
			}
			set
			{
				unsafe
				{

					
					Module1.SetDaoRelationAttributes(pRelation, value);
				}
			}
		}

		public string Name
		{
			get { unsafe { return Module1.Relation(pRelation)->Name; } }
		}

		/// <summary>
		/// The table on the primary side of the relation.
		/// </summary>
		public string PrimaryTableName
		{
			get { unsafe { return Module1.Relation(pRelation)->Table; } }
		}

		public string ForeignTableName
		{
			get { unsafe { return Module1.Relation(pRelation)->ForeignTable; } }
		}

		/// <summary>
		/// The field pairs of the relation, wrapped once and released with the relation.
		/// </summary>
		public DaoField[] Fields
		{
			get
			{
				unsafe
				{
					// Built on the first read only; later reads return the same array and the same
					// wrappers, so every caller shares these DaoField objects.
					if (pFields == null)
					{
						// FieldCount is read once here, so the array keeps that length for the
						// life of this wrapper.
						pFields = new DaoField[Module1.Relation(pRelation)->FieldCount];
						for (short i = 0; i < pFields.Length; i++)
							pFields[i] = new DaoField(Module1.GetDaoRelationField(pRelation, i));
					}
					return pFields;
				}
			}
		}

		#endregion
	}
}
