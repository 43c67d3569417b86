namespace App
{
	/// <summary>
	/// State of the match setup.
	/// </summary>
	internal enum ERadioState
	{
		/// <summary>
		/// The only member; as value 0 it is also the default of an unset field.
		/// </summary>
		Ready
	}
}
