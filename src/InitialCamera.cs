/*
 * Drives the intro shot before play. Start offsets the orbiting camera by center and picks a
 * skybox, light colour and particle prefab for the current level. Update circles that camera
 * around center until GameController reports the game started. StartGame hides the button and runs
 * ChangeCamera, which fades a black image in, switches to the final camera, fades back out and
 * only then lets WaypointMovement accept play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InitialCamera : MonoBehaviour
{
    public GameObject initialCamera;
    public GameObject finalCamera;
    public GameObject startButton;
    public float degrees;
    public Vector3 center;

    public Image blackImage;
    public float fadeTime;
    public Light sceneLight;
    public Light ballLight;
    public Material[] skyboxes;
    public Color[] colors;
    public GameObject[] particles;
    public Image handleImage;

    // Start is called before the first frame update
    void Start()
    {
        initialCamera.transform.position += center;

        SetSkybox();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameController.instance.gameStarted)
        {
            return;
        }

        // degrees is a speed in degrees per second; multiplying by deltaTime keeps the orbit
        // independent of frame rate.
        initialCamera.transform.RotateAround(center, Vector3.up, degrees * Time.deltaTime);
    }

    public void StartGame()
    {
        startButton.SetActive(false);
        StartCoroutine(ChangeCamera());
    }

    public IEnumerator ChangeCamera()
    {
        blackImage.gameObject.SetActive(true);
        float countdown = 0;
        float percent = 0;
        Color col = blackImage.color;

        while (countdown < fadeTime)
        {
            countdown += Time.deltaTime;
            percent = countdown / fadeTime;

            col.a = percent;
            blackImage.color = col;

            yield return null;
        }
        col.a = 1;
        blackImage.color = col;
        yield return null;

        initialCamera.SetActive(false);
        finalCamera.SetActive(true);

        // Runs the fade in reverse from fully opaque; with a fadeTime of 0.5, alpha falls from 1
        // toward 0 over half a second.
        countdown = fadeTime;
        percent = 1;

        while (countdown > 0)
        {
            countdown -= Time.deltaTime;
            percent = countdown / fadeTime;

            col.a = percent;
            blackImage.color = col;

            yield return null;
        }
        col.a = 0;
        blackImage.color = col;
        blackImage.gameObject.SetActive(false);
        yield return null;

        WaypointMovement.instance.canPlay = true;
    }

    public void SetSkybox()
    {
        // Ten levels share each theme index: levels 0–9 map to 0 and 10–19 to 1. The skyboxes,
        // colors and particles arrays each need one entry per block.
        int id = Mathf.FloorToInt(IntersceneData.currentLevel / 10);

        initialCamera.GetComponent<Skybox>().material = skyboxes[id];
        finalCamera.GetComponent<Skybox>().material = skyboxes[id];

        sceneLight.color = colors[id];

        Instantiate(particles[id]);

        handleImage.sprite = BallCollection.instance.balls[GameData.instance.activeBall].render;
    }
}
