/*
 * Room slot occupant with an index, a ready flag and a label; the parameterless constructor sets
 * index -1.
 */
namespace App
{
	internal class RoomSlot : ExtraBase
	{
		internal int Index;
		
		internal bool IsReady;
		
		internal string Label = string.Empty;
		
		internal RoomSlot()
		{
			Label = string.Empty;
			Index = -1;
		}
		
		internal RoomSlot(int index, string label)
		{
			Label = label;
			Index = index;
		}
	}
}
