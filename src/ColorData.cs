/*
 * Supplies per-level colours and sprite sets. Each lookup maps a 1-based level id to a palette
 * slot with (id - 1) % 20 / 5, so ids 1–5 use slot 0, ids 6–10 slot 1, and the pattern repeats
 * every 20 levels. The arrays therefore need four entries.
 */
using UnityEngine;

public class ColorData : SingletonMono<ColorData>
{
    //圆环配置
    public Color[] CenterColor;
    public Sprite[] BoundayLight;
    public Texture2D[] BallEff;

    public ColorValue hit_0;
    public ColorValue hit_1;
    public ColorValue[] hit_2;


    public ColorValue GetSprite(int lvid, int hitnum)
    {
        ColorValue val = hit_0;
        switch (hitnum)
        {
            case 0:
                val = hit_0;
                break;
            case 1:
                val = hit_1;
                break;
            case 2:
                // Only hit count 2 varies by level; any count outside 0–2 falls back to hit_0.
                int lvidx = (lvid - 1) % 20 / 5;
                val = hit_2[lvidx];
                break;
        }
        return val;
    }

    public Color GetCenterColorByLevelId(int idx)
    {
        return CenterColor[(idx - 1) % 20 / 5];
    }

    public Sprite GetBoundayLightByLevelId(int idx)
    {
        return BoundayLight[(idx - 1) % 20 / 5];
    }

    public int GetColorIdx(int idx)
    {
        return (idx - 1) % 20 / 5;
    }
}

/// <summary>
/// Serializable so each sprite group can be filled in the inspector.
/// </summary>
[System.Serializable]
public class ColorValue
{
    public Sprite[] spr_Circle;
    public Sprite[] spr_CircleBoundary;
    public Sprite[] spr_Light;
    public Sprite[] spr_LightBoundary;
}
