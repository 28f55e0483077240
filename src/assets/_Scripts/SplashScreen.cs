using UnityEngine;

/// <summary>
/// Provides basic splashscreen functionality for the Unity game engine. Simply attach to an empty GameObject and enter a valid level to load.
/// </summary>
public class SplashScreen : MonoBehaviour {
    /// <summary>
    /// Centered/Stretched
    /// </summary>
    public enum LogoPositioning {
        Centered,
        Stretched
    }
    /// <summary>
    /// Primarily useful for Splashscreen Prefab, allows the splashscreen to stay active in between levels.
    /// </summary>
    public enum SplashType
    {
        LoadNextLevelThenFadeOut,
        FadeOutThenLoadNextLevel

        
    }

    /// <summary>
    /// Set only in LoadNextLevelThenFadeOut mode; gates the camera cleanup in OnLevelWasLoaded.
    /// </summary>
    private bool loadingNextLevel;

    public int guiDepth;
    public int maxHeight = 384;
    public Texture2D splashLogo;
    public bool waitForInput;
    private float timeFadingInFinished;

    private Game_Data gameData;

    public string levelToLoad = string.Empty;
    public float fadeSpeed = 0.3f;
    public float waitTime = 0.5f;
    public bool startAutomatically = true;

    public SplashType splashType;

    private enum FadeStatus {
        Paused,
        FadeIn,
        FadeWaiting,
        FadeOut
    }

    private FadeStatus status = FadeStatus.FadeIn;
    private float alpha;
    private Camera oldCam;
    private GameObject oldCamGO;
    public LogoPositioning logoPositioning;
    private Rect splashLogoPos = new Rect();

    void Awake()
    {
        gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
        // Doubled once per instance, so the inspector's 0.5 gives a one-second hold after fade-in.
        waitTime *= 2.0f;
    }

    /// <summary>
    /// Obtain oldCam (the main camera in the scene)
    /// </summary>
    void Start() {
        if (startAutomatically) {
            status = FadeStatus.FadeIn;
        } else {
            status = FadeStatus.Paused;
        }
        
        oldCam = Camera.main;

        oldCamGO = Camera.main.gameObject;

        //Positioning
        if (logoPositioning == LogoPositioning.Centered) {
            // Top-left corner that centres the logo, e.g. a 1024-wide screen and 256-wide logo
            // give x = 384.
            splashLogoPos.x = (Screen.width * 0.5f) - splashLogo.width * 0.5f;
            splashLogoPos.y = (Screen.height * 0.5f) - splashLogo.height * 0.5f;
            splashLogoPos.width = splashLogo.width;
            splashLogoPos.height = splashLogo.height;
        }
        else {
            float delta = splashLogo.height / splashLogo.width;
            // Height is capped by maxHeight and the screen, e.g. 384 on a 768-tall screen.
            splashLogoPos.height = Mathf.Min(maxHeight, Screen.height);
            splashLogoPos.width = (int)(Mathf.Min(maxHeight, Screen.height) * delta);
            splashLogoPos.x = (Screen.width * 0.5f) - splashLogoPos.width * 0.5f;
            splashLogoPos.y = (Screen.height * 0.5f) - splashLogoPos.height * 0.5f;
        }

        if (splashType == SplashType.LoadNextLevelThenFadeOut)
        {
            // Keeps this object and the main camera across the level load so the fade-out finishes
            // over the new scene.
            DontDestroyOnLoad(this);

            DontDestroyOnLoad(Camera.main);

        }

        //Make sure there are at least 2 levels in the game (this: 1, level to load: >=1)
        if ( Application.levelCount <= 1 || levelToLoad == string.Empty ) {
            Debug.LogWarning("Invalid levelToLoad value.");
        }
    }

    /// <summary>
    /// Useful method to start splash from elsewhere, say, when data has finished loading.
    /// </summary>
    public void StartSplash() {
        // Required to begin when startAutomatically is false, as Start leaves the splash Paused.
        status = FadeStatus.FadeIn;

    }

    /// <summary>
    /// Check status and update the texture alpha value accordingly.
    /// </summary>
    void Update() {
        // Paused does nothing; the switch from FadeIn to FadeWaiting happens in OnGUI once alpha
        // exceeds 1.
        switch (status) {
            case FadeStatus.FadeIn:
                alpha += fadeSpeed * Time.deltaTime;

                break;

            case FadeStatus.FadeWaiting:
                // && binds tighter than ||: without waitForInput the timer ends the wait; with it,
                // any held key does.
                if (!waitForInput && Time.time >= (timeFadingInFinished + waitTime) || waitForInput && Input.anyKey) {
                    status = FadeStatus.FadeOut;
                }
                break;

            case FadeStatus.FadeOut:
                // Alpha keeps falling until OnGUI sees it below 0.
                alpha += -fadeSpeed * Time.deltaTime;

                break;
        }
    }

    /// <summary>
    /// Draw and animate the logo/texture accordingly alongside the current fade status.
    /// </summary>
    void OnGUI() {

        GUI.depth = guiDepth;

        if ( splashLogo != null ) {
            // Alpha overshoots 0 and 1 between frames; the clamp keeps the drawn colour in range.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(alpha));
            GUI.DrawTexture(splashLogoPos, splashLogo);

            // If the logo currently is completely visible and are currently fading in, time to wait for the specified seconds in the inspector
            if (alpha > 1) {
                // Switch to the next state, waiting for something to happen (expiring in a couple seconds)
                status = FadeStatus.FadeWaiting;
                // Store the time at which we finished fading in, this is used to calculate the exact time we should be waiting
                timeFadingInFinished = Time.time;
                // Resetting to exactly 1 stops this block repeating, since the test is strictly
                // greater than 1.
                alpha = 1;

                // If Splash Type is set to Load Next Level Then Fade Out, display the next level before fading out.
                // Guarantees smooth transition between levels.
                if (splashType == SplashType.LoadNextLevelThenFadeOut) {
                    oldCam.depth = -1000; //Always render behind the next WorldCamera
                    loadingNextLevel = true; //This is fine as a bool, as it's a single splash scene prefab.
                    if (Application.levelCount >= 1 && levelToLoad != string.Empty)
                    {
                        // Applied before each level load in both splash modes.
                        gameData.SetResolution();
                        Application.LoadLevel(levelToLoad);
                    }
                }
            }
            // When all the fading and waiting is done, switch to the next level;
            // This only occurs during fade out.
            if (alpha < 0) {
                
                if (splashType == SplashType.FadeOutThenLoadNextLevel)
                {
                    if (Application.levelCount >= 1 && levelToLoad != string.Empty)
                    {
                        gameData.SetResolution();
                        Application.LoadLevel(levelToLoad);
                    }

                }
                else
                {
                    //Destroy Old Splash Screen Camera, replace with game world camera and GUI
                    Destroy(oldCamGO);
                    // Removes only this component, not its GameObject.
                    Destroy(this);
                }

            }
        }

    }

    void OnLevelWasLoaded(int lvlIdx)
    {
        // Only the persisted splash strips its camera's listener and GUI layer, leaving those
        // roles to the new scene's camera.
        if (loadingNextLevel)
        {

            //Disable prefab components related to splash screen:
            Destroy(oldCam.GetComponent<AudioListener>());
            Destroy(oldCam.GetComponent<GUILayer>());


        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1));
    }
}
