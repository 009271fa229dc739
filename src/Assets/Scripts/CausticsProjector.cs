/*
 * Animates caustics by feeding the projector's material one texture from frames after another on a
 * fixed timer, wrapping back to the first.
 */
using UnityEngine;
 
namespace Assets.Scripts
{
    [ExecuteInEditMode]
    class CausticsProjector : MonoBehaviour
    {
        public Texture2D[] frames;
        private int frameIndex;
        public float fps = 30;
        private Projector projector;

        void Start()
        {
            projector = GetComponent<Projector>();
            NextFrame();
            // Shows the first frame at once, then repeats every 1/fps seconds; at fps 30 the
            // interval is about 0.033 s.
            InvokeRepeating("NextFrame", 1 / fps, 1 / fps);
        }

        void NextFrame()
        {
            projector.material.SetTexture("_ShadowTex", frames[frameIndex]);
            // Wraps the index, so with four frames it runs 0, 1, 2, 3, 0.
            frameIndex = (frameIndex + 1) % frames.Length;
        }
    }
}
