/*
 * Parses the tag text produced by TinyXmlWriter back into typed values. The constructor reads a
 * file or a given string, runs it through App.TextCodec.Decode and, when the result starts with
 * the marker, decompresses the rest, leaving plain tag text in mInputString. Read walks that text
 * one tag at a time from mCurrentPosition, setting currentTag, isOpenTag and, for opening tags,
 * currentValue. The typed Read* methods share the firstTime flag: true means the current tag is
 * used up and the next call must advance; false means a probe missed and the next call looks at
 * the same tag again, so callers can try optional fields in order.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class TinyXmlReader
{
    private const string ProtectStringStarter = "[CPR]";

    private int mCurrentPosition;
    private string mInputString = string.Empty;
    private bool firstTime = true;

    internal bool isOpenTag;

    internal string currentTag = string.Empty;
    internal string currentValue = string.Empty;

    /// <summary>
    /// With BufferMode false, inputString is a file path and its lines are appended with their line
    /// breaks dropped; with true, it is the text itself. Dropping breaks leaves tag boundaries
    /// intact and Read trims values, but a value spread over several lines comes back joined with
    /// nothing between.
    /// </summary>
    public TinyXmlReader(string inputString, bool BufferMode)
    {
        mInputString = string.Empty;
        string temp = string.Empty;
        if (!BufferMode)
        {
            StreamReader SR = new StreamReader(inputString);
            string S = SR.ReadLine();
            while (S != null)
            {
                temp += S;
                S = SR.ReadLine();
            }
            SR.Close();
        }
        else
        {
            temp = inputString;
        }

        // Decoding comes first because TinyXmlWriter.Flush applies TextCodec.Encode last, after
        // any compression.
        temp = App.TextCodec.Decode(temp);

        // The writer adds this marker only when flushed with compress set; unmarked text passes
        // straight through.
        if (temp.StartsWith(ProtectStringStarter))
        {
            temp = temp.Remove(0, ProtectStringStarter.Length);
            // Latin1 maps each character 0 to 255 to one byte, undoing the writer's
            // byte-to-character step before the bytes are decompressed and read as UTF-8.
            byte[] bm = Encoding.Latin1.GetBytes(temp);
            bm = App.DataCompressor.Decompress(bm);
            temp = Encoding.UTF8.GetString(bm);
        }
        
        mInputString = temp;
    }

    /// <summary>
    /// Linear scan for c from startIndex to the end; returns -1 when c is absent or startIndex is
    /// already past the end.
    /// </summary>
    private int FirstIndexOf(char c, int startIndex)
    {
        for (int i = startIndex; i < mInputString.Length; i++)
        {
            if (mInputString[i] == c)
            {
                return i;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// Advances to the next tag and returns true if one was found. Trace with
    /// "&lt;a&gt;5&lt;/a&gt;" from position 0: '&lt;' at 0, cursor 1, '&gt;' at 2, tag "a", cursor
    /// 2, next '&lt;' at 4, value "5". The next call finds '&lt;' at 4, reads "/a", clears
    /// isOpenTag and stores "a".
    /// </summary>
    protected bool Read()
    {
        // position of '<'
        if (mCurrentPosition > -1)
        {
            // Once the position becomes -1 it is never searched again, so every later call returns
            // false at once.
            mCurrentPosition = mInputString.IndexOf("<",mCurrentPosition);
        }
        if(mCurrentPosition == -1)
        {
            currentTag = string.Empty;
            return false; // No more tags...
        }

        // Move cursor after '<'
        ++mCurrentPosition;

        // position of closing tag markup (before data for closing tags!)
        int i = FirstIndexOf('>', mCurrentPosition);

        // position of possible data
        int j = FirstIndexOf(' ', mCurrentPosition);

        // The name ends at the first space or '>', whichever comes first, so "<a b>" gives the
        // name "a" and the rest up to '>' is skipped.
        if (j == -1 || i < j)
        {
            j = i;
        }

        // A '<' with no later '>' ends reading with an empty tag; the cursor stays just after that
        // '<' rather than at -1.
        if (i == -1)
        {
            currentTag = string.Empty;
            return false; // No more tags?
        }

        // Extract tag name
        currentTag = mInputString.Substring(mCurrentPosition, j - mCurrentPosition);

        //Stop Reading after '>'
        mCurrentPosition = i;

        // Check if is tag opening or closing...
        if (currentTag.StartsWith("/"))
        {
            // Closing tags keep the previous currentValue; only opening tags replace it.
            isOpenTag = false;
            currentTag = currentTag.Remove(0, 1);
        }
        else
        {
            isOpenTag = true;
        }

        // If it's an opening tag, read data before next tag
        if(isOpenTag)
        {
            // The value is the trimmed text between this '>' and the next '<'. If no '<' follows,
            // the method returns false although currentTag and isOpenTag already describe this
            // tag.
            int k = mInputString.IndexOf("<",mCurrentPosition);
            if(k == -1)
            {
                // No more data, error!
                return false;
            }

            currentValue = mInputString.Substring(mCurrentPosition + 1, k - mCurrentPosition - 1);
            currentValue = currentValue.Trim();

        }

        return true; // Found new tag
    }

    /**
     * Read the next tag.
     * Return false when it is the closing ending tag
     * or when there is nothing more to read.
     */
    protected bool ReadUntil(string endingTag)
    {
        // Always advances exactly one tag and leaves firstTime unchanged; Read's own false result
        // is passed through, and an opening tag named endingTag still yields true.
        bool result = Read();

        if(currentTag == endingTag)
        {
            if(!isOpenTag)
            {
                result = false;
            }
        }

        return result;
    }

    /// <summary>
    /// Checks whether the current tag, read first if firstTime is set, opens node. A match sets
    /// firstTime so the next call steps into the first child, and nothing past the opening tag is
    /// consumed; a miss keeps the tag for the next probe.
    /// </summary>
    internal bool MatchTag(string node)
    {
        if(firstTime)
        {
            Read();
        }

        if (currentTag.CompareTo(node) == 0 && isOpenTag)
        {
            firstTime = true;
            return true;
        }
        else
        {
            firstTime = false;
            return false;
        }
    }
    
    internal bool ReachedEnd(string node)
    {
        // Reads one tag regardless of firstTime and does not update it, so the tag read here is
        // what the next Read* call examines only when firstTime is false.
        bool result = !ReadUntil(node);

        if (result)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    internal bool ReadString(string node, out string anode)
    {
        // The value readers share one pattern: step if firstTime is set, accept only an opening
        // tag named node, copy its currentValue, then call ReadUntil to consume the matching
        // closing tag, leaving firstTime true. A mismatch, including node's own closing tag,
        // returns false with a default output and leaves the tag unconsumed.
        if(firstTime)
        {
            Read();
        }
        
        string temp = String.Empty;

        if (currentTag.CompareTo(node) == 0)
        {
            if (isOpenTag)
            {
                firstTime = true;
                temp += currentValue;
            }
            else
            {
                firstTime = false;
                anode = string.Empty;
                return false;
            }
        }
        else
        {
            firstTime = false;
            anode = string.Empty;
            return false;
        }
        
        anode = temp;
        
        // This consumes the closing tag; its result is ignored, so the method returns true
        // whatever tag is read here.
        ReadUntil(node);
        return true;
    }

    internal bool ReadInt(string node, out int anode)
    {
        if (firstTime)
        {
            Read();
        }

        string temp = String.Empty;

        if (currentTag.CompareTo(node) == 0 && isOpenTag)
        {
            firstTime = true;
            temp += currentValue;
        }
        else
        {
            firstTime = false;
            anode = 0;
            return false;
        }

        ReadUntil(node);
        // Parsing happens after the closing tag is consumed, so a value such as "12a" still moves
        // past the element but returns false with anode 0.
        return System.Int32.TryParse(temp, out anode);
    }

	internal bool ReadLong(string node, out long anode)
    {
        if (firstTime)
        {
            Read();
        }
		
        string temp = String.Empty;

        if (currentTag.CompareTo(node) == 0 && isOpenTag)
        {
            firstTime = true;
            temp += currentValue;
        }
        else
        {
            firstTime = false;
            anode = 0;
            return false;
        }

        ReadUntil(node);
        return System.Int64.TryParse(temp, out anode);
    }

    internal bool ReadFloat(string node, out float anode)
    {
        if (firstTime)
        {
            Read();
        }
		
        string temp = String.Empty;
		
        if (currentTag.CompareTo(node) == 0 && isOpenTag)
        {
			firstTime = true;
            temp += currentValue;
        }
        else
        {
			firstTime = false;
            anode = 0f;
            return false;
        }

		ReadUntil(node);
		// Parsing follows the current culture, as does the float-to-text step in TinyXmlWriter.
		return System.Single.TryParse(temp, out anode);
	}

	internal bool ReadBool(string node, out bool anode)
    {
        if (firstTime)
        {
            Read();
        }
		
        string temp = String.Empty;
		
        if (currentTag.CompareTo(node) == 0)
        {
            if (isOpenTag)
            {
                firstTime = true;
                temp += currentValue;
            }
            else
            {
                firstTime = false;
                anode = false;
                return false;
            }
        }
        else
        {
            firstTime = false;
            anode = false;
            return false;
        }

		int val = 0;
		bool result = Int32.TryParse(temp, out val);
        // Only the integer 1 gives true; 0, 2 or unparsable text such as "true" give false, and
        // unparsable text also makes the method return false. WriteBool writes 1 or 0 to match.
        anode = val == 1 ? true : false;
		
        ReadUntil(node);
		return result;
    }

    internal bool ReadVector3(string node, out Vector3 anode)
    {
        if (firstTime) Read();
        
        string temp = String.Empty;

        if (currentTag.CompareTo(node) == 0)
        {
            if (isOpenTag)
            {
                firstTime = true;
                temp += currentValue;
            }
            else
            {
                firstTime = false;
                anode = Vector3.zero;
                return false;
            }
        }
        else
        {
            firstTime = false;
            anode = Vector3.zero;
            return false;
        }
        
        anode = Vector3.zero;

        // Children are read in the order v3x, v3y, v3z that WriteVector3 emits; each ReadFloat
        // advances by itself because the match above left firstTime true. The first missing or
        // unparsable child stops the chain, leaving later components at zero.
        bool result = ReadFloat("v3x", out anode.x);

        if (result)
        {
            result = ReadFloat("v3y", out anode.y);

            if (result)
            {
                result = ReadFloat("v3z", out anode.z);
            }
        }

        // Consumes the closing tag once all three children have been read, so the next call starts
        // after the vector.
        ReadUntil(node);
        return result;
    }

    /// <summary>
    /// Same layout as ReadVector3 with a fourth child v4w; a closing tag named node is treated like
    /// any other mismatch.
    /// </summary>
    internal bool ReadVector4(string node, out Vector4 anode)
    {
        if(firstTime)
        {
            Read();
        }

        string temp = String.Empty;

        if (currentTag.CompareTo(node) == 0 && isOpenTag)
        {
            firstTime = true;
            temp += currentValue;
        }
        else
        {
            firstTime = false;
            anode = Vector4.zero;
            return false;
        }
        anode = Vector4.zero;

        bool result = ReadFloat("v4x", out anode.x);
        if (result)
        {
            result = ReadFloat("v4y", out anode.y);
            
            if (result)
            {
                result = ReadFloat("v4z", out anode.z);

                if (result)
                {
                    result = ReadFloat("v4w", out anode.w);
                }
            }
        }

        ReadUntil(node);
        return result;
    }

    /// <summary>
    /// Components are read in the order cr, cg, cb, ca starting from Color.black, so if cr parses
    /// and cg fails the result is (r, 0, 0, 1).
    /// </summary>
    internal bool ReadColor(string node, out Color anode)
    {
        if (firstTime)
        {
            Read();
        }
        
        string temp = String.Empty;
        
        if (currentTag.CompareTo(node) == 0 && isOpenTag)
        {
            firstTime = true;
            temp += currentValue;
        }
        else
        {
            firstTime = false;
            anode = Color.black;
            return false;
        }
        anode = Color.black;

        bool result = ReadFloat("cr", out anode.r);

        if (result)
        {
            result = ReadFloat("cg", out anode.g);
            
            if (result)
            {
                result = ReadFloat("cb", out anode.b);
                
                if (result)
                {
                    result = ReadFloat("ca", out anode.a);
                }
            }
        }
        
        ReadUntil(node);
        return result;
	}
    
    internal bool ReadQuaternion(string node, out Quaternion anode)
    {
        if (firstTime) Read();

        string temp = String.Empty;

        if (currentTag.CompareTo(node) == 0)
        {
            if (isOpenTag)
            {
                firstTime = true;
                temp += currentValue;
            }
            else
            {
                firstTime = false;
                anode = Quaternion.identity;
                return false;
            }
        }
        else
        {
            firstTime = false;
            anode = Quaternion.identity;
            return false;
        }

        // Starting from identity (0, 0, 0, 1) means a failure after qx keeps y and z at 0 and w at
        // 1.
        anode = Quaternion.identity;

        bool result = ReadFloat("qx", out anode.x);

        if (result)
        {
            result = ReadFloat("qy", out anode.y);
            
            if (result)
            {
                result = ReadFloat("qz", out anode.z);
                
                if (result)
                {
                    result = ReadFloat("qw", out anode.w);
                }
            }
        }
        
        ReadUntil(node);
        return result;
    }

	/// <summary>
	/// Rebuilds the long written by WriteDateTime with DateTime.FromBinary, which restores the Kind
	/// stored by ToBinary. Any mismatch or unparsable text yields DateTime.Now, so callers must
	/// check the return value rather than the output.
	/// </summary>
	internal bool ReadDateTime(string node, out DateTime anode)
	{
		if (firstTime) Read();
		
		string temp = String.Empty;

        if (currentTag.CompareTo(node) == 0)
        {
            if (isOpenTag)
            {
                firstTime = true;
                temp += currentValue;
            }
            else
            {
                firstTime = false;
                anode = DateTime.Now;
                return false;
            }
        }
        else
        {
            firstTime = false;
            anode = DateTime.Now;
            return false;
        }

		long result = 0;
        bool res = Int64.TryParse(temp, out result);

        if(res)
        {
            anode = DateTime.FromBinary(result);
        }
        else
        {
            anode = DateTime.Now;
        }

		ReadUntil(node);
        return res;
	}
}
