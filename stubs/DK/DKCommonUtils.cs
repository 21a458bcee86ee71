// Stand-in for the WeChat / ads SDK (DK): common helpers. Encrypt/Decrypt are real AES (the stand-in's own key; a random
// IV before the cipher text, all as Base64), used for the save file.
using System;
using System.Security.Cryptography;
using System.Text;

public static class DKCommonUtils
{
    static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("DK stand-in save key"));

    public static string Encrypt(string plain)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key;
            aes.GenerateIV();
            byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
            byte[] all = new byte[aes.IV.Length + data.Length];
            aes.IV.CopyTo(all, 0);
            data.CopyTo(all, aes.IV.Length);
            return Convert.ToBase64String(all);
        }
    }

    public static string Decrypt(string cipher)
    {
        byte[] all = Convert.FromBase64String(cipher);
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(all, 16, all.Length - 16), new ReadOnlySpan<byte>(all, 0, 16)));
        }
    }

    public static string GetAppVersion() => "1.0.0";
}
