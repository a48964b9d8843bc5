/*
 * Encrypts text with AES-128 in CBC mode with PKCS7 padding and returns the ciphertext as
 * lowercase hex. The static constructor reads the hex key and IV once from the settings returned
 * by CSVManager. Each AESEnc call decodes them with hex2byte, encrypts the UTF-8 bytes of the text
 * and encodes the result with byte2hex.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class Encrypt
{
    // Key and IV come from the Encrypt settings (data/Encrypt.csv), not from the code.
    static readonly string key;
    static readonly string iv;
    static Encrypt()
    {
        // Both entries must exist in the settings, because a missing key makes the dictionary
        // indexer throw inside the static constructor.
        Dictionary<string, string> setting = CSVManager.ReadSetting("Encrypt");
        key = setting["key"];
        iv = setting["iv"];
    }
    public static string AESEnc(string text)
    {
        RijndaelManaged aes = new RijndaelManaged();
        aes.KeySize = 128;
        aes.BlockSize = 128;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = hex2byte(key);
        aes.IV = hex2byte(iv);
        byte[] encdata = new byte[0];
        ICryptoTransform encryptor = aes.CreateEncryptor();

        byte[] bin = Encoding.UTF8.GetBytes(text);
        encdata = encryptor.TransformFinalBlock(bin, 0, bin.Length);

        return byte2hex(encdata);
    }

    public static byte[] hex2byte(string input)
    {
        if (string.IsNullOrEmpty(input))
        {
            return null;
        }
        // Two hex digits make one byte, so an odd trailing digit is dropped: "0a1" gives the
        // single byte 0x0A.
        byte[] bytes = new byte[input.Length / 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = Convert.ToByte(input.Substring(i * 2, 2), 16);
        }

        return bytes;
    }
    public static string byte2hex(byte[] input)
    {
        string result = string.Empty;
        if (input != null)
        {
            for (int i = 0; i < input.Length; i++)
            {
                // The x2 format gives two lowercase digits per byte, so 10 becomes "0a"; a null
                // input returns an empty string.
                result += input[i].ToString("x2");
            }
        }
        return result;
    }
}
