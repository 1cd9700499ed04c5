/*
 * A lazily created singleton that keeps ints in memory, each with an MD5 hex digest of "key:value"
 * beside it. Every read works the digest out again and gives 0 when the key is missing or the
 * digest does not match. AddToInt builds on that read, so a bad value starts again from 0.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Keeps each int beside an MD5 digest of it, so a value changed behind its back reads as 0.
/// </summary>
public class MD5Value
{
    private static MD5Value instance;

    public static MD5Value Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MD5Value();
            }
            return instance;
        }
    }

    private Dictionary<string, int> values = new Dictionary<string, int>();
    private Dictionary<string, string> digests = new Dictionary<string, string>();

    public int SetInt(string key, int value)
    {
        // The value and its digest are always written together, so a value set here reads back as
        // itself.
        values[key] = value;
        digests[key] = Digest(key, value);
        return value;
    }

    public int GetInt(string key)
    {
        int value;
        string digest;
        // Both lookups must succeed and the stored digest must equal the one worked out again;
        // anything else gives 0.
        if (values.TryGetValue(key, out value) && digests.TryGetValue(key, out digest) && digest == Digest(key, value))
        {
            return value;
        }
        return 0;
    }

    public int AddToInt(string key, int value)
    {
        // On a key never set, GetInt gives 0, so AddToInt("gold", 5) stores 5.
        return SetInt(key, GetInt(key) + value);
    }

    private static string Digest(string key, int value)
    {
        using (MD5 md5 = MD5.Create())
        {
            // Key "gold" with value 5 is hashed as the UTF-8 text "gold:5".
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(key + ":" + value));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // "x2" writes each byte as two lowercase hex digits, giving 32 characters for the
                // 16-byte MD5 hash.
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
