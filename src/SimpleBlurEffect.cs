/*
 * Image-effect blur that downsamples the source and runs the material's pass back and forth for a
 * set number of iterations, controlled by a single blur radius.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SimpleBlurEffect : PostEffectBase
{
    public float BlurRadius = 1.0f;
    public int downSample = 2;
    public int iteration = 3;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (_Material)
        {
            RenderTexture temp1 = RenderTexture.GetTemporary(source.width >> downSample, source.height >> downSample, 0, source.format);

            RenderTexture temp2 = RenderTexture.GetTemporary(source.width >> downSample, source.height >> downSample, 0, source.format);

            Graphics.Blit(source, temp1);

            // Each iteration does two material passes, temp1→temp2→temp1, so the default of 3
            // iterations is 6 passes and the result always ends in temp1.
            for (int k = 0; k < iteration; ++k)
            {
                _Material.SetFloat("_BlurRadius", BlurRadius);

                Graphics.Blit(temp1, temp2, _Material);
                Graphics.Blit(temp2, temp1, _Material);
            }
            Graphics.Blit(temp1, destination);

            RenderTexture.ReleaseTemporary(temp1);
            RenderTexture.ReleaseTemporary(temp2);

        }

    }
}
