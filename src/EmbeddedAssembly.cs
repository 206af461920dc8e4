/*
 * Loads an assembly stored as an embedded resource of the running assembly and keeps it in a
 * static dictionary keyed by full name, where Get looks it up. Load first tries to load straight
 * from the resource bytes; if that throws, it writes the bytes to fileName in the temp folder and
 * loads that file. Get returns null until Load has registered that name.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Reflection;
using System.Collections.Generic;

public class EmbeddedAssembly
{
	static Dictionary<string, Assembly> dic =
		null;

	public static void Load( string embeddedResource, string fileName )
	{
		if ( dic == null )
			dic = new Dictionary< string, Assembly >();

		byte[] ba = null;
		Assembly asm = null;
		Assembly curAsm = Assembly.GetExecutingAssembly();

		using ( Stream stm = curAsm.GetManifestResourceStream( embeddedResource ))
		{
			if ( stm == null )
				throw new Exception(embeddedResource + " is not found in Embedded Resources.");

			ba = new byte[(int)stm.Length];
			stm.Read(ba, 0, (int)stm.Length);
			try
			{
				asm = Assembly.Load(ba);
				dic.Add(asm.FullName, asm);
				return;
			}
			catch 
			{
			}
		}

		bool fileOk = false;
		string tempFile = "";

		using ( SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
		{
			// The temp file is rewritten only when its SHA1 hex digest differs from that of the
			// resource bytes, so an identical file from an earlier run is reused.
			string fileHash = BitConverter.ToString(sha1.ComputeHash(ba)).Replace("-", string.Empty);
				
			tempFile = Path.GetTempPath() + fileName;

			if (File.Exists(tempFile))
			{
				byte[] bb = File.ReadAllBytes(tempFile);
				string fileHash2 = BitConverter.ToString(sha1.ComputeHash(bb)).Replace("-", string.Empty);

				if ( fileHash == fileHash2 )
				{
					fileOk = true;
				}
				else
				{
					fileOk = false;
				}
			}
			else
			{
				fileOk = false;
			}
		}

		if ( !fileOk )
		{
			File.WriteAllBytes(tempFile, ba);
		}

		asm = Assembly.LoadFile(tempFile);
		dic.Add(asm.FullName, asm);
	}

	public static Assembly Get( string assemblyFullName )
	{
		if ( dic == null || dic.Count == 0 )
			return null;

		if (dic.ContainsKey(assemblyFullName))
		{
			return dic[assemblyFullName];
		}

		return null;
	}
}
