/*
 * Fixed-size table of room slots in which null marks a free place. Counts, the first free index
 * and the occupied list are recomputed by scanning the array on each access. Enumeration walks
 * only the occupied slots. SetSlot writes an entry and then raises Changed if anyone subscribed.
 */
using System.Collections.Generic;

using UnityEngine;

namespace App
{
	internal class RoomSlots : ExtraBase
	{
		internal delegate void SlotChangedHandler();
		internal SlotChangedHandler Changed;
		
		protected RoomSlot[] Entries;
		
		internal List<RoomSlot> OccupiedSlots
		{
			get
			{
				List<RoomSlot> conns = new List<RoomSlot>();
				
				foreach(RoomSlot c in Entries)
				{
					if(c != null)
					{
						conns.Add(c);
					}
				}
				 
				return conns;
			}
		}
		
		internal int Capacity
		{
			get{ return Entries.Length;}	
		}
		
		internal int FreeCount
		{
			get{ return Capacity - UsedCount;}
		}
		
		internal bool HasFreeSlot
		{
			get{return UsedCount < Capacity;}
		}
		
		internal int FirstFreeIndex
		{
			get
			{
				for(int i = 0; i < Capacity;++i)
				{
					if(Entries[i] == null)
						return i;
				}
				
				// -1 when every slot is occupied.
				return -1;
			}
		}
		
		internal int UsedCount
		{
			get
			{
				int n = 0;
				for(int i = 0; i < Capacity;++i)
				{
					if(Entries[i] != null)
						n++;
				}
				return n;
			}
		}
		
		#region Constructors
		internal RoomSlots(int count)
		{
			Entries = new RoomSlot[count];
		}
		#endregion
		
		// foreach over the occupied slots only (Entries holds nulls for free ones).
		public IEnumerator<RoomSlot> GetEnumerator()
		{
			return OccupiedSlots.GetEnumerator();
		}
		
		internal RoomSlot GetSlot(int i)
		{
			// Out-of-range indices give null, the same result as a free slot.
			if(i < 0 || i >= Capacity)
				return null;
			return Entries[i];
		}
		
		// A device takes (slot non-null) or leaves (null) the player's slot i.
		internal void SetSlot(int i, RoomSlot slot)
		{
			// Callers must pass an index below Capacity; otherwise the array access throws.
			Entries[i] = slot;
			if(Changed != null)
				Changed();
		}
		
		internal int GetPlayerForSlotIndex(int i)
		{
			RoomSlot slot = GetSlot(i);
			// The occupant's Index, or -1 for a free or out-of-range slot.
			return slot != null ? slot.Index : -1;
		}
	}
}
