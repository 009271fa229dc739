/*
 * Copies renderOrder into the particle system renderer's sortingOrder once at Start, in edit mode
 * too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleRenderOrder : MonoBehaviour {

    public int renderOrder;

    // Use this for initialization
   void Start ()
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = renderOrder;
    }
}
