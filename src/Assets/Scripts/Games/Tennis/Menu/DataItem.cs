namespace App
{
	// Base of the menu data records (rooms).
	internal abstract class DataItem
	{
	}
}
