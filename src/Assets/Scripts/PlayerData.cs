using System;

// Shot and move tuning of a player (scene data).
[Serializable]
internal class PlayerData
{
    public float speedShootFactor;
    public float speedShootFlat;
    public float speedServiceFactor;
    public float speedServiceFlat;
    public float verticalForce;
    public float verticalForceService;
    public float speed;
    public float speedReturnMid;
}
