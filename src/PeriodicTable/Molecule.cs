/*
 * Tallies element symbols and their counts for a compound. Symbols keep insertion order in
 * ElementList while the counts live in Contents, and AddElement, RemoveElement and Clear keep the
 * two in step. GetMolarMass weights each count by the atomic mass from Elements, so the element
 * table must be built first.
 */
using System;


using System.Collections.Generic;



namespace PeriodicTable
{
	[Serializable]
	public class Molecule
	{
		public List<string> ElementList;
		public Dictionary<string, float> Contents;

        public string name = string.Empty, nameAlias = string.Empty, description = string.Empty, appearance = string.Empty, formula = string.Empty;

		public Molecule()
		{
			Contents = new Dictionary<string, float>();
			ElementList = new List<string>();
		}

		/// <summary>
		/// The first add of a symbol inserts it and later adds accumulate, so calling
		/// AddElement("H") twice gives H : 2.
		/// </summary>
		public void AddElement(string symbol, float v = 1)
		{
			if (!ElementList.Contains(symbol))
			{
				ElementList.Add(symbol);
				Contents.Add(symbol, v);
			}
			else
			{
				Contents[symbol] += v;
			}
		}

		/// <summary>
		/// Merges another molecule's counts into this one, summing symbols both contain.
		/// </summary>
		public void AddElements(Molecule m)
		{
			foreach (string name in m.Contents.Keys)
			{
				AddElement(name, m.Contents[name]);
			}
		}

		public void RemoveElement(string symbol)
		{
			if (ElementList.Contains(symbol))
			{
				Contents.Remove(symbol);
				ElementList.Remove(symbol);
			}
		}

		public bool Contains(string symbol)
		{
			return ElementList.Contains(symbol);
		}

		public bool Contains(Element element)
		{
			return Contains(element.symbol);
		}

		public void Clear()
		{
			ElementList.Clear();
			Contents.Clear();
		}

        /// <summary>
        /// Splits formula into two aligned label lines: digits go to subLine with a space in main,
        /// everything else goes to main with a space in subLine, so "H2O" gives main "H O" and
        /// subLine " 2 ".
        /// </summary>
        public void SetFormulaLabels(ref UILabel main, ref UILabel subLine)
        {
            main.text = string.Empty;
            subLine.text = string.Empty;
            foreach (char c in formula)
            {
                if (c.IsNumber())
                {
                    main.text += " ";
                    subLine.text += c;
                    continue;
                }

				main.text += c;
                subLine.text += " ";
            }
        }

		public string ToString()
		{
			string s = name + "\n" + formula + "\n";
			foreach (string n in Contents.Keys)
			{
                s += n + " : " + Contents[n];
				s += "\n";
			}

			return s;
		}

		public float GetMolarMass()
		{
			float total = 0;
			foreach (string symbol in ElementList)
			{
                // An unknown symbol falls back to hydrogen's mass; water with H : 2 and O : 1 and
                // masses 1.008 and 15.999 gives 18.015.
                total += Contents[symbol] * Elements.ElementBySymbol(symbol).atomicMass;
			}
			return total;
		}

	}

}
