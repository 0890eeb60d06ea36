/*
 * Applies one full-screen effect to a camera's rendered image through Unity's OnRenderImage hook.
 * Awake creates a material for each shader and selects the inspector's defaultEffect, and
 * setEffect can switch effects at run time. Each OnRenderImage blits the source to the destination
 * through the chosen material, with strength setting the blur passes and the brightness.
 */
using UnityEngine;

namespace Jaldalin.Gfx {
    public class PostRender : MonoBehaviour {

        public enum RenderEffect {
            None = 0,
            BoxBlur = 1,
            Brighten = 2,
            Greyscale = 3
        }

        public RenderEffect defaultEffect;
        [Range(0, 100)]
        public int strength = 0;

        private static Material BOX_BLUR;
        private static Material BRIGHTEN;
        private static Material GREYSCALE;

        private RenderEffect effect;
        private Material material;

        /// <summary>
        /// The materials are static and rebuilt by each instance's Awake. The identity checks in
        /// OnRenderImage are made on the selected effect, not on these materials.
        /// </summary>
        private void Awake() {
            BOX_BLUR = new Material(Shader.Find("Jaldalin/BoxBlur"));
            BRIGHTEN = new Material(Shader.Find("Jaldalin/Brighten"));
            GREYSCALE = new Material(Shader.Find("Jaldalin/Greyscale"));

            setEffect(defaultEffect);
        }

        public RenderEffect getEffect() {
            return effect;
        }

        /// <summary>
        /// A value outside the four cases leaves material unchanged while effect is still updated.
        /// </summary>
        public void setEffect(RenderEffect effect) {
            switch (effect) {
                case RenderEffect.None:
                    material = null;
                    break;
                case RenderEffect.BoxBlur:
                    material = BOX_BLUR;
                    break;
                case RenderEffect.Brighten:
                    material = BRIGHTEN;
                    break;
                case RenderEffect.Greyscale:
                    material = GREYSCALE;
                    break;
            }
            this.effect = effect;
        }

        private void OnRenderImage(RenderTexture src, RenderTexture dst) {
            if (material != null) {
                // Handle Box blur effect with multiple passes
                if (effect == RenderEffect.BoxBlur) {
                    // Strength 0 to 100 sets the passes and the resolution: 25 gives 2 passes at
                    // full size, 55 gives (55-30)/10 = 2 passes at half size, and below 10 gives 0
                    // passes, a plain copy.
                    int strength = this.strength < 30 ? this.strength / 10 : (this.strength - 30) / 10;
                    int downscale = this.strength < 30 ? 0 : 1;
                    int width = src.width >> downscale;
                    int height = src.height >> downscale;

                    RenderTexture tmp = RenderTexture.GetTemporary(width, height);
                    Graphics.Blit(src, tmp);
                    // Each pass blurs into a fresh temporary and releases the previous one, so at
                    // most two temporaries are held at once.
                    for (int i = 0; i < strength; ++i) {
                        RenderTexture tmp2 = RenderTexture.GetTemporary(width, height);
                        Graphics.Blit(tmp, tmp2, material);
                        RenderTexture.ReleaseTemporary(tmp);
                        tmp = tmp2;
                    }

                    Graphics.Blit(tmp, dst);
                    RenderTexture.ReleaseTemporary(tmp);
                }

                // Handle Brighten effect by passing values via the shader
                else if (effect == RenderEffect.Brighten) {
                    // Maps strength 0 to 100 onto 1.0 to 2.0, so 50 gives 1.5. The value is set
                    // just before the blit because the material is shared by all instances.
                    material.SetFloat("_Strength", 1f + this.strength * 0.01f);
                    Graphics.Blit(src, dst, material);
                }

                // Normal Blit
                else {
                    Graphics.Blit(src, dst, material);
                }
			}

            // No effect is applied
            else {
				Graphics.Blit(src, dst);
			}
        }
    }
}
