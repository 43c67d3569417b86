/*
 * Builds tag text in memory for TinyXmlReader to parse back. Each Write* call appends to
 * mProtectString, and nothing reaches the file until Flush, which optionally compresses the text
 * behind the marker, then applies App.TextCodec.Encode and, in file mode, writes and closes the
 * stream. In buffer mode the finished text is taken from Buffer after Flush. Composite values
 * become a wrapper element holding one float element per component, in the order the reader
 * expects.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class TinyXmlWriter
{
    private const string ProtectStringStarter = "[CPR]";

    private TextWriter mStream;
    private string mProtectString = string.Empty;

    /// <summary>
    /// With BufferMode false the file is opened for writing at once, creating or overwriting it; in
    /// buffer mode mStream stays null.
    /// </summary>
    public TinyXmlWriter(string filename, bool BufferMode)
    {
        if (!BufferMode)
        {
            mStream = new StreamWriter(filename);
        }
        mProtectString = string.Empty;
    }

    /// <summary>
    /// Before Flush this is the plain tag text; after Flush it is the encoded, possibly compressed,
    /// form.
    /// </summary>
    internal string Buffer
    {
        get
        {
            return mProtectString;
        }
    }
    
    internal void WriteOpenTag(string value)
    {
        mProtectString += "<" + value + ">\n";
    }

    internal void WriteCloseTag(string value)
    {
        mProtectString += "</" + value + ">\n";
    }
    
    /// <summary>
    /// The float becomes text through string concatenation, which uses the current culture.
    /// </summary>
    internal void WriteFloat(string node, float value)
    {
        mProtectString += "<" + node + ">" + value + "</" + node + ">\n";
    }

    internal void WriteLong(string node, long value)
    {
        mProtectString += "<" + node + ">" + value + "</" + node + ">\n";
    }

    internal void WriteInt(string node, int value)
    {
        mProtectString += "<" + node + ">" + value + "</" + node + ">\n";
    }

    /// <summary>
    /// The value is inserted without escaping, and the reader ends a value at the next '&lt;', so a
    /// value must not contain '&lt;'.
    /// </summary>
    internal void WriteString(string node, string value)
    {
        mProtectString += "<" + node + ">" + value + "</" + node + ">\n";
    }

    /// <summary>
    /// Stored as 1 or 0, the form ReadBool turns back into a bool.
    /// </summary>
    internal void WriteBool(string node, bool value)
    {
        mProtectString += "<" + node + ">" + ( (value == true) ? 1 : 0) + "</" + node + ">\n";
    }

    /// <summary>
    /// The wrapper's opening tag gets no line break, and the reader sees an empty value for it.
    /// Output for (1, 2, 3) under node "p": &lt;p&gt;&lt;v3x&gt;1&lt;/v3x&gt;, then
    /// &lt;v3y&gt;2&lt;/v3y&gt; and &lt;v3z&gt;3&lt;/v3z&gt; each on its own line, then &lt;/p&gt;.
    /// </summary>
    internal void WriteVector3(string node, Vector3 value)
    {
        mProtectString += "<" + node + ">";
        
        this.WriteFloat("v3x", value.x);
        this.WriteFloat("v3y", value.y);
        this.WriteFloat("v3z", value.z);

        mProtectString += "</" + node + ">\n";
    }

    internal void WriteVector4(string node, Vector4 value)
    {
        mProtectString += "<" + node + ">";
        
        this.WriteFloat("v4x", value.x);
        this.WriteFloat("v4y", value.y);
        this.WriteFloat("v4z", value.z);
        this.WriteFloat("v4w", value.w);
        
        mProtectString += "</" + node + ">\n";
    }

    internal void WriteColor(string node, Color value)
    {
        mProtectString += "<" + node + ">";
        
        this.WriteFloat("cr", value.r);
        this.WriteFloat("cg", value.g);
        this.WriteFloat("cb", value.b);
        this.WriteFloat("ca", value.a);
        
        mProtectString += "</" + node + ">\n";
    }

    internal void WriteQuaternion(string node, Quaternion value)
    {
        mProtectString += "<" + node + ">";

        this.WriteFloat("qx", value.x);
        this.WriteFloat("qy", value.y);
        this.WriteFloat("qz", value.z);
        this.WriteFloat("qw", value.w);
        
        mProtectString += "</" + node + ">\n";
    }

	internal void WriteDateTime(string node, DateTime value)
    {
        // ToBinary packs the ticks and Kind into one long, which ReadDateTime turns back with
        // FromBinary.
        mProtectString += "<" + node + ">" + value.ToBinary() + "</" + node + ">\n";
	}

    /// <summary>
    /// Call once, after all writes: a second call encodes the text again and, in file mode, writes
    /// to the stream it has already closed.
    /// </summary>
    internal void Flush(bool compress)
    {
        if (compress)
        {
            byte[] bm = Encoding.UTF8.GetBytes(mProtectString);
            bm = App.DataCompressor.Compress(bm);
            // Compressed bytes become one character each through Latin1, the mapping the reader
            // reverses, and the marker in front tells the reader to decompress.
            mProtectString = ProtectStringStarter + Encoding.Latin1.GetString(bm);
        }
        
        // Encoding covers the whole text, marker included, so the reader must decode before it can
        // see the marker.
        mProtectString = App.TextCodec.Encode(mProtectString);

        if (mStream != null)
        {
            mStream.Write(mProtectString);
            mStream.Close();
        }
    }
}
