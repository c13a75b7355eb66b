using System;

/// <summary>
/// Frames packets for the game socket. A frame is a 4-byte little-endian body length, then the
/// body: the whole packet that Net.write built, scrambled with a fixed key. Net and the server
/// stand-in both use this class.
/// </summary>
public class MPNetwork
{
    public const int LENGTH_SIZE = 4; // body length field at the front of a frame
    public const int PACKET_MIN = 6; // result code(2) + length(2) + type(2)
    public const int BODY_MAX = 20480 - LENGTH_SIZE; // a frame must fit Net's 20480-byte receive buffer

    // Fixed scramble key: byte i of the body is XORed with KEY[i % KEY.Length].
    static readonly byte[] KEY = { 0x5A, 0xC3, 0x17, 0x8E, 0x21, 0xF4, 0x6B, 0x9D, 0x30, 0xE6, 0x4F, 0xB2 };

    /// <summary>
    /// Reads the body length at the front of a receive buffer. A length that no frame can have
    /// (zero, negative or above BODY_MAX) reads as 0, so Net.is_Read hands the held bytes to
    /// Decrypt, which rejects them and lets the caller drop its buffer instead of waiting forever.
    /// </summary>
    public static int getLength(byte[] buffer)
    {
        if (buffer == null || buffer.Length < LENGTH_SIZE) return 0;
        int len = BitConverter.ToInt32(buffer, 0);
        if (len <= 0 || len > BODY_MAX) return 0;
        return len;
    }

    /// <summary>
    /// Builds the frame for the first len bytes of src: the length, then the scrambled bytes.
    /// Example: a 10-byte packet gives a 14-byte frame starting 0A 00 00 00.
    /// </summary>
    public static int Encrypt(byte[] src, int len, out byte[] dst)
    {
        if (src == null || len < 0) len = 0;
        else if (len > src.Length) len = src.Length;

        dst = new byte[LENGTH_SIZE + len];
        byte[] de = BitConverter.GetBytes(len);
        Array.Copy(de, 0, dst, 0, LENGTH_SIZE);
        Scramble(src, 0, dst, LENGTH_SIZE, len);
        return 0;
    }

    /// <summary>
    /// Takes one frame from the front of src, which holds cnt bytes. Returns 0 with the packet and
    /// consumed = 4 + body length when a whole, well-formed frame is there. Otherwise packet is
    /// null, consumed 0, and the result says why: 1 fewer than 4 bytes held, 2 impossible length,
    /// 3 frame not complete yet, 4 the packet's own length field (bytes 2-3) differs from the body
    /// length or is below 6.
    /// </summary>
    public static int Decrypt(byte[] src, int cnt, out byte[] dst, out int consumed)
    {
        dst = null;
        consumed = 0;
        if (src == null) return 1;
        if (cnt > src.Length) cnt = src.Length;
        if (cnt < LENGTH_SIZE) return 1;

        int len = BitConverter.ToInt32(src, 0);
        if (len <= 0 || len > BODY_MAX) return 2;
        if (cnt < LENGTH_SIZE + len) return 3;
        if (len < PACKET_MIN) return 4;

        byte[] packet = new byte[len];
        Scramble(src, LENGTH_SIZE, packet, 0, len);

        // The length Net.write put in the packet counts the whole packet.
        int plen = BitConverter.ToUInt16(packet, 2);
        if (plen != len) return 4;

        dst = packet;
        consumed = LENGTH_SIZE + len;
        return 0;
    }

    // XOR is its own inverse, so the same walk scrambles and unscrambles.
    static void Scramble(byte[] src, int sind, byte[] dst, int dind, int len)
    {
        for (int i = 0; i < len; i++)
        {
            dst[dind + i] = (byte)(src[sind + i] ^ KEY[i % KEY.Length]);
        }
    }
}
