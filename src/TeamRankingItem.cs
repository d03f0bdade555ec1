using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the team ranking list, with a name and a number.
/// </summary>
public class TeamRankingItem : MonoBehaviour {

    public Text m_nameText;

    public Text m_numText;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetNameText( string _name)
    {
        m_nameText.text = _name;
    }

    public void SetNumText(int _nun)
    {
        m_numText.text = _nun.ToString();
    }
}
