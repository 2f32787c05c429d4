/*
 * Passes textureRamp and rampOffset (kept to -1..1 in the inspector) to the inherited material on
 * each render, then blits the camera image through that material into destination.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [AddComponentMenu("Image Effects/Color Adjustments/Grayscale")]
    public class Grayscale : ImageEffectBase
    {
        public Texture textureRamp;
        [Range(-1.0f, 1.0f)]
        public float rampOffset;

        // Called by the camera to apply the image effect
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            material.SetTexture("_RampTex", textureRamp);
            material.SetFloat("_RampOffset", rampOffset);
            Graphics.Blit(source, destination, material);
        }
    }
}
