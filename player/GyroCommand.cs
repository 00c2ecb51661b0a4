// The player's `gyro X Y Z` command: the device's attitude (Euler degrees) as Input.gyro reports it.
using System.Globalization;
using UnityEngine;

namespace StandInPlayer
{
    public static class GyroCommand
    {
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        [Player.Command("gyro")]
        static void Gyro(string[] a) { Input.gyro.attitude = Quaternion.Euler(F(a[1]), F(a[2]), F(a[3])); }
    }
}
