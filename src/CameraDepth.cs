/*
 * Switches the camera between above-water and underwater looks by casting a ray down at the water
 * each frame. Crossing the surface shifts the camera and its controller's target by one unit.
 * While submerged, the fog is forced to the underwater colour and density and the skybox is
 * replaced; above water, the fog and skybox values saved in Start are restored. Surfacing can
 * start coroutines for droplets, a particle burst and a refraction quad, and submerging cancels
 * them.
 */
using UnityEngine;
using System.Collections;

public class CameraDepth : MonoBehaviour
{
    private bool submerged;
    [SerializeField] private bool showParticles;
    [SerializeField] private bool showDisortQuad;
    [SerializeField] private bool showWaterDroplets;

    public Color underwaterColor;
    private bool defaultFog;
    private Color defaultFogColor;
    private float defaultFogDensity;
    private Material defaultSkybox;
    private Material noSkybox;
    private FrostEffect effect;

    [SerializeField] private MeshRenderer disortQuad;
    [SerializeField] private ParticleSystem particles;
    

    private CameraController camController;

    private  float offset = 100;
    private int layerMask = 16;

    // Use this for initialization
    void Start ()
    {
        Camera.main.backgroundColor = underwaterColor;

        defaultFog = RenderSettings.fog;
        defaultFogColor = RenderSettings.fogColor;
        defaultFogDensity = RenderSettings.fogDensity;

        defaultSkybox = RenderSettings.skybox;

        effect = gameObject.GetComponent<FrostEffect>();
        camController = Camera.main.gameObject.GetComponent<CameraController>();
    }

    // Update is called once per frame
    void Update ()
    {
        RaycastHit hit;

        // The ray starts offset units above the camera and reaches offset units below it, so
        // hit.distance - offset is the camera's height above the hit surface.
        if (Physics.Raycast(gameObject.transform.position + Vector3.up * offset, Vector3.down, out hit, offset * 2, layerMask))
        {
            // The one-unit shift on each crossing keeps this from flipping every frame. For an
            // unrotated camera at height 0.3, submerging moves it to about -0.7. It must then rise
            // past -0.35 before surfacing moves it back up to about 0.65.
            if (hit.distance - offset < 0.35f && !submerged)
            {
                submerge();
            }
            else if (hit.distance - offset > -0.35f  && submerged)
            {
                surface();
            }
            
            if (submerged)
            {
                RenderSettings.fog = true;
                RenderSettings.fogColor = underwaterColor;
                RenderSettings.fogDensity = 0.04f;

                RenderSettings.skybox = noSkybox;
            }
            else
            {
                RenderSettings.fog = defaultFog;
                RenderSettings.fogColor = defaultFogColor;
                RenderSettings.fogDensity = defaultFogDensity;

                RenderSettings.skybox = defaultSkybox;
            }
        }
    }

    private void submerge()
    {
        camController.target.position += Vector3.down;

        effect.FrostAmount = 0;
        particles.Clear();

        // Stops any surfacing effects still running, so they no longer change frost, particles or
        // the quad once underwater.
        StopAllCoroutines();

        gameObject.transform.Translate(Vector3.down);
        submerged = true;
    }

    private void surface()
    {
        camController.target.position += Vector3.up;
        
        if (showWaterDroplets)
        {
            StartCoroutine(clearCamera(1.0f));
        }

        if (showParticles)
        {
            particles.Emit(10);
            StartCoroutine(clearParticles(1.0f));
        }

        if (showDisortQuad)
        {
            StartCoroutine(clearQuad(0.5f));
        }

        gameObject.transform.Translate(Vector3.up);

        submerged = false;
    }

    /// <summary>
    /// Lowers FrostAmount from 0.5 until it passes 0.2, a drop of 0.3 over about time seconds;
    /// unscaled time keeps it running while timeScale is 0.
    /// </summary>
    IEnumerator clearCamera(float time)
    {
        float value = 0.5f;
        float evaporationRate = 0.3f / time;

        while (value > 0.2)
        {
            effect.FrostAmount = value;

            value -= Time.unscaledDeltaTime * evaporationRate;
            
            yield return null;
        }
    }

    IEnumerator clearParticles(float time)
    {
        particles.gameObject.SetActive(true);
        particles.Stop();

        float value = 0;
        float fadingRate = 1.0f / time;

        // Waits about time seconds of unscaled time, then hides the particle object and restarts
        // the system.
        while (value < 1)
        {
            value += Time.unscaledDeltaTime * fadingRate;

            yield return null;
        }

        particles.gameObject.SetActive(false);
        particles.Play();
    }

    IEnumerator clearQuad(float time)
    {
        disortQuad.gameObject.SetActive(true);

        float value = 18;
        // Refraction falls from 18 toward 0. The rate starts at 18/time and grows 1% per frame, so
        // the quad clears a little sooner than time seconds.
        float decrementRate = 18 / time;

        while (value > 0)
        {
            disortQuad.material.SetFloat("_Refraction", value);

            value -= Time.unscaledDeltaTime * decrementRate;
            decrementRate *= 1.01f;

            yield return null;
        }

        disortQuad.gameObject.SetActive(false);
    }
}
