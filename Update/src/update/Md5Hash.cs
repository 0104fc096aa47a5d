/*
 * Computes MD5 digests of byte arrays, streams or files and renders them as lowercase hex, packed
 * or dash-separated; the HexaHash helpers chain a hash overload into FormatHash.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace update
{
	public class Md5Hash
	{
		public static byte[] Hash(byte[] data)
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			return md5.ComputeHash(data);
		}

		public static byte[] Hash(byte[] data, int Length)
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			// Only the first Length bytes, from offset 0, are hashed.
			return md5.ComputeHash(data, 0, Length);
		}

		public static byte[] Hash(System.IO.Stream Flux)
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			return md5.ComputeHash(Flux);
		}

		public static byte[] Hash(string Filename)
		{
			// FileShare.ReadWrite lets the file be read while another process has it open for
			// writing.
			System.IO.Stream fi = System.IO.File.Open(Filename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
			try
			{
				MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
				return md5.ComputeHash(fi);
			}
			finally
			{
				fi.Close();
			}
		}

		/// <summary>
		/// Each byte becomes two lowercase hex digits: {0x0A, 0xFF} gives "0a-ff" when Separated
		/// and "0aff" otherwise. An empty array with Separated set makes Substring(1) throw.
		/// </summary>
		public static string FormatHash(byte[] Hash, bool Separated)
		{
			if (Separated)
			{
				string s = "";
				foreach (byte b in Hash)
				{
					s += "-" + String.Format("{0:x2}", b);
				}
				return s.Substring(1);
			}
			else
			{
				string s = "";
				foreach (byte b in Hash)
				{
					s += String.Format("{0:x2}", b);
				}
				return s;
			}
		}

		public static string HexaHash(byte[] data)
		{
			return FormatHash(Md5Hash.Hash(data), false);
		}

		public static string HexaHash(byte[] data, int Len)
		{
			return FormatHash(Md5Hash.Hash(data, Len), false);
		}

		public static string SeparatedHexaHash(byte[] data)
		{
			return FormatHash(Md5Hash.Hash(data), true);
		}

	}
}
