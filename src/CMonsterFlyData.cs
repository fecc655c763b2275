/*
 * Serializable set of flight values for one monster: a destination, a direction, a maximum Z, and
 * time, distance and speed figures, with no logic.
 */
using UnityEngine;

[System.Serializable]
public class CMonsterFlyData
{
    public Vector3      m_vDestPos  = new Vector3();
    public Vector3      m_vDir      = new Vector3();
    public float        m_fMaxZ     = 0;

    public float        m_fFlyTime = 0;
    public float        m_fDistance = 0;
    public float        m_fSpeed = 0;
    public float        m_fInitFlyTime = 0;
};
