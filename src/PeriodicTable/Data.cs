/*
 * Loads a pipe-delimited element table as text, parses each row into an Element and keeps static
 * lookups by atomic number and by symbol. init reads the cached copy in persistentDataPath when
 * one exists, otherwise the bundled StreamingAssets copy, then BuildElementList fills both lookups
 * and MainController.i.allE receives a copy of the numbered array. If any step throws, init
 * repeats the load from the bundled copy. The LoadData coroutine downloads a fresh table, writes
 * it to the cache and rebuilds the lookups only when the download succeeded. All state is static,
 * so BuildElementList must have run before AllElements or ElementBySymbol is called.
 */
using System;

using System.Globalization;

using System.IO;

using System.Collections.Generic;

using System.Collections;

using UnityEngine;



namespace PeriodicTable

{

	/// <summary>
	/// One parsed table row; every field except number and atomicMass keeps the raw column text.
	/// </summary>
	[System.Serializable]

	public class Element

	{

		public string name;
		public int number;
		public string symbol, atomicMass_Str;
		public float atomicMass;
		public string state, metal, appearance, aItem, aColorHex, group, period, block, electronConfig, discovery, isolation, density,
		meltingPoint, BoilingPoint, crystalStructure, found;

	}



	public class Elements

	{

		private static Dictionary<string, Element> m_elementBySymbol;

		/// <summary>
		/// Indexed directly by atomic number with 255 slots, so index 0 and any number without a
		/// row stay null.
		/// </summary>
		private static Element[] m_elementByNumber;

		/// <summary>
		/// Holds the number of the last parsed row rather than a count of rows.
		/// </summary>
		private static int TotalElementCount;

		/// <summary>
		/// Whatever text is here when BuildElementList runs is what gets parsed, whether it came
		/// from disk or from the download.
		/// </summary>
		public static string ElementRawTextFile;

		public static bool didDownloadElement = false;



		public static Element[] AllElements()

		{

			// Clone copies the array but not the Element objects, so changes to an element are
			// seen through every lookup.
			return m_elementByNumber.Clone() as Element[];

		}



		public static Element ElementBySymbol(string symbol)

		{

			// Any lookup failure, such as an unknown or null symbol, is logged and answered with
			// hydrogen, so callers get an element as long as "H" was parsed.
			try

			{

				return m_elementBySymbol[symbol];

			}

			catch (System.Exception e)

			{

				Debug.Log("Bad key. " + symbol + "\n"+ e.StackTrace);

			}

			return m_elementBySymbol["H"];

		}



		public static void init()

		{

            try
            {
                // The first attempt may read a cached download; if that file fails to load or
                // parse, the catch retries with forceLocal so the bundled table is used.
                LoadElementLocal(false);
                BuildElementList();
				MainController.i.allE = AllElements();
            }
			catch (System.Exception)
			{
				Debug.LogError("Shit something broke while loading initially.");
				LoadElementLocal(true);
                BuildElementList();
                MainController.i.allE = AllElements();
			}
		}



		static IEnumerator LoadData()

		{

			yield return null;
			// Runs the download on MainController's host and waits for it to finish before
			// checking the success flag.
			yield return MainController.i.StartCoroutine(DownloadElement());
			if (didDownloadElement)
            {
                BuildElementList();
				MainController.i.allE = AllElements();
            }

		}



		private static IEnumerator DownloadElement()
		{
			string url = "https://downloads.example/periodicchart/Elements.csv";
			WWW www = new WWW(url);

			float startTime = Time.realtimeSinceStartup;

			// Polls once per frame; after 15 seconds of real time the request is disposed and
			// didDownloadElement stays false, so LoadData skips the rebuild.
			while (!www.isDone)
			{
				yield return null;

				if (Time.realtimeSinceStartup - startTime > 15)
				{
					www.Dispose();
					Debug.Log("Download elements timed out");
					yield break; //just get out of here.
				}
			}

			if (www.error != null)
			{
				Debug.Log("wwwError on Elements.csv\n" + www.error);
				www.Dispose();
				yield break;
			}

			// The raw bytes are cached so the next LoadElementLocal without forceLocal reads this
			// copy instead of the bundled one.
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "Elements.csv"), www.bytes);

