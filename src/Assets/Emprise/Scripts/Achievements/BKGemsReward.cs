/*
 * Reward that holds a gem amount and labels itself with it.
 */
using UnityEngine;

class BKGemsReward : ABKReward
{
	public int gemsToCredit = 10;

	internal override void GrantReward(BasicAchievement achievement)
	{

	}

	public override string ToString ()
	{
		// N0 adds digit grouping with no decimals, e.g. 1500 shows as "1,500 gems" under en-US.
		return string.Format ("{0:N0} gems", gemsToCredit);
	}
}
