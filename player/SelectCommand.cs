// The player's `select NAME ITEM`: an item chosen from an NGUI popup list (e.g. the periodic table's music type).
using UnityEngine;

namespace StandInPlayer
{
    public static class SelectCommand
    {
        [Player.Command("select")]
        static void Select(string[] a)
        {
            var popup = Player.Find(a[1], g => g.GetComponent<UIPopupList>() != null).GetComponent<UIPopupList>();
            if (popup == null) throw new Player.PlayerException(a[1] + " is not a popup list");
            popup.value = string.Join(" ", a, 2, a.Length - 2);
        }
    }
}
