/*
 * Package subclass adding an amount and a key string as inspector fields.
 */
using UnityEngine;

public class ConsumablePackage : Package
{
	public int Amount;

    public string Key = string.Empty;
}
