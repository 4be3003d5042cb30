/*
 * Runs the tile-tapping game scene. Start loads the ad and message settings, sets up the ad
 * manager, resets the static game state shared with the tile scripts and spawns five tiles. Each
 * frame it adds a tile as the camera climbs and, once the game has started, moves this object
 * upward. When a tile sets isthegameover, it stops the music, shows the game-over panel and saves
 * the best score. Remote settings updates are saved to PlayerPrefs and read back into the static
 * flags.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class scriptthatcontrolseverything : MonoBehaviour
{
    public float MuzikosPradinisTaskas = 2f;
    private float speedupY = 7.2f;
    public GameObject objectcreatedastile;
    private float posYcreation;
    public float[] positionsinXaxis;
    public GameObject themainremai;
    public static bool thegamehavestarted;
    public static bool isthegameover;
    /// <summary>
    /// Y of the last tile placed; each new tile adds 127.1, so the first sits at -65.86.
    /// </summary>
    private float positionatYaxis = -192.96f;
    public Text scoraseinamas;
    public static int justthescorecount;
    private int previousposatwhichobjwascreated;
    public GameObject pradinismygtukaskaipprasidedagame;
    public Text tiesiogscoras;
    public Text didziausiastaskusk;
    public GameObject kaimirstaremaiatsiranda;
    public GameObject pradiniouiirkituremai;
    private bool hasplayeddeathsound = false;
    private bool hasstartedmusicandspeedup = false;
    public AudioClip soundafterdeath;
    public GameObject pgrmusicpleyros;
    private int randomnumberusedinforXcreationoftiles;
    private bool showExitButton = true;
    private bool canShowMessageToPlayers = false;
    public GameObject MessageCanvas;
    public GameObject exitButton;

    public static bool AdOn { get; private set; }

    public static bool UpdOn { get; private set; }

    public static bool UpdOpt { get; private set; }

    public static string UpdSource { get; private set; }

    private void Timeafterdeath()
    {
        kaimirstaremaiatsiranda.SetActive(true);

    }

    void createtileaftertile()
    {
        positionatYaxis = positionatYaxis + 127.1f;
        previousposatwhichobjwascreated = randomnumberusedinforXcreationoftiles;
        // Rerolls until the column differs from the previous tile's. Random.Range(0, 4) gives 0 to
        // 3, so positionsinXaxis needs at least four entries. The field starts at 0, so the first
        // tile never lands in column 0.
        while (randomnumberusedinforXcreationoftiles == previousposatwhichobjwascreated)
        {
            randomnumberusedinforXcreationoftiles = Random.Range(0, 4);
        }
        var createtilesasuigraphits = Instantiate(objectcreatedastile);
        createtilesasuigraphits.GetComponent<RectTransform>().anchoredPosition = new Vector3(positionsinXaxis[randomnumberusedinforXcreationoftiles], positionatYaxis, transform.position.z);
        // Passing false keeps the anchoredPosition set above relative to the new parent.
        createtilesasuigraphits.transform.SetParent(themainremai.transform, false);
    }

    public void MessageButtonAction()
    {
        Application.OpenURL(UpdSource);
    }

    public void MessageCanvasExit()
    {
        MessageCanvas.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        LoadSettings();
        
        if (UpdOn)
        {
            MessageCanvas.SetActive(true);
            
            // With UpdOpt off, the exit button is hidden, so the message cannot be closed.
            if (!UpdOpt)
            {
                exitButton.SetActive(false);
            }
        }
        else
        {
            MessageCanvas.SetActive(false);
        }
        kaimirstaremaiatsiranda.SetActive(false);
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);

        // These statics outlive scene reloads, so every restart resets them here.
        isthegameover = false;
        justthescorecount = 0;
        thegamehavestarted = false;
        // Runs for i = 1 to 5, placing five tiles.
        for (int i = 1; i < 6; i++)
        {
            createtileaftertile();
        }

        // The handler is added on every scene load and removed in OnDestroy when the scene unloads.
        RemoteSettings.Updated += HandleRemoteUpdate;
    }

    void OnDestroy()
    {
        RemoteSettings.Updated -= HandleRemoteUpdate;
    }

    // Update is called once per frame
    void Update()
    {
        // Adds at most one tile per frame, then raises the threshold by 2.45.
        if (Camera.main.transform.position.y > posYcreation)
        {
            posYcreation = posYcreation + 2.45f;
            createtileaftertile();
        }

        if (isthegameover == true)
        {
            themainremai.GetComponent<CanvasGroup>().blocksRaycasts = false;
            // This runs on every game-over frame; the panel appears one second later.
            Invoke("Timeafterdeath", 1f);
            pradiniouiirkituremai.SetActive(false);

            if (hasplayeddeathsound == false)
            {
                hasplayeddeathsound = true;
                pgrmusicpleyros.GetComponent<AudioSource>().Stop();
                this.GetComponent<AudioSource>().PlayOneShot(soundafterdeath);
            }

            tiesiogscoras.text = "" + justthescorecount;
            // GetInt returns 0 for a missing key, so the first positive score becomes the best.
            if (justthescorecount > PlayerPrefs.GetInt("best"))
            {
                PlayerPrefs.SetInt("best", justthescorecount);
            }
            didziausiastaskusk.text = "" + PlayerPrefs.GetInt("best");
        }
        scoraseinamas.text = "" + justthescorecount;

        if (thegamehavestarted == true)
        {
            if (isthegameover == false)
            {
                transform.Translate(Vector3.up * speedupY * Time.deltaTime);
                pradinismygtukaskaipprasidedagame.SetActive(false);
            }
        }

        
        if (thegamehavestarted == true)
        {
            // Guard so music and speed-up start once per scene. Music begins MuzikosPradinisTaskas
            // seconds in, and speedingupgame runs now and every 3 seconds after.
            if (hasstartedmusicandspeedup == false)
            {
                hasstartedmusicandspeedup = true;
                pgrmusicpleyros.GetComponent<AudioSource>().time = MuzikosPradinisTaskas;
                pgrmusicpleyros.GetComponent<AudioSource>().Play();
                InvokeRepeating("speedingupgame", 0f, 3f);
            }
        }
    }

    void speedingupgame()
    {
        // Adds 0.4 per call. From 7.2, the 20th call gives 15.2, which is capped to 15, about 57
        // seconds in.
        speedupY = speedupY + 0.4f;
        if (speedupY > 15f)
        {
            speedupY = 15f;
        }
    }
    public static float reklamuskaiciuotukas = 1;
    public void RestartTheGame()
    {
        // Static, so it survives the reload below. It starts at 1, so the first restart makes 2
        // and may show an ad. Showing one resets it to 0, so the next ad needs two more restarts.
        reklamuskaiciuotukas = reklamuskaiciuotukas + 1f;
        if (reklamuskaiciuotukas >= 2f)
        {
            if (AdsManager.Instance.IsVideoAdReady() && scriptthatcontrolseverything.AdOn == true)
            {
                AdsManager.Instance.ShowVideoAd();
                reklamuskaiciuotukas = 0f;
            }
        }
        
        SceneManager.LoadScene(0);
    }
    
    #region RemoteSettings

    void LoadSettings()
    {
        // Each default is the value already held, so a missing key keeps it; in a new process
        // these start false.
        AdOn = PlayerPrefs.GetInt("AdOn", AdOn ? 1 : 0) == 1;
        UpdOn = PlayerPrefs.GetInt("UpdOn", UpdOn ? 1 : 0) == 1;
        UpdOpt = PlayerPrefs.GetInt("UpdOpt", UpdOpt ? 1 : 0) == 1;
        UpdSource = PlayerPrefs.GetString("UpdSource", string.IsNullOrEmpty(UpdSource) ? "https://play.google.com" : UpdSource);
    }
    void HandleRemoteUpdate()
    {
        //root node
        AdOn = RemoteSettings.GetBool("AdOn", true);
        UpdOn = RemoteSettings.GetBool("UpdOn", false);
        UpdOpt = RemoteSettings.GetBool("UpdOpt", false);
        UpdSource = RemoteSettings.GetString("UpdSource", "https://play.google.com");
        
        // The product name must contain " - ", or IndexOf gives -1 and Substring throws. For "My
        // Game! - Free", the text before it loses spaces and !?&. to become "MyGame".
        var appName = Application.productName.Substring(0, Application.productName.IndexOf(" - ", System.StringComparison.Ordinal)).Replace(" ", string.Empty).Replace("!", string.Empty).Replace("?", string.Empty).Replace("&", string.Empty).Replace(".", string.Empty);
        var appSection = string.Format("X.{0}", appName);
        //app settings
        AdOn = RemoteSettings.GetBool(string.Format("{0}.AdOn", appSection), AdOn);
        UpdOn = RemoteSettings.GetBool(string.Format("{0}.UpdOn", appSection), UpdOn);
        UpdOpt = RemoteSettings.GetBool(string.Format("{0}.UpdOpt", appSection), UpdOpt);
        UpdSource = RemoteSettings.GetString(string.Format("{0}.UpdSource", appSection), UpdSource);

        //save to player prefs
        PlayerPrefs.SetInt("AdOn", AdOn ? 1 : 0);
        // Saving lets the next launch's LoadSettings in Start use these values before any remote
        // update arrives.
        PlayerPrefs.SetInt("UpdOn", UpdOn ? 1 : 0);
        PlayerPrefs.SetInt("UpdOpt", UpdOpt ? 1 : 0);
        PlayerPrefs.SetString("UpdSource", UpdSource);

        //load from player prefs
        LoadSettings();
    }

    #endregion
}
