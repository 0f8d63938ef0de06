/*
 * Shows a brief muzzle flash when a weapon fires. Start copies the inspector light settings to the
 * Light, then hides the light and the three muzzle sprites. Each ShootFX call records whether the
 * shooter is the player and starts a coroutine. That coroutine picks random sprites, shows them
 * for about 0.01 seconds, then hides them again. Only the player's shots turn on the light and
 * play the smoke and heat particles.
 */
using System.Collections;
using UnityEngine;

public class FireFX : MonoBehaviour
{
    [Header("Random muzzle effects")]
    public Sprite[] randomMuzzleSideSprite;
    public Sprite[] randomMuzzleSprite;

    [Header("Muzzle positions")]
    public GameObject muzzleFlash;
    public GameObject sideMuzzle, topMuzzle;

    [Header("Light")]
    public GameObject lightFlash;
    [Range(1, 4)]
    public float lightIntensity;
    [Range(15, 75)]
    public float lightRange;

    [Header("Particle systems")]
    public ParticleSystem shotgunSparks;
    public ParticleSystem gunSmoke, heatParticles;

    bool isPlayer;
    
    /// <summary>
    /// Intensity and range are copied to the Light only here, so later edits to the two fields do
    /// not reach it through this class.
    /// </summary>
    void Start()
    {
        lightFlash.GetComponent<Light>().intensity = lightIntensity;
        lightFlash.GetComponent<Light>().range = lightRange;

        lightFlash.GetComponent<Light>().enabled = false;

        muzzleFlash.GetComponent<Renderer>().enabled = false;
        sideMuzzle.GetComponent<Renderer>().enabled = false;
        topMuzzle.GetComponent<Renderer>().enabled = false;
    }

    public void ShootFX(bool player)
    {
        // The flag is a shared field that the coroutine reads both before and after its wait, so a
        // second ShootFX call in that gap decides how the first one ends.
        isPlayer = player;
        StartCoroutine("Shoot");
    }
    
    IEnumerator Shoot()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1; an
        // empty array throws here.
        muzzleFlash.GetComponent<SpriteRenderer>().sprite = randomMuzzleSprite[Random.Range(0, randomMuzzleSprite.Length)];
        sideMuzzle.GetComponent<SpriteRenderer>().sprite = randomMuzzleSideSprite[Random.Range(0, randomMuzzleSideSprite.Length)];
        // The top muzzle draws from the side sprite set, independently of the side muzzle's pick.
        topMuzzle.GetComponent<SpriteRenderer>().sprite = randomMuzzleSideSprite[Random.Range(0, randomMuzzleSideSprite.Length)];

        muzzleFlash.GetComponent<SpriteRenderer>().enabled = true;
        sideMuzzle.GetComponent<SpriteRenderer>().enabled = true;
        topMuzzle.GetComponent<SpriteRenderer>().enabled = true;

        if (isPlayer)
        {
            lightFlash.GetComponent<Light>().enabled = true;
            gunSmoke.Play();
            heatParticles.Play();
        }

        // WaitForSeconds resumes no earlier than the next frame, so the flash is visible for at
        // least one frame.
        yield return new WaitForSeconds(0.01f);

        if (isPlayer)
        {
            lightFlash.GetComponent<Light>().enabled = false;
        }

        muzzleFlash.GetComponent<SpriteRenderer>().enabled = false;
        sideMuzzle.GetComponent<SpriteRenderer>().enabled = false;
        topMuzzle.GetComponent<SpriteRenderer>().enabled = false;
    }
}
