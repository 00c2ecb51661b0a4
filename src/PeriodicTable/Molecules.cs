/*
 * Builds the static compound list from a pipe-separated molecule file and a description file,
 * parsing each formula into element counts. init reads the cached copies in persistentDataPath if
 * they exist, otherwise the bundled ones. It then builds the list, attaches descriptions and
 * appends the result to allM. LoadData then tries to download both files and caches them for later
 * runs. It rebuilds or re-describes the list only for the files that arrived, and relies on init
 * having run, since AssignDescriptions reuses AllMolecules when only descriptions download.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

namespace PeriodicTable
{
	public class Molecules
	{
		static string MoleculeRawText = null;
		private static string descData;
		public static List<Molecule> AllMolecules;
		
		public static bool initialized;
		
		public static bool didDownloadMolecules = false;
		
		public static bool didDownloadDescriptions = false;
		
		public static void init()
		{
			Debug.Log("reading Molecule list...");
			LoadMoleculesLocal();
			LoadDescriptionsLocal();
			BuildMoleculeList();
			AssignDescriptions();
			
			MainController.i.allM.AddRange(AllMolecules);
		}
		
		public static IEnumerator LoadData()
		{
			yield return null;
			
			yield return MainController.i.StartCoroutine(DownloadMolecules());
			yield return MainController.i.StartCoroutine(DownloadDescriptions());
			
			// A rebuild discards attached descriptions, so descriptions are reapplied after either
			// download.
			if (didDownloadMolecules)
				BuildMoleculeList();
			if (didDownloadDescriptions || didDownloadMolecules)
				AssignDescriptions();
			if (didDownloadDescriptions || didDownloadMolecules)
			{
				//recreate/repopulate allM, because a download has finished
				MainController.i.allM = new List<Molecule>();
				MainController.i.allM.AddRange(AllMolecules);
			}

			initialized = true;
		}
		
		public static IEnumerator DownloadMolecules()
		{
			string path = "https://downloads.example/periodicchart/Molecules.csv";
			WWW www = new WWW(path);
			float startTime = Time.realtimeSinceStartup;
			// Gives up after 15 seconds of real time. A timeout or an error leaves
			// didDownloadMolecules false and keeps the local data.
			while (!www.isDone)
			{
				if (Time.realtimeSinceStartup - startTime > 15f)
				{
					www.Dispose();
					Debug.Log("Download Molecules timed out");
					yield break;
				}
				yield return null;
			}
			
			if (www.error != null)
			{
				Debug.Log("wwwError on Molecules.csv\n" + www.error);
				www.Dispose();
				yield break;
			}
			// LoadMoleculesLocal prefers this saved copy on later runs.
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "Molecules.csv"), www.bytes);
			MoleculeRawText = www.text;
			www.Dispose();
			didDownloadMolecules = true;
			Debug.Log("Downloaded Molecules: " + (Time.realtimeSinceStartup - startTime));
		}
		
		public static void LoadMoleculesLocal()
		{
			string path = Path.Combine(Application.streamingAssetsPath, "Molecules.csv");
			
			// check the documents directory and use that instead for additional downloads
			string downPath = Path.Combine(Application.persistentDataPath, "Molecules.csv");
			
			if (File.Exists(downPath))
			{
				Debug.Log("loading molecules from cache");
				path = Path.Combine(Application.persistentDataPath, "Molecules.csv");
			}
			
			// A path containing "://" is a URL, as streamingAssetsPath can be on some platforms,
			// so it is read through WWW instead of File.
			if (path.Contains("://"))
			{
				WWW www = new WWW(path);
				while (!www.isDone) {}
				
				MoleculeRawText = www.text;
			}
			else
			{
				MoleculeRawText = File.ReadAllText(path);
			}
		}
		
		public static IEnumerator DownloadDescriptions()
		{
			string path = "https://downloads.example/periodicchart/CompoundDescriptions.txt";
			WWW www = new WWW(path);
			float startTime = Time.realtimeSinceStartup;
			while (!www.isDone)
			{
				if (Time.realtimeSinceStartup - startTime > 15f)
				{
					www.Dispose();
					Debug.Log("Download Descriptions timed out.");
					yield break;
				}
				yield return null;
			}
			
			if (www.error != null)
			{
				Debug.Log("wwwError on CompoundDescriptions.txt\n" + www.error);
				www.Dispose();
				yield break;
			}
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "CompoundDescriptions.txt"), www.bytes);
			descData = www.text;
			www.Dispose();
			didDownloadDescriptions = true;
			Debug.Log("Downloaded Descriptions: " + (Time.realtimeSinceStartup - startTime));
		}
		
		public static void LoadDescriptionsLocal()
		{
			string path = Path.Combine(Application.streamingAssetsPath, "CompoundDescriptions.txt");
			
			// check the documents directory and use that instead for additional downloads
			string downPath = Path.Combine(Application.persistentDataPath, "CompoundDescriptions.txt");
			
			if (File.Exists(downPath))
			{
				Debug.Log("loading descriptions from cache");
				path = Path.Combine(Application.persistentDataPath, "CompoundDescriptions.txt");
			}
			if (path.Contains("://"))
			{
				WWW www = new WWW(path);
				while (!www.isDone) {}
				descData = www.text;
			}
			else
			{
				descData = File.ReadAllText(path);
			}
		}
		
		/// <summary>
		/// Lines have the form name|alias|formula, optionally followed by |description and
		/// |appearance. Comment lines, ions and charged formulas are skipped. An empty line throws
		/// on line[0], which BuildMoleculeList catches and logs.
		/// </summary>
		public static void BuildMolecule(string line)
		{
			if (line[0] == '#')
				return;
			string[] args = line.Split('|');
			
			if (args[0].Contains(" ion"))
				return;
			if (args[2].Contains("-"))
				return;
			if (args[2].Contains("+"))
				return;
	
			Molecule m = new Molecule();
			
			m.formula = args[2];
			m.name = args[0];
			m.nameAlias = args[1];
			m.description = "=> ";
			if (args.Length > 3)
				m.description += args[3];
			if (args.Length > 4)
				m.appearance = args[4];
			
			float startTime = Time.realtimeSinceStartup;
			float maxTime = 5f;
			
			// Only the part before the first comma is parsed, while m.formula keeps the full text.
			int commaIndex = args[2].IndexOf(",");
			if (commaIndex != -1)
				args[2] = args[2].Substring(0, commaIndex);
			
			args[2] = args[2].Replace("+", string.Empty);
			args[2] = args[2].Replace("-", string.Empty);
			
			
			// Inserts a space after each token boundary so that Split yields element symbols,
			// counts and parentheses; for example, "Ca(OH)2" becomes "Ca ( O H ) 2 ". The inserted
			// space is the next character, so the loop steps over it.
			for (int i = 0; i < args[2].Length; i++)
			{
				if (Time.realtimeSinceStartup - startTime > maxTime)
				{
					Debug.LogError(" Taking too long to parse.");
					break;
				}
				if (args[2][i] == ' ')
					continue;
				
				bool isParen1 = (args[2][i] == '(' || args[2][i] == ')');
				bool isParen2 = false;
				bool isNumbone = (args[2][i] == '.' || (args[2][i] >= '0' && args[2][i] <= '9'));
				bool isNumbtwo = false;
				bool isLower1 = (args[2][i] >= 'a' && args[2][i] <= 'z');
				bool isUpper2 = false;
				
				if (i < args[2].Length - 1)
				{
					isParen2 = (args[2][i + 1] == ')' || args[2][i + 1] == '(');
					isNumbtwo = (args[2][i + 1] == '.' || (args[2][i + 1] >= '0' && args[2][i + 1] <= '9'));
					isUpper2 = (args[2][i + 1] >= 'A' && args[2][i + 1] <= 'Z');
				}
				
				// A boundary is any parenthesis, a lowercase letter ending a symbol, an uppercase
				// letter coming next, or a switch between digit and non-digit.
				if (isParen1 || isParen2 || isLower1 || isUpper2 || (isNumbone ^ isNumbtwo))
					args[2] = args[2].Substring(0, i + 1) + " " + args[2].Substring(i + 1);
			}
			
			string[] tokens = args[2].Split(' ');
			
			
			string currentToken = string.Empty;
			float currentMMass = 1f;
			
			// parenCollection is true inside parentheses, where the group is also collected
			// separately. buildCounter means a group has just closed, so the next number is its
			// multiplier.
			bool parenCollection = false;
			bool buildCounter = false;
			
			Molecule currentCollection = new Molecule();
			
			for (int i = 0; i < tokens.Length; i++)
			{
				if (tokens[i] == " " || tokens[i] == string.Empty || tokens[i] == "-" || tokens[i] == "+")
					continue;
				if (tokens[i] == "(")
				{
					if (!parenCollection)
					{
						if (currentToken != string.Empty) { m.AddElement(currentToken, 1f); currentToken = string.Empty; }
						parenCollection = true;
						currentCollection = new Molecule();
						continue;
					}
					else
						Debug.Log("Double parse.");
				}
					
				if (tokens[i] == ")" && parenCollection)
				{
					if (currentToken != string.Empty) { currentCollection.AddElement(currentToken, 1f); m.AddElement(currentToken, 1f); currentToken = string.Empty; }
					parenCollection = false;
					buildCounter = true;
					continue;
				}
				
				// TryParse leaves 0 on failure, so 0 means the token is a symbol. A number is the
				// count for the pending symbol; for example, "H" then "2" adds H with 2.
				float.TryParse(tokens[i], out currentMMass);
				if (currentMMass != 0)
				{
					if (buildCounter)
					{
						// Group members were already added once to m while being collected, so a
						// multiplier of 2 adds the group only once more.
						for (int j = 0; j < currentMMass - 1; j++)
							m.AddElements(currentCollection);
						currentCollection = new Molecule();
						buildCounter = false;
						continue;
					}
					if (parenCollection)
					{
						
						currentCollection.AddElement(currentToken, currentMMass);
					}
					
					m.AddElement(currentToken, currentMMass);
					currentToken = string.Empty;
					continue;
				}
				else
				{
					// A new symbol flushes the pending one with a count of 1.
					currentMMass = 1f;
					if (currentToken == string.Empty)
					{
						currentToken = tokens[i];
					}
					else
					{
						//handle this last token
						if (parenCollection)
						{
							currentCollection.AddElement(currentToken, currentMMass);
						}
						
						m.AddElement(currentToken, currentMMass);
						currentToken = tokens[i];
					}
				}
				
			}
			// The final pending symbol, such as O in H2O, is added here with a count of 1.
			if (currentToken != string.Empty)
			{
				m.AddElement(currentToken, currentMMass);
			}
			
			if (m.ElementList.Count == 1)
				Debug.Log("only one element in " + m.name + " : " + m.ElementList[0]);
			AllMolecules.Add(m);
			
		}
		
		public static void BuildMoleculeList()
		{
			float startTime = Time.realtimeSinceStartup;
			
			// AllMolecules is replaced rather than appended to, so a rebuild drops earlier
			// entries.
			StringReader reader = new StringReader(MoleculeRawText);
			
			AllMolecules = new List<Molecule>();
			
			string read;
			int i = 0;
			while ((read = reader.ReadLine()) != null)
			{
				i++;
				try
				{
					BuildMolecule(read);
				}
				catch (System.Exception e)
				{
					// A bad line is logged with its 1-based line number and skipped.
					Debug.Log("error on line " + i + ": \n" + e + "\n\n" + read);
				}
			}
			
			
			Debug.Log("Build Compounds: " + (Time.realtimeSinceStartup - startTime) + " s\nTotal: " + AllMolecules.Count);
		}
		
		public static void AssignDescriptions()
		{
			float startTime = Time.realtimeSinceStartup;
			
			// The file consists of blocks separated by blank lines: a name line, matched with
			// colons and spaces removed and case ignored, then one line that replaces the matched
			// molecule's description.
			StringReader reader = new StringReader(descData);
			string read = string.Empty;
			string readname = string.Empty;
			int found = 0;
			int foundCOH = 0;
			int cohCOOH = 0;
			
			foreach (Molecule mole in AllMolecules)
			{
				// cohCOOH counts compounds made of exactly C, H and O; the log compares it with
				// foundCOH.
				if (mole.ElementList.Count == 3 && mole.ElementList.Contains("C") && mole.ElementList.Contains("H") && mole.ElementList.Contains("O"))
					cohCOOH++;
			}
			
			while ((read = reader.ReadLine()) != null)
			{
				if (read == string.Empty)
				{
					readname = string.Empty;
					continue;
				}
				else if (readname == string.Empty)
				{
					readname = read.Replace(":", string.Empty).ToLowerInvariant().Replace(" ", string.Empty);
					continue;
				}
				else
				{
					foreach (Molecule m in AllMolecules)
					{
						if (m.name.ToLowerInvariant().Replace(" ", string.Empty) == readname)
						{
							m.description = read;
							found++;
							// The name resets after the description line, so any further line
							// before a blank would be read as a new name.
							readname = string.Empty;
							if (m.ElementList.Count == 3 && m.ElementList.Contains("C") && m.ElementList.Contains("H") && m.ElementList.Contains("O"))
							{
								foundCOH++;
							}
							break;
						}
					}
					if (readname != string.Empty)
					{
						Debug.LogWarning(readname + " : couldn't be found.");
						readname = string.Empty;
					}
					
				}
			}
			
			Debug.Log("Add Descriptions: " + (Time.realtimeSinceStartup - startTime) + " s\nFound:" + found);
			Debug.Log("FoundwithCOH: " + foundCOH + " / " + cohCOOH);
			Debug.Log(AllMolecules.Count - found + " unaccounted descriptions.");
		}
	}
}
