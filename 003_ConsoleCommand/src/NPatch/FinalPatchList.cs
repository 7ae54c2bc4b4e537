using System;
using System.Collections.Generic;
using System.IO;

namespace NPatch
{
	/// <summary>
	/// The final patch list the CDN serves (finalpatchlist.txt under the platform's folder): the
	/// version of the data it describes and every file of that version with its pack and size.
	/// Lines are tab-separated: first "version" and the number, then one line a file: pack
	/// (PACKTYPE), path under the data folder, size in bytes. LANG files lie under a folder named
	/// after their language code.
	/// </summary>
	public class FinalPatchList : NrTSingleton<FinalPatchList>
	{
		public class PatchFile
		{
			public PACKTYPE pack;
			public string path;
			public long size;
		}

		public const string FILE_NAME = "finalpatchlist.txt";

		private int m_Version = 0;
		private List<PatchFile> m_Files = new List<PatchFile>();

		private FinalPatchList()
		{
		}

		public int Version
		{
			get { return m_Version; }
		}

		public List<PatchFile> Files
		{
			get { return m_Files; }
		}

		/// <summary>Reads the list; false (and the list left as it was) when a line can't be read.</summary>
		public bool Parse(string text)
		{
			int version = -1;
			List<PatchFile> files = new List<PatchFile>();

			StringReader r = new StringReader(text ?? string.Empty);
			string line;
			while ((line = r.ReadLine()) != null)
			{
				if (line.Trim().Length == 0)
					continue;

				string[] cols = line.Split('\t');
				if (cols[0] == "version")
				{
					if (cols.Length < 2 || !int.TryParse(cols[1], out version))
						return false;
					continue;
				}

				PatchFile file = new PatchFile();
				if (cols.Length < 3 || !Enum.IsDefined(typeof(PACKTYPE), cols[0]) || !long.TryParse(cols[2], out file.size))
					return false;
				file.pack = (PACKTYPE)Enum.Parse(typeof(PACKTYPE), cols[0]);
				file.path = cols[1];
				files.Add(file);
			}

			if (version < 0)
				return false;

			m_Version = version;
			m_Files = files;
			return true;
		}
	}
}
