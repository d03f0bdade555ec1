/*
 * Stores per-level lists of 3D positions and angles as "x|y|z" strings, using the invariant
 * culture so the text parses the same on any locale. Set methods append strings; Get methods parse
 * them into Vector3 lists once and cache the result.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class PlayerPosParentData
{
    public List<PlayerPosData> lstPlayerPosData = null;
}
public class PlayerPosData
{
    public string levelName;
    public List<string> lstPos = null;
    public List<string> lstAngle = null;

    /// <summary>
    /// Filled on the first GetPos call; later SetPos calls only change lstPos, so this cache does
    /// not see them.
    /// </summary>
    private List<Vector3> m_lstPos = null;
    private List<Vector3> m_lstAngle = null;

    /// <summary>
    /// lstPos starts null and must be assigned before this is called.
    /// </summary>
    public void SetPos(Vector3 _pos)
    {
        // Example: (1.5, 0, -2) becomes "1.5|0|-2".
        string str = _pos.x.ToString(CultureInfo.InvariantCulture) + "|" + _pos.y.ToString(CultureInfo.InvariantCulture) + "|" + _pos.z.ToString(CultureInfo.InvariantCulture);
        this.lstPos.Add(str);
    }

    public List<Vector3> GetPos()
    {
        if (this.m_lstPos == null)
        {
            this.m_lstPos = new List<Vector3>();
            for (int i = 0; i < this.lstPos.Count; i++)
            {
                string str = this.lstPos[i];

                string[] arr = str.Split('|');

                // Each entry needs at least three numeric fields, or indexing or parsing throws.
                this.m_lstPos.Add(new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture)));
            }
        }
        return this.m_lstPos;
    }

    public void SetAngle(Vector3 _pos)
    {
        string str = _pos.x.ToString(CultureInfo.InvariantCulture) + "|" + _pos.y.ToString(CultureInfo.InvariantCulture) + "|" + _pos.z.ToString(CultureInfo.InvariantCulture);
        this.lstAngle.Add(str);
    }

    /// <summary>
    /// Works like GetPos, with its own cache, m_lstAngle.
    /// </summary>
    public List<Vector3> GetAngle()
    {
        if (this.m_lstAngle == null)
        {
            this.m_lstAngle = new List<Vector3>();
            for (int i = 0; i < this.lstAngle.Count; i++)
            {
                string str = this.lstAngle[i];

                string[] arr = str.Split('|');

                this.m_lstAngle.Add(new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture)));
            }
        }
        return this.m_lstAngle;
    }
}
