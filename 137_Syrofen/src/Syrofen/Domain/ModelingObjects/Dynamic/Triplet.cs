/*
 * Groups three objects into one value that compares and hashes by its members, so it can serve as
 * a composite key.
 */
using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class Triplet
	{
		public object First;
		
		public object Second;
		
		public object Third;
		
		/// <summary>
		/// int.MinValue marks the hash as not yet computed. Once computed, the hash is reused, so
		/// later changes to First, Second or Third do not change it.
		/// </summary>
		int hashCode = int.MinValue;
		
		public Triplet(object first, object second, object third)
		{
			this.First = first;
			this.Second = second;
			this.Third = third;
		}
		
		public object FirstValue
		{
			get
			{
				return First;
			}
			set
			{
				First = value;
			}
		}
		
		public object SecondValue
		{
			get
			{
				return Second;
			}
			set
			{
				Second = value;
			}
		}
		
		public object ThirdValue
		{
			get
			{
				return Third;
			}
			set
			{
				Third = value;
			}
		}
		
		public override bool Equals(object obj)
		{
			if ((obj is Triplet))
			{
				Triplet temp = (Triplet)obj;
				return (temp.First.Equals(this.First) && temp.Second.Equals(this.Second) && temp.Third.Equals(this.Third));
			}
			else
			{
				return false;
			}
		}
		
		public override int GetHashCode()
		{
			if (this.hashCode == int.MinValue)
			{
				int firstValue = this.First.GetHashCode();
				int secondValue = this.Second.GetHashCode();
				int thirdValue = this.Third.GetHashCode();
				// (v << 24) >> 24 gives the low byte and (v << 8) >> 24 gives bits 16–23, both
				// sign-extended; for 0x00120034 that is 52 + 18 = 70. Second and Third are both
				// shifted by 16, so swapping them gives the same hash.
				int hashCode1 = ((firstValue << 24) >> 24) + ((firstValue << 8) >> 24);
				int hashCode2 = (((secondValue << 24) >> 24) + ((secondValue << 8) >> 24)) << 16;
				int hashCode3 = (((thirdValue << 24) >> 24) + ((thirdValue << 8) >> 24)) << 16;
				this.hashCode = hashCode1 + hashCode2 + hashCode3;
			}
			return this.hashCode;
		}
	}
}
