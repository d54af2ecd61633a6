// Stand-in for the ZPlayerPrefs wrapper: PlayerPrefs whose keys and values are AES-encrypted with the given password and salt.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    static byte[] key;

    public static void Initialize(string password, string salt)
    {
        key = Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(salt), 1000, HashAlgorithmName.SHA256, 32);
    }

    // the same text always gives the same cipher, so an encrypted key can be looked up
    static string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            byte[] iv = SHA256.HashData(Encoding.UTF8.GetBytes(text + "|iv"))[..16];
            return Convert.ToBase64String(iv) + ":" + Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
        }
    }

    static string Decrypt(string cipher)
    {
        string[] parts = cipher.Split(':');
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(parts[1]), Convert.FromBase64String(parts[0])));
        }
    }

    public static void SetString(string name, string value) { PlayerPrefs.SetString(Encrypt(name), Encrypt(value)); }

    public static string GetString(string name, string defaultValue = "")
    {
        string stored = PlayerPrefs.GetString(Encrypt(name), null);
        return stored == null ? defaultValue : Decrypt(stored);
    }

    public static void SetInt(string name, int value) { SetString(name, value.ToString()); }

    public static int GetInt(string name, int defaultValue = 0, bool unused = false)
    {
        return int.TryParse(GetString(name, null), out int v) ? v : defaultValue;
    }

    public static void Save() { PlayerPrefs.Save(); }
}
