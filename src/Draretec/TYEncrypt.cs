using UnityEngine;
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
namespace Draretec
{
    public class TYEncrypt
    {
        /// <summary>
        /// IV shared by EncryptDES and DecryptDES; both must use the same bytes for a round trip.
        /// </summary>
        static byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// DES加密(数据加密标准，速度较快，适用于加密大量数据的场合)
        /// </summary>
        /// <param name="encryptString">要加密的字符串</param>
        /// <param name="encryptKey">密钥,要求为8位</param>
        /// <returns>以Base64格式返回的加密字符串</returns>
        public static string EncryptDES(string encryptString, string encryptKey)
        {
            try
            {
                // Only the first 8 characters are used. A shorter key makes Substring throw, and
                // non-ASCII characters give more than 8 UTF-8 bytes, which DES rejects; both end
                // in "error".
                byte[] rgbKey = System.Text.Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
                byte[] rgbIV = Keys;
                byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                // Writes the padded last block; without it the final bytes never reach mStream.
                cStream.FlushFinalBlock();
                // Base64 length is always a multiple of four, so a real result can never equal the
                // five-letter "error".
                return Convert.ToBase64String(mStream.ToArray());
            }
            catch
            {
                return "error";
            }
        }

        /// <summary>
        /// DES解密(数据加密标准，速度较快，适用于加密大量数据的场合)
        /// </summary>
        /// <param name="decryptString">要解密的字符串</param>
        /// <param name="decryptKey">密钥,要求为8位,和加密密钥相同</param>
        /// <returns>返回解密后的字符串</returns>
        public static string DecryptDES(string decryptString, string decryptKey)
        {
            try
            {
                byte[] rgbKey = System.Text.Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
                byte[] rgbIV = Keys;
                // Input that is not valid Base64 throws here and yields "error".
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return System.Text.Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch
            {
                return "error";
            }
        }

        /// <summary>
        /// DES加密(固定密钥)
        /// </summary>
        /// <param name="data">要加密的字符串</param>
        /// <returns>以Base64格式返回的加密字符串</returns>
        public static string Encode(string data)
        {
            try
            {
                // Fixed ASCII key and IV, 8 bytes each as DES needs; Decode must use the same
                // pair.
                byte[] byKey = System.Text.Encoding.ASCII.GetBytes("KEY_8CHR");
                byte[] byIV = System.Text.Encoding.ASCII.GetBytes("IV_8CHRS");
                DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
                int i = cryptoProvider.KeySize;
                MemoryStream ms = new MemoryStream();
                CryptoStream cst = new CryptoStream(ms, cryptoProvider.CreateEncryptor(byKey, byIV), CryptoStreamMode.Write);
                // The writer encodes data into the crypto stream and must be flushed before
                // FlushFinalBlock so its buffered characters reach the final block.
                StreamWriter sw = new StreamWriter(cst);
                sw.Write(data);
                sw.Flush();
                cst.FlushFinalBlock();
                sw.Flush();
                // GetBuffer can be longer than the data written, so only ms.Length bytes are
                // encoded.
                return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
            }
            catch
            {
                return "error";
            }
        }

        /// <summary>
        /// DES解密(固定密钥)
        /// </summary>
        /// <param name="data">要解密的字符串</param>
        /// <returns>返回解密后的字符串</returns>
        public static string Decode(string data)
        {
            try
            {
                byte[] byKey = System.Text.Encoding.ASCII.GetBytes("KEY_8CHR");
                byte[] byIV = System.Text.Encoding.ASCII.GetBytes("IV_8CHRS");

                byte[] byEnc = Convert.FromBase64String(data);
                DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
                MemoryStream ms = new MemoryStream(byEnc);
                // Decryption happens as StreamReader pulls bytes through the crypto stream in read
                // mode.
                CryptoStream cst = new CryptoStream(ms, cryptoProvider.CreateDecryptor(byKey, byIV), CryptoStreamMode.Read);
                StreamReader sr = new StreamReader(cst);
                return sr.ReadToEnd();
            }
            catch
            {
                return "error";
            }
        }

        /// <summary>
        /// 字符串编码转换成Unicode编码
        /// </summary>
        /// <param name="str">要编码的字符串</param>
        /// <returns>返回已编码的字符串</returns>
        public static string ToUnicode(string str)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(str);
            string returnStr = string.Empty;
            for (int i = 0; i < bytes.Length; i += 2)
            {
                returnStr += "\\u" + bytes[i + 1].ToString("x").PadLeft(2, '0') + bytes[i].ToString("x").PadLeft(2, '0');
            }
            return returnStr;
        }

        /// <summary>
        /// Unicode编码转换成字符串编码
        /// </summary>
        /// <param name="str">要转换的Unicode编码</param>
        /// <returns>返回转换后的字符串编码</returns>
        public static string ToGB2312(string str)
        {
            string outStr = string.Empty;
            // A match is a backslash, u and two pairs of word characters. Text outside matches is
            // dropped, and non-hex word characters make int.Parse throw, uncaught here.
            Regex reg = new Regex(@"\\u([\w]{2})([\w]{2})");
            MatchCollection lastMatches = reg.Matches(str);
            byte[] bts = new byte[2];
            foreach (Match match in lastMatches)
            {
                bts[0] = (byte)int.Parse(match.Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
                bts[1] = (byte)int.Parse(match.Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
                outStr += Encoding.Unicode.GetString(bts);
            }
            return outStr;
        }
    }
}
