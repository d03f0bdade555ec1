/*
 * Fills one matching row with a name and a win rate written as 胜率 plus percent.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchingPanelItem : MonoBehaviour
{
    public Text m_nameText;
    public Text m_winText;

    public void SetItem(string _name, string _win)
    {
        m_nameText.text = _name;
        m_winText.text = "胜率" + _win + "%";
    }
}
