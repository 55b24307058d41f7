/*
 * Serializable radius settings: RadiusData holds indexed outer and inner radii, and SectorData
 * adds a sweep angle and a segment count.
 */
using DG.Tweening;
using UnityEngine;


public class RadiusData : MonoBehaviour
{
    public RadiusValue[] radiusData;
}

[System.Serializable]
public class RadiusValue
{
    public int radiusidx;
    public float Radius = 6f;
    public float innerRadius = 3f;
}

[System.Serializable]
public class SectorData
{
    public float Radius = 6f;
    public float innerRadius = 3f;
    public float angleDegree = 360;
    public int Segments = 60;
}
