/*
 * Carries the settings an update run needs between processes: mode, directories, executable,
 * service, process id, connection values and patch folders. CreateParams turns an instance into
 * XML, then UTF-8 bytes, then one Base64 string, and GetFrom undoes those steps in reverse order.
 * SaveIntoArgsFile writes that string to a temp file and ReadFromArgsFile reads it back, so either
 * the string or a file path can go on a command line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace RepClient.Utilitaires
{
	[Serializable]
	public class UpdateParams
	{
		public enum ExecutingMethod
		{
			FrontEnd,
			Console,
			Service
		}

		public ExecutingMethod ExeMode;
		public string WorkingDir = "";
		public string ExeFullFile = "";
		public string ServiceName = "";
		public string ConfFile = "";
		/// <summary>
		/// The initializer records the id of the process that builds the instance; after GetFrom,
		/// the serialized value replaces it.
		/// </summary>
		public int ProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;
		public string Host = "";
		public int Port = 3000;
		public string User = "";
		public string Password = "";

		public List<string> Patches = new List<string>();

		public UpdateParams()
		{

		}

		/// <summary>
		/// The getter returns a copy. The setter empties the list before adding, so it replaces the
		/// contents rather than appending.
		/// </summary>
		public string[] Patcher
		{
			get { return Patches.ToArray(); }
			set
			{
				Patches.Clear();
				Patches.AddRange(value);
			}
		}

		public string CreateParams()
		{
			System.IO.StringWriter si = new System.IO.StringWriter();
			try
			{
				System.Xml.Serialization.XmlSerializer sx = new System.Xml.Serialization.XmlSerializer(typeof(UpdateParams));
				sx.Serialize(si, this);
				// Base64 yields one token with no spaces or quotes, which fits as a single
				// command-line argument.
				return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(si.GetStringBuilder().ToString()));
			}
			finally
			{
				si.Close();
			}
		}

		public static UpdateParams ReadFromArgsFile(string Filename)
		{
			System.IO.StreamReader fi = new System.IO.StreamReader(Filename, System.Text.Encoding.UTF8);
			try
			{
				// Only the first line is read; CreateParams output has no line breaks.
				return UpdateParams.GetFrom(fi.ReadLine());
			}
			finally
			{
				fi.Close();
			}
		}

		public string SaveIntoArgsFile()
		{
			string tf = System.IO.Path.GetTempFileName();
			try
			{
				System.IO.StreamWriter fo = new System.IO.StreamWriter(tf, false, System.Text.Encoding.UTF8);
				try
				{
					fo.Write(this.CreateParams());
				}
				finally
				{
					fo.Close();
				}
			}
			catch (System.Exception ex)
			{
				// On failure the temp file is removed before the exception goes on; on success its
				// path is returned and the file stays for the reader.
				System.IO.File.Delete(tf);
				throw ex;
			}
			return tf;
		}

		public static UpdateParams GetFrom(string args)
		{
			System.IO.StringReader si = new System.IO.StringReader(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(args)));
			try
			{
				System.Xml.Serialization.XmlSerializer sx = new System.Xml.Serialization.XmlSerializer(typeof(UpdateParams));
				return (UpdateParams)sx.Deserialize(si);
			}
			finally
			{
				si.Close();
			}
		}
	}
}
