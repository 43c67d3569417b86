using UnityEngine;

public class TestGameData : AUnlockable
{
    public int Count;

    /// <summary>
    /// Assigns the count, so a repeated unlock overwrites the value instead of adding to it.
    /// </summary>
    internal override void Unlock(int count)
    {
        Count = count;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
