/*
 * Configures an arc's break burst. Both particle systems emit from the arc's mesh in its colour,
 * the second capped at half as many particles, and both collide with the boundary planes.
 */
using UnityEngine;

public class GameArcBreakEff : MonoBehaviour
{
    [SerializeField]
    ParticleSystem parsys_1;
    [SerializeField]
    ParticleSystem parsys_2;
    public ParticleSystem[] subParsys;

    public void SetValue(Mesh mesh, Color color, int maxCount, Transform[] allboundry)
    {
        //设置粒子系统发射范围为当前环的扇形
        SetParticleValue(parsys_1, mesh, color, maxCount, allboundry);
        // Integer halving, so a cap of 7 gives 3.
        SetParticleValue(parsys_2, mesh, color, maxCount / 2, allboundry);
    }

    void SetParticleValue(ParticleSystem parsys, Mesh mesh, Color color, int maxCount, Transform[] allboundry)
    {
        //设置粒子系统发射范围
        var shape = parsys.shape;
        // The module structs are handles; setting their fields changes the live particle system.
        shape.mesh = mesh;
        //设置粒子颜色
        var main = parsys.main;
        main.startColor = color;
        main.maxParticles = maxCount;
        //设置碰撞边界
        var colli = parsys.collision;
        // Boundary i becomes collision plane i, in array order.
        for (int i = 0; i < allboundry.Length; i++)
        {
            colli.SetPlane(i, allboundry[i]);
        }
    }

    public void UpdateSubParsys(Color color)
    {
        for (int i = 0; i < subParsys.Length; i++)
        {
            // Null entries are skipped, so slots may be left empty.
            if (subParsys[i] != null)
            {
                var main = subParsys[i].main;
                main.startColor = color;
            }
        }
    }


}
