/*
 * Declares the handler delegates and two message helpers. OscMessageArgs reads a received
 * OscMessage's Values by position, turning a missing or null entry into an empty string and a
 * non-numeric one into 0. OscPayload builds the outgoing text line: address, sender IP, then each
 * argument with spaces swapped for underscores, so every value stays one space-separated token.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace App
{
	internal delegate void AddressHandler(OscMessageArgs args);

	internal delegate void BoolChangedHandler(bool value);

	internal enum MovementKind
	{
	}

	internal enum DirectionKind
	{
	}

	// One received OSC message as seen by an address handler: Values[0] is the sender's IP.
	internal class OscMessageArgs
	{
		internal OscMessage Message;

		internal OscMessageArgs(OscMessage message)
		{
			Message = message;
		}

		internal string SenderIp
		{
			get { return (Message.Values.Count > 0 && Message.Values[0] != null) ? Message.Values[0].ToString() : string.Empty; }
		}

		internal string GetString(int i)
		{
			return (i < Message.Values.Count && Message.Values[i] != null) ? System.Convert.ToString(Message.Values[i], CultureInfo.InvariantCulture) : string.Empty;
		}

		internal int GetInt(int i)
		{
			int result;
			// A failed parse leaves result at 0, so "12x" or a missing index reads as 0 rather
			// than throwing.
			int.TryParse(GetString(i), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
			return result;
		}

		internal float GetFloat(int i)
		{
			float result;
			float.TryParse(GetString(i), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
			return result;
		}
	}

	// An outgoing message: address and arguments, written as the text line Osc.StringToOscMessage reads.
	internal class OscPayload
	{
		internal string Address;
		internal object[] Args;

		internal OscPayload(string address, params object[] args)
		{
			Address = address;
			Args = args ?? new object[0];
		}

		internal string ToMessageString(string senderIp)
		{
			StringBuilder sb = new StringBuilder(Address);
			// An empty sender becomes "-" so the IP slot is never dropped; for example, address
			// "/a" with arguments "left hand" and 2 and no sender gives "/a - left_hand 2".
			sb.Append(' ').Append(string.IsNullOrEmpty(senderIp) ? "-" : senderIp);
			foreach (object arg in Args)
			{
				string s = System.Convert.ToString(arg, CultureInfo.InvariantCulture);
				sb.Append(' ').Append(s.Replace(' ', '_'));
			}
			return sb.ToString();
		}
	}
}
