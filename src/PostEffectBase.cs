/*
 * Base for camera image effects: builds a material from the assigned shader on first use and
 * caches it for subclasses through _Material.
 */
using UnityEngine;
/// <summary>
/// 图像后处理的Shader基类拿来使用。
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostEffectBase : MonoBehaviour
{
    public Shader shader;

    Material _material;
    /// <summary>
    /// 找到使用的shader 
    /// </summary>
    public Material _Material
    {
        get
        {
            // Only a non-null material is cached, so with no shader or an unsupported one
            // GenerateMaterial is tried again on every access and subclasses skip rendering.
            if (_material == null)
            {
                _material = GenerateMaterial(shader);
            }
            return _material;
        }
    }
    /// <summary>
    /// 生成shader
    /// </summary>
    /// <param name="shader"></param>
    /// <returns></returns>
    protected Material GenerateMaterial(Shader shader)
    {
        if (shader == null)
        {
            return null;
        }

        if (!shader.isSupported)//硬件加上shader没有写错。
        {
            return null;
        }
        //通过shader生成材质
        Material material = new Material(shader);

        // DontSave keeps this runtime-created material out of the saved scene, which matters
        // because the class also runs in edit mode.
        material.hideFlags = HideFlags.DontSave;

        if (material)
        {
            return material;
        }
        return null;
    }
}
