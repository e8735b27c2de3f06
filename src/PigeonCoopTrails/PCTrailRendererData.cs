/*
 * Serializable trail drawing settings, namely material, color and size over life, tiling length,
 * stretch and forward-override options. Lifetime defaults to 1 and SizeOverLife to an empty curve.
 */
using System;
using UnityEngine;

namespace PigeonCoopTrails
{
    /// <summary>
    /// 拖尾渲染数据
    /// </summary>
    [Serializable]
    public class PCTrailRendererData
    {
        public Material TrailMaterial;
        public Gradient ColorOverLife;
        public float MaterialTileLength;
        public bool StretchToFit;
        public bool UseForwardOverride;
        public Vector3 ForwardOverride;
        public bool ForwardOverideRelative;
        public float Lifetime = 1f;
        public AnimationCurve SizeOverLife = new AnimationCurve();
    }
}
