/*
 * Tracks an index, counting each time it is set to exactly one more.
 */
namespace App
{
	internal struct SequenceTracker
	{
		internal bool[] Flags;
		private int index;
		private int streak;

		internal int Index
		{
			get
			{
				return index;
			}
			set
			{
				// Jumps or repeats leave the streak unchanged.
				if (value == index + 1)
				{
					streak++;
				}
				index = value;
			}
		}

		internal int Streak
		{
			get
			{
				return streak;
			}
			set
			{
				streak = value;
			}
		}
	}
}
