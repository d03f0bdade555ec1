/*
 * Holds the name and number texts of one results row. Callers pass both values already formatted
 * as strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndRankingItem : MonoBehaviour
{
    public Text m_nameText;
    public Text m_numText;

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    public void SetNameText(string _name)
    {
        m_nameText.text = _name;
    }

    public void SetNumText(string _nun)
    {
        m_numText.text = _nun;
    }
}
