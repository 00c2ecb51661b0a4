/*
 * Extension helpers: a loose search over a string array, and Color copies with one channel
 * replaced.
 */
using UnityEngine;

namespace PeriodicTable
{
	public static class Vector3Extensions {
		/// <summary>
		/// Ignores case and spaces, so "Sodium Chloride" matches "sodiumchloride".
		/// </summary>
		public static bool HasString(this string[] str, string search)
		{
			foreach (string s in str)
			{
				if (s.ToUpper().Replace(" ", string.Empty) == search.ToUpper().Replace(" ", string.Empty))
					return true;
			}
			return false;
		}
		/// <summary>
		/// Color is a struct, so the caller's value stays unchanged and the edited copy is
		/// returned.
		/// </summary>
		public static Color WithRed(this Color col, float red) {
			col.r = red;
			return col;
		}
		public static Color WithGreen(this Color col, float green) {
			col.g = green;
			return col;
		}
		public static Color WithBlue(this Color col, float blue) {
			col.b = blue;
			return col;
		}
		public static Color WithAlpha(this Color col, float alpha) {
			col.a = alpha;
			return col;
		}
	}
}
