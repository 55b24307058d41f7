/*
 * Lazily loads all level tables from the Levels JSON text asset on first use, then serves each
 * table's levels by a name built from mode and set, such as CLASSIC_Normal. Ring lookups fall back
 * to an empty ArcData.
 */
using System;
using UnityEngine;

public static class CircleConfig
{
    static LevelTable[] tables;

    public static ArcData GetCircleByIdx(CircleData data, int idx)
    {
        // An out-of-range index, missing circles, or a null entry gives a new, empty ArcData
        // instead of throwing.
        if (data.circles != null && idx < data.circles.Length && data.circles[idx] != null)
        {
            return data.circles[idx];
        }
        return new ArcData();
    }

    public static CircleData[] GetLevels(GameType type, LevelConfigType set)
    {
        if (tables == null)
        {
            tables = JsonUtility.FromJson<LevelFile>(Resources.Load<TextAsset>("Levels").text).tables;
        }
        return Array.Find(tables, t => t.name == type + "_" + set).levels;
    }
}

[Serializable]
public class CircleData
{
    public string id;
    public int num;
    public float pitch = 1;
    public bool expand;
    public bool veer;
    public ArcData[] circles;
}

[Serializable]
public class ArcData
{
    public int[] hitnum;
    public float speed;
}

[Serializable]
public class LevelTable
{
    public string name;
    public CircleData[] levels;
}

[Serializable]
public class LevelFile
{
    public LevelTable[] tables;
}
