/*
 * Image-effect blur: downsamples the camera image, then alternates vertical and horizontal passes
 * of the base class's material for a set number of iterations.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GaussianBlur : PostEffectBase
{

    public float BlurRadius = 1.0f;
    public int downSample = 2;
    public int iteration = 1;
  
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (_Material)
        {
            // Each right shift halves a side, so downSample 2 turns a 1920×1080 source into
            // 480×270.
            RenderTexture temp1 = RenderTexture.GetTemporary(source.width >> downSample, source.height >> downSample, 0, source.format);

            RenderTexture temp2 = RenderTexture.GetTemporary(source.width >> downSample, source.height >> downSample, 0, source.format);

      

            Graphics.Blit(source, temp1);
      
            // A vertical pass into temp2 then a horizontal pass back into temp1, so after each
            // iteration the result is in temp1, which is what gets copied to destination.
            for (int k = 0; k < iteration; ++k)
            {
                _Material.SetVector("_offsets", new Vector4(0.0f, BlurRadius, 0.0f, 0.0f));

                Graphics.Blit(temp1, temp2, _Material);

                _Material.SetVector("_offsets", new Vector4(BlurRadius, 0.0f, 0.0f, 0.0f));

                Graphics.Blit(temp2, temp1, _Material);
            }
            Graphics.Blit(temp1, destination);

            RenderTexture.ReleaseTemporary(temp1);

            RenderTexture.ReleaseTemporary(temp2);
        }
    }
}
