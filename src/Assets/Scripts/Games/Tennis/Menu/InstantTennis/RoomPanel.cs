/*
 * Awake gives each slot widget its position. ShowRoom then gives each widget the matching room
 * slot's player index, or -1 when empty.
 */
using UnityEngine;
using App;

internal class RoomPanel : BKMenuPanel 
{
	public UILabel instructions;
	
	public SlotWidget[] slotWidgets;
	
	protected override void Awake ()
	{
		base.Awake ();
		
		for(int i = 0; i < slotWidgets.Length;++i)
		{
			slotWidgets[i].SetSlotIndex(i);
		}
	}
	
	internal void ShowRoom(RoomSlots a_room)
	{
		for(int i = 0; i < slotWidgets.Length;++i)
		{
			slotWidgets[i].SetSlotIndex(a_room.GetPlayerForSlotIndex(i));
		}
	}
}
