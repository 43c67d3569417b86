using UnityEngine;

/// <summary>
/// Networked match service: shows on which side the serve instruction applies.
/// </summary>
internal class MultiServicePanel : BKPanel
{
	public GameObject playerServeGroup;
	public GameObject opponentServeGroup;

	internal void Initialize(bool serverIsPlayer)
	{
		playerServeGroup.SetActive(serverIsPlayer);
		opponentServeGroup.SetActive(!serverIsPlayer);
	}
}
