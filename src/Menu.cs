/*
 * Controls the game's flow between the paused menu, play and the end sequence. Start runs
 * gameBegin and then pause, so the scene opens paused with the menu shown while the black overlay
 * fades out on unscaled time. After that, Escape toggles pause, and while paused the slider feeds
 * the look sensitivity. gameOver hides the HUD and starts two ten-second phases, first the text
 * fading in and then the overlay fade, before restart reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public GameObject menuPanel;
    public Slider sensitivitySlider;
    public Text sensitivityText;
    public Settings settings;
    public Image fadeImage;
    public Camera mainCamera;
    public GameObject hudPanel;
    public Text gameOverText;
    public GameObject gameOverTrackAnchor;
    public Player player;
    public Camera overlayCamera;
    public AudioSource beginSound;
    public AudioSource gameOverSound;

    private bool paused;
    private float beginDelta;
    private bool begin;
    private float gameOverDelta;
    private bool gameIsOver;
    private float watchGameOverDelta;

    private void Start()
    {
        gameBegin();
        pause();
    }

    private void Update()
    {
        if (begin)
        {
            // Holds the screen black until more than 60 frames have rendered.
            if (Time.renderedFrameCount > 60)
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                Color fadeColor = fadeImage.color;
                // Unscaled time is needed because pause() has set timeScale to 0. The fraction
                // goes from 1 to 0 over five seconds.
                beginDelta -= Time.unscaledDeltaTime;
                fadeColor.a = Utility.easeOut(0, 1, beginDelta / 5f);
                fadeImage.color = fadeColor;
                if (beginDelta <= 0)
                {
                    begin = false;
                    fadeImage.enabled = false;
                }
            }
        }
        else
        {
            // Escape is blocked during the end sequence and only works once the opening fade has
            // finished.
            if (Input.GetKeyUp(KeyCode.Escape) && !gameIsOver)
            {
                paused = !paused;
                if (paused)
                {
                    pause();
                }
                else
                {
                    resume();
                }
            }
            if (paused)
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                sensitivityText.text = "Sensitivity " + sensitivitySlider.value;
                // The label shows the raw slider value, while the setting gets 0.15 of it, so 10
                // becomes 1.5.
                settings.mouseLookSensitivity = sensitivitySlider.value * 0.15f;
            }
            else
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
        }
        if (gameIsOver)
        {
            gameOverDelta -= Time.deltaTime;
            Color gameOverColor = gameOverText.color;
            // At gameOverDelta 10 the fraction is 1 and the text is invisible; it reaches full
            // opacity as the delta reaches 0.
            gameOverColor.a = Mathf.SmoothStep(1, 0, gameOverDelta / 10f);
            gameOverText.color = gameOverColor;
            // Pins the camera to the anchor and keeps it aimed at the player each frame.
            mainCamera.transform.position = gameOverTrackAnchor.transform.position;
            mainCamera.transform.LookAt(player.transform.position);
            if (gameOverDelta <= 0)
            {
				fadeImage.enabled = true;
				Color fadeColor = fadeImage.color;
				fadeColor.a = Utility.easeOut(1, 0, watchGameOverDelta / 10f);
				fadeImage.color = fadeColor;
                watchGameOverDelta -= Time.deltaTime;
                if (watchGameOverDelta <= 0)
                {
                    restart();
                }
            }
        }
    }

    public void pause()
    {
        paused = true;
        Time.timeScale = 0;
        menuPanel.SetActive(true);
    }

    public void resume()
    {
        paused = false;
        Time.timeScale = 1;
        menuPanel.SetActive(false);
    }

    public void restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void exit()
    {
        Application.Quit();
    }

    private void gameBegin()
    {
        menuPanel.SetActive(true);
        beginDelta = 5;
        fadeImage.enabled = true;
        fadeImage.color = Color.black;
        begin = true;
        // Time.timeScale survives a scene reload, so it is reset here before Start pauses again.
        Time.timeScale = 1;
        gameOverText.enabled = false;
        beginSound.Play();
    }

    public void gameOver()
    {
        gameOverText.enabled = true;
        gameOverDelta = 10;
        gameIsOver = true;
        hudPanel.SetActive(false);
        watchGameOverDelta = 10;
        overlayCamera.enabled = false;
        gameOverSound.Play();
        beginSound.Stop();
    }
}
