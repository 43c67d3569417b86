namespace App
{
	/// <summary>
	/// Base of the game-design data a match setup refers to.
	/// </summary>
	internal abstract class AGameDesignDatas
	{
	}
}
