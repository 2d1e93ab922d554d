/*
 * Encrypt and Decrypt use the same block layout. Encrypt packs the length word and the text into
 * one buffer and enciphers each 8-byte block in place. Decrypt deciphers the blocks in place and
 * then reads the length word back to cut off the padding. Both build the key through getKey, so
 * the same key string must be given to each.
 */
using System;
using System.Text;

/// <summary>
/// The save format's cipher: the Tiny Encryption Algorithm (64-bit blocks, 128-bit key, 32 cycles).
/// The key is the key string's UTF-8 bytes, cut or zero-padded to 16. The text's UTF-8 bytes follow
/// their length in a 4-byte word, zero-padded to whole blocks; the ciphertext is Base64 text.
/// </summary>
public class TEA
{
    private const uint DELTA = 0x9E3779B9;
    private const int CYCLES = 32;

    public string Encrypt(string data, string key)
    {
        byte[] text = Encoding.UTF8.GetBytes(data);
        // Rounds the text length plus the 4-byte word up to a multiple of 8. For example, 5 bytes
        // of text give (5+4+7)/8*8 = 16, which is two blocks, and an empty text still gives one
        // 8-byte block.
        byte[] buffer = new byte[(text.Length + 4 + 7) / 8 * 8];
        BitConverter.GetBytes(text.Length).CopyTo(buffer, 0);
        text.CopyTo(buffer, 4);

        uint[] k = getKey(key);
        for (int i = 0; i < buffer.Length; i += 8)
        {
            uint v0 = BitConverter.ToUInt32(buffer, i);
            uint v1 = BitConverter.ToUInt32(buffer, i + 4);
            uint sum = 0;
            for (int n = 0; n < CYCLES; n++)
            {
                sum += DELTA;
                v0 += ((v1 << 4) + k[0]) ^ (v1 + sum) ^ ((v1 >> 5) + k[1]);
                v1 += ((v0 << 4) + k[2]) ^ (v0 + sum) ^ ((v0 >> 5) + k[3]);
            }
            BitConverter.GetBytes(v0).CopyTo(buffer, i);
            BitConverter.GetBytes(v1).CopyTo(buffer, i + 4);
        }
        return Convert.ToBase64String(buffer);
    }

    public string Decrypt(string data, string key)
    {
        byte[] buffer = Convert.FromBase64String(data);

        uint[] k = getKey(key);
        for (int i = 0; i < buffer.Length; i += 8)
        {
            uint v0 = BitConverter.ToUInt32(buffer, i);
            uint v1 = BitConverter.ToUInt32(buffer, i + 4);
            // Starts from the sum that Encrypt reached after its last cycle, DELTA times 32
            // wrapped at 32 bits, then undoes the cycles in reverse, v1 before v0.
            uint sum = unchecked(DELTA * (uint)CYCLES);
            for (int n = 0; n < CYCLES; n++)
            {
                v1 -= ((v0 << 4) + k[2]) ^ (v0 + sum) ^ ((v0 >> 5) + k[3]);
                v0 -= ((v1 << 4) + k[0]) ^ (v1 + sum) ^ ((v1 >> 5) + k[1]);
                sum -= DELTA;
            }
            BitConverter.GetBytes(v0).CopyTo(buffer, i);
            BitConverter.GetBytes(v1).CopyTo(buffer, i + 4);
        }
        // Reads only as many bytes as the length word gives, which drops the zero padding.
        return Encoding.UTF8.GetString(buffer, 4, BitConverter.ToInt32(buffer, 0));
    }

    private uint[] getKey(string key)
    {
        byte[] bytes = new byte[16];
        byte[] keyBytes = Encoding.UTF8.GetBytes(key);
        Array.Copy(keyBytes, bytes, Math.Min(keyBytes.Length, 16));

        uint[] k = new uint[4];
        for (int i = 0; i < 4; i++)
        {
            // Each key word is four consecutive bytes, read in BitConverter's byte order.
            k[i] = BitConverter.ToUInt32(bytes, i * 4);
        }
        return k;
    }
}
