/*
 * Pairs a loaded AssetBundle with a reference count that starts at 1 when the record is created.
 */
using UnityEngine;

public class AssetBundleInfo
{
    public AssetBundle m_AssetBundle;  // 多次资源ab包加载， 应该是全局唯一的一份
    public int m_ReferencedCount; //资源ab包引用数量管理

    public AssetBundleInfo(AssetBundle assetBundle)
    {
        m_AssetBundle = assetBundle;
        m_ReferencedCount = 1; // 新创建AssetBundle时，引用计数为1
    }
}
