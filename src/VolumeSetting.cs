/*
 * Serializable parameter bundle for one screen volume effect: priority, time range and color, a
 * center point, intensity and smoothness ranges, and a rounded-corner flag.
 */
using UnityEngine;

[System.Serializable]
public class VolumeSetting
{
    #region Time
    public int priority;

    public float minTime;
    public float maxTime;
    public float m_Time;

    public Color color;
    #endregion

    #region Position
    public Vector2 center;
    #endregion

    #region Intensity
    public float minIntensity;
    public float maxIntensity;
    public float m_Intensity;
    #endregion

    #region Smoothness
    public float minSmoothness;
    public float maxSmoothness;
    public float m_Smoothness;
    #endregion

    #region Corner
    public bool rounded;
    #endregion
}
