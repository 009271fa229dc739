/*
 * Sets this object's Renderer sortingOrder from renderOrder at Start, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderOrder : MonoBehaviour {

    public int renderOrder;

    // Use this for initialization
   void Start ()
    {
        GetComponent<Renderer>().sortingOrder = renderOrder;
    }
}
