/*
 * Builds a model atom for an Element under this transform: a nucleus of proton and neutron
 * prefabs, and electron prefabs orbiting in shell objects. SetAtomData first destroys the parts of
 * the previous build. Shell counts come from GetShells, which parses the electron configuration
 * and expands a bracketed core recursively through Elements.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PeriodicTable
{
	public class AtomBuilder : MonoBehaviour
	{
		public GameObject protonPrefab, neutronPrefab, electronPrefab;
		public float nucleonSpacing = 1.5f;
		public float shellSpacing = 8f;
		public float electronSpeed = 0.5f;

		[HideInInspector]
		public int[] shells = new int[0];

		List<GameObject> parts = new List<GameObject>();

		public void SetAtomData(Element element)
		{
			foreach (GameObject go in parts)
			{
				Destroy(go);
			}
			parts.Clear();

			int protons = element.number;
			// The nucleon count is the rounded atomic mass, never fewer than the protons; number 8
			// with mass 15.999 gives 16.
			int nucleons = Mathf.Max(protons, Mathf.RoundToInt(element.atomicMass));
			int placedProtons = 0;
			for (int n = 0; n < nucleons; n++)
			{
				bool isProton = placedProtons < protons && (n % 2 == 0 || n - placedProtons >= nucleons - protons);
				placedProtons += isProton ? 1 : 0;
				GameObject nucleon = AddPart(isProton ? protonPrefab : neutronPrefab, transform);
				// Each nucleon sits at a distance that grows with the cube root of its index, so
				// nucleon 0 sits at the centre.
				nucleon.transform.localPosition = Quaternion.Euler(n * 137.5f, n * 97.3f, 0) * Vector3.forward * nucleonSpacing * Mathf.Pow(n, 1 / 3f);
			}

			shells = GetShells(element.electronConfig);
			for (int s = 0; s < shells.Length; s++)
			{
				GameObject shell = new GameObject("Shell " + (s + 1));
				shell.transform.parent = transform;
				shell.transform.localPosition = Vector3.zero;
				shell.transform.localRotation = Quaternion.Euler(0, 0, s * 30f);
				shell.transform.localScale = Vector3.one;
				parts.Add(shell);

				for (int e = 0; e < shells[s]; e++)
				{
					MoveInCircle orbit = AddPart(electronPrefab, shell.transform).GetComponent<MoveInCircle>();
					orbit.radius = shellSpacing * (s + 1);
					orbit.offset = (float)e / shells[s];
					orbit.speed = electronSpeed / (s + 1);
				}
			}
		}

		GameObject AddPart(GameObject prefab, Transform parent)
		{
			GameObject part = Instantiate(prefab) as GameObject;
			part.transform.parent = parent;
			part.transform.localScale = prefab.transform.localScale;
			part.transform.localRotation = Quaternion.identity;
			part.SetActive(true);
			// Only direct children are tracked in parts; electrons go when their shell object is
			// destroyed.
			if (parent == transform)
			{
				parts.Add(part);
			}
			return part;
		}

		//electrons per shell, from a configuration like "[Ne] 3s2 3p4"
		static int[] GetShells(string electronConfig)
		{
			List<int> counts = new List<int>();
			foreach (string part in electronConfig.Split(' '))
			{
				int[] inner = new int[0];
				int count = 0;
				if (part.StartsWith("["))
				{
					inner = GetShells(Elements.ElementBySymbol(part.Trim('[', ']')).electronConfig);
				}
				else if (part.Length > 2 && char.IsDigit(part[0]) && int.TryParse(part.Substring(2), out count))
				{
					// A term like "3p4" becomes an array of length 3 with 4 in the last slot, so
					// its electrons count toward shell 3; "3s2 3p4" sums to 6 there.
					inner = new int[part[0] - '0'];
					inner[inner.Length - 1] = count;
				}

				for (int s = 0; s < inner.Length; s++)
				{
					if (s == counts.Count)
					{
						counts.Add(0);
					}
					counts[s] += inner[s];
				}
			}
			return counts.ToArray();
		}
	}
}
