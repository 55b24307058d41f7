/*
 * Builds a flat ring-sector mesh from SectorData. Vertices alternate between the outer and inner
 * radius, stepping from angleDegree down to 0. Each pair is joined to the next pair by two
 * triangles, and UVs are mapped from the square around the outer radius.
 */
using UnityEngine;
/// <summary>
/// 生成圆环数据源
/// </summary>
public class CircleMake
{
    public static Mesh CreateMesh(SectorData newData)
    {
        float radius = newData.Radius;
        float innerRadius = newData.innerRadius;
        float angleDegree = newData.angleDegree;

        // Sectors with a hole lose 2 degrees to leave a gap between neighbours; full discs keep
        // their angle.
        if (innerRadius != 0) { angleDegree -= 2; }

        // Segment count follows arc length at about one segment per 10 units; 90 degrees at radius
        // 200 is about 314 units, giving 31 segments.
        int segments = (int)(angleDegree / 180f * Mathf.PI * radius / 10f);
        int vertices_count = segments * 2 + 2;//顶点数目
        Vector3[] vertices = new Vector3[vertices_count];
        float centAngle = Mathf.Deg2Rad * angleDegree;

        float cur_centAngle = centAngle;//弧度
        float everyAngle = centAngle / segments;
        // Starts at the end angle and steps toward zero, so vertex pairs run clockwise.
        for (int i = 0; i < vertices_count; i += 2)
        {
            float cosA = Mathf.Cos(cur_centAngle);
            float sinA = Mathf.Sin(cur_centAngle);
            vertices[i] = new Vector3(radius * cosA, radius * sinA, 0);
            vertices[i + 1] = new Vector3(innerRadius * cosA, innerRadius * sinA, 0);
            cur_centAngle -= everyAngle;
        }
        //三角形绕序列
        int triangles_count = segments * 6;
        int[] triangles = new int[triangles_count];
        int trisindex = 0;
        int vertsindex = 0;
        while (trisindex < triangles_count)
        {
            // Each quad between pair k and pair k+1 is split into two triangles.
            triangles[trisindex] = vertsindex;
            triangles[trisindex + 1] = vertsindex + 3;
            triangles[trisindex + 2] = vertsindex + 1;

            triangles[trisindex + 3] = vertsindex + 2;
            triangles[trisindex + 4] = vertsindex + 3;
            triangles[trisindex + 5] = vertsindex;
            trisindex += 6;
            vertsindex += 2;
        }

        //计算UV
        Vector2[] uvs = new Vector2[vertices.Length];
        for (int i = 0; i < vertices_count; i++)
        {
            // Maps the outer radius square to 0..1, so the texture is sampled as if for a full
            // circle whatever the sector angle.
            uvs[i] = new Vector2(vertices[i].x / radius / 2 + 0.5f, vertices[i].y / radius / 2 + 0.5f);
        }

        //赋值 Mesh
        Mesh m = new Mesh();
        m.vertices = vertices;
        m.triangles = triangles;
        m.uv = uvs;
        m.RecalculateNormals();
        m.RecalculateTangents();
        return m;
    }
}
