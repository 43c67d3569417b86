/*
 * Base room data whose slot table size is read from the static DefaultSlotCount at construction.
 */
namespace App
{
	internal abstract class RoomBase : DataItem
	{
		internal static int DefaultSlotCount = 2;
		
		internal RoomSlots Slots;
		
		internal RoomBase()
		{
			Slots = new RoomSlots(DefaultSlotCount);
		}
	}
}
