/*
 * Character tests used when laying out chemical formulas, plus a typed collider cast.
 */
using System;



namespace PeriodicTable
{



	static class Extensions

	{

        public static bool IsLetter(this char c)

		{

            // Only unaccented ASCII letters pass.
            string letters = "abcdefghijklmnopqrstuvwxyzZYXWVUTSRQPONMLKJIHGFEDCBA";
            return letters.Contains("" + c);
		}

        public static bool IsNumber(this char c)

		{

            // '.' counts as a number, so a decimal count stays together with its digits.
            string digits = "1234567890.";
            return digits.Contains("" + c);
        }

        public static T BetterCast<T>(this UnityEngine.Collider collider) where T : UnityEngine.Collider

		{

            // Returns null when the collider is not of type T.
            return collider as T;
        }

	}



}
