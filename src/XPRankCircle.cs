/*
 * Writes the rank and the XP into two labels, e.g. 120 as "120 XP".
 */
using UnityEngine;
using UnityEngine.UI;

public class XPRankCircle : MonoBehaviour
{
    public Text txtRank;
    public Text txtXp;

    public void InitiateHome(int fromXp, int toXp, int rank, int xp, bool animate)
    {
        txtRank.text = rank.ToString();
        txtXp.text = xp + " XP";
    }
}
