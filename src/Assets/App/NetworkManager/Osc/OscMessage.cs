using System.Collections;


/// <summary>
/// OSC message class.
/// </summary>
public class OscMessage
{
	/// <summary>The address.</summary>
	public string Address;
	
	/// <summary>The values.</summary>
	public ArrayList Values;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="OscMessage"/> class.
	/// </summary>
	public OscMessage ()
	{
		// Starts empty so values can be added at once; Address stays null.
		this.Values = new ArrayList ();
	}
}