            ElementRawTextFile = www.text;
            www.Dispose();
            didDownloadElement = true;
			Debug.Log("Downloaded Elements: " + (Time.realtimeSinceStartup - startTime));
		}



		static void LoadElementLocal(bool forceLocal = false)
		{

			Debug.Log("reading element list...");

			Debug.Log(Application.streamingAssetsPath + "/");

			var path = Path.Combine(Application.streamingAssetsPath, "Elements.csv");

			if (!forceLocal && File.Exists(Path.Combine(Application.persistentDataPath, "Elements.csv")))
			{
				path = Path.Combine(Application.persistentDataPath, "Elements.csv");
				Debug.Log("Loading elements from cache");
			}

			// A path containing a scheme cannot be read with File, so WWW fetches it and the empty
			// loop blocks until it is done.
			if (path.Contains("://"))
			{
				WWW www = new WWW(path);
				while (!www.isDone) { }
				ElementRawTextFile = www.text;
            }
            else
            {
				ElementRawTextFile = File.ReadAllText(path);
            }

		}



		private static void BuildElementList()
		{

			float start = Time.realtimeSinceStartup;

			// Fixed capacity: an atomic number of 255 or more throws, which init treats as a
			// failed load.
			m_elementByNumber = new Element[255];

			m_elementBySymbol = new Dictionary<string, Element>();

			StringReader sreader = new StringReader(ElementRawTextFile);

			string line;

			Element newElement;

			while ((line = sreader.ReadLine()) != null)

			{
				// Blank lines and lines starting with '#' carry no element.
				if (line.Length == 0 || line[0] == '#')
				{
					continue;
				}

				// Each row needs at least 21 fields (indices 0 to 20); a shorter row throws and
				// aborts the whole build.
				string[] parts = line.Split('|');



				for (int i = 0; i < parts.Length; ++i)
				{
					// Turns the two-character escape backslash-n into a real line break inside a
					// field.
					parts[i] = parts[i].Replace("\\n", "\n");
				}

				newElement = new Element();



				int number = 0;

				int.TryParse(parts[2], out number);

				// A row whose number column is missing, non-numeric or zero is skipped, which also
				// drops a header row.
				if (number == 0)
				{
					continue;
				}

				newElement.number = number;

				newElement.symbol = parts[1];

				newElement.name = parts[0];

				newElement.atomicMass_Str = parts[3];

				// Brackets are stripped so "(98)" parses as 98, and the invariant culture keeps
				// '.' as the decimal point on any device locale; if parsing fails atomicMass stays
				// 0.
				float.TryParse(parts[3].Replace("(","").Replace(")",""), NumberStyles.Float, CultureInfo.InvariantCulture, out newElement.atomicMass);

				newElement.state = parts[4];

				newElement.metal = parts[5];

				newElement.appearance = parts[6];

				newElement.aItem = parts[7];

				newElement.aColorHex = parts[8];

				newElement.group = parts[9];

				newElement.period = parts[10];

				newElement.block = parts[11];

				newElement.electronConfig = parts[12];

				newElement.discovery = parts[13];

				newElement.isolation = parts[14];

				// When column 15 is empty, the density comes from column 16.
				if ((newElement.density = parts[15]) == string.Empty)
				{
					newElement.density = parts[16];
				}

				newElement.meltingPoint = parts[17];

				newElement.BoilingPoint = parts[18];

				newElement.crystalStructure = parts[19];

				newElement.found = parts[20];

				m_elementByNumber[number] = newElement;

				// Add throws on a repeated symbol, which fails the build.
				m_elementBySymbol.Add(newElement.symbol, newElement);

				TotalElementCount = number;
			}

			Debug.Log("Build Elements: " + (Time.realtimeSinceStartup - start) + " s");
        }


	}

}
