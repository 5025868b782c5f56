/*
 * Every getter and setter ends up as string storage: numbers and bools become invariant-culture
 * text, and the secure path swaps the key for its SHA-256 hex and the value for base64 of a fresh
 * IV plus AES-CBC ciphertext. Getters turn text that is missing or won't parse into the defaults.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// PlayerPrefs with an optional secure mode: with the bool set, the key is stored as its hash and the
/// value encrypted, so neither is kept as plain text. Missing keys read 0, 0f, "" and false.
/// </summary>
public static class SecurePlayerPrefs
{
    /// <summary>
    /// SHA-256 gives 32 bytes, so the cipher runs as AES-256, and every secure value shares this
    /// one key.
    /// </summary>
    private static readonly byte[] cipherKey = SHA256.HashData(Encoding.UTF8.GetBytes("SecurePlayerPrefs.cipherKey"));

    public static void SetInt(string key, int value, bool secure)
    {
        SetString(key, value.ToString(CultureInfo.InvariantCulture), secure);
    }

    public static void SetFloat(string key, float value, bool secure)
    {
        // The round-trip format reads back the same float, and invariant culture keeps the dot as
        // separator on any device locale.
        SetString(key, value.ToString("R", CultureInfo.InvariantCulture), secure);
    }

    public static void SetBool(string key, bool value, bool secure)
    {
        SetInt(key, value ? 1 : 0, secure);
    }

    public static void SetString(string key, string value, bool secure)
    {
        if (secure)
        {
            PlayerPrefs.SetString(hashKey(key), encrypt(value));
        }
        else
        {
            PlayerPrefs.SetString(key, value);
        }
    }

    public static int GetInt(string key, bool secure)
    {
        int value;
        return int.TryParse(GetString(key, secure), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    public static float GetFloat(string key, bool secure)
    {
        float value;
        return float.TryParse(GetString(key, secure), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
    }

    public static bool GetBool(string key, bool secure)
    {
        // Only a stored 1 is true, so 0, a missing key or any other number reads false.
        return GetInt(key, secure) == 1;
    }

    public static string GetString(string key, bool secure)
    {
        if (!secure)
        {
            return PlayerPrefs.GetString(key, "");
        }
        string stored = PlayerPrefs.GetString(hashKey(key), "");
        // encrypt never returns an empty string because the 16-byte IV alone fills it, so empty
        // means missing and decrypt is skipped.
        return stored == "" ? "" : decrypt(stored);
    }

    public static bool HasKey(string key)
    {
        // True for a key written in either mode.
        return PlayerPrefs.HasKey(hashKey(key)) || PlayerPrefs.HasKey(key);
    }

    private static string hashKey(string key)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key)));
    }

    private static string encrypt(string value)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = cipherKey;
            // Aes.Create draws a random IV, so the same value is stored differently on each write.
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
            byte[] stored = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(stored, 0);
            cipher.CopyTo(stored, aes.IV.Length);
            return Convert.ToBase64String(stored);
        }
    }

    private static string decrypt(string stored)
    {
        byte[] data = Convert.FromBase64String(stored);
        using (Aes aes = Aes.Create())
        {
            aes.Key = cipherKey;
            // The first 16 bytes are the IV that encrypt put in front, and the rest is the padded
            // ciphertext.
            byte[] iv = data[..16];
            return Encoding.UTF8.GetString(aes.DecryptCbc(data[16..], iv));
        }
    }
}
