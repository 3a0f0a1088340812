using UnityEngine;

/// <summary>
/// this script is for the pause screen (backscreen), that gets opened by the hardware back button or by other scripts
/// enabling/disabling backscreen
/// enabling/disabling ads onn backscreen
/// </summary>
public class PauseScreen_Manager : MonoBehaviour {


    public TweenAlpha pauseScreen_TweenAlpha;   //TweenAlpha componont for fading in and ut the pause screen

    public GameObject itemPivot;                //item display, hidden while the backscreen is open
    public GameObject shopWindow;               //shop button
    public GameObject jalbeBexPrefab;            //JalbeBex logo
    public GameObject[] disableWhenMenu;        //gameobjects that need to be disabled when ips screen is opened
    public GameObject menuButton;               //button for going back to the main menu
    public GameObject tutorialButton;           //button, that opens tutorial planet
    public GameObject tryAgainButton;           //button, that restarts current galaxy on game over
    public I6AdHandler[] handlerScripts;        //ad scripts
    private bool _windowState;                  //state, if backscreen is enabled/disabled
    public bool windowState                     //gets the value of _windowState
    {
        get
        {
            return _windowState;
        }
        set
        {
            _windowState = value;
        }
    }

    private PlayerRun playerScript;

    //------------------------------------------------------------
    #region SINGLETON/AWAKE
    //------------------------------------------------------------

	private static PauseScreen_Manager instance;


	void Awake () 
	{
		// The last instance to wake replaces any earlier one.
		instance = this;

        // Starts fully transparent so the first open fades in from zero.
        this.pauseScreen_TweenAlpha.GetComponent<UIWidget>().alpha = 0f;        //set backscreeen invisible

        //create JalbeBex logo if not done already
        if(GameObject .FindGameObjectWithTag("JalbeBex") == null)
        {
            GameObject.Instantiate(this.jalbeBexPrefab);
        }
	}
	

	public static PauseScreen_Manager GetInstance ()
	{
		return instance;
	}
	

    //------------------------------------------------------------
    #endregion
    //------------------------------------------------------------
    

    //------------------------------------------------------------
    #region UPDATE
    //------------------------------------------------------------

    void Start() 
    { 
        // Read in Start rather than Awake so the static player reference can be set by other Awake
        // calls first.
        this.playerScript = StaticManager.globalPlayerScript;
    }

    int closedCount = 0;
    /// <summary>
    /// hardware button closes window
    /// </summary>
    void Update()
    {
        // While the pause menu is paused the back button is ignored here, so the two screens never
        // toggle together.
        if (PauseMenu.paused) { return; }

        // A dead player cannot open or close the backscreen with the back button.
        if (Input.GetKeyDown(KeyCode.Escape) && !playerScript.isDead)
        {
            if (this.windowState == false)
            {
                if (StaticManager.printsEnabled) { Debug.Log("Open  IAS Screen via Button"); }
                GoogleAnalytics.Instance.LogEvent(Configuration.backscreenTag, "Opened backscreen", "", 0);
                this.openWindow();
            }
            else
            {
                if (StaticManager.printsEnabled) { Debug.Log("Close  IAS Screen via Button"); }
                GoogleAnalytics.Instance.LogEvent(Configuration.backscreenTag, "Return to game (Hardware btn)", "", 0);
                this.closeWindow();
            }
        }
    }

    #region IN GAME, PAUSE, ETC

    /// <summary>
    /// shows/hides menu and tutorial buttons, used for customizing pause screen 
    /// </summary>
    /// <param name="show"></param>
    void ShowMenuElements(bool show)
    { 
        for (int i = 0; i < disableWhenMenu.Length; i++)
        {
            this.disableWhenMenu[i].SetActive(!show);
        }

        this.menuButton.SetActive(show);
        this.tutorialButton.SetActive(show);
    }

    void ShowTryAgainElements(bool show)
    {
        for (int i = 0; i < disableWhenMenu.Length; i++)
        {
            this.disableWhenMenu[i].SetActive(!show);
        }

        this.menuButton.SetActive(!show);
        this.tutorialButton.SetActive(!show);
        // Try again is always shown here, even when show is false; only the reset hides it.
        this.tryAgainButton.SetActive(true);
    }

    void ResetToNormal()
    {
        menuButton.SetActive(false);
        tutorialButton.SetActive(false);
        tryAgainButton.SetActive(false);

        for (int i = 0; i < disableWhenMenu.Length; i++)
        {
            this.disableWhenMenu[i].SetActive(true); 
        }
    }
    #endregion
    
    /// <summary>
    /// opens pause screen, 
    /// show IAS
    /// disables shop button
    /// stops games
    /// </summary>
    public void openWindow(int version = 0)
    {
        // Every open starts from the reset layout, so buttons shown by an earlier version never
        // stay visible.
        ResetToNormal();
        if (StaticManager.printsEnabled) { Debug.Log("Open  IAS Screen"); }
        // Version 0 is the plain pause from the back button, 1 adds menu and tutorial buttons, 2
        // is the game over layout with try again; any other value keeps the reset layout.
        switch (version)
        {
            case 0:
                PauseMenu.GetInstance().HidePauseButton();
                break;
            case 1:
                ShowMenuElements(true);
                break;
            case 2:
                StaticManager.globalEndscreenScript.DisabelIngameShop();
                StaticManager.globalEndscreenScript.DisableItems();
                ShowTryAgainElements(true);
                break;
        }

        RefreshAds();
        this.shopWindow.SetActive(false);
        this.itemPivot.SetActive(false);
        this.pauseScreen_TweenAlpha.PlayForward();
        // The state is set before the game stops, so the next back press takes the closing branch.
        this.windowState = true;
        StaticManager.StopGame(true);
    }


    void RefreshAds()
    {
        for (int i = 0; i < handlerScripts.Length; i++)
        {
            handlerScripts[i].Refresh();
        }
    } 

    /// <summary>
    /// closes pause screen,
    /// hides IAS,
    /// enables shop button,
    /// </summary>
    public void closeWindow()
    {
        // The first call after load only counts and returns, so the screen stays open; every later
        // call closes it.
        if (closedCount == 0) { closedCount++; return; }
        // Closing is refused while the pause menu is paused, which leaves the game stopped.
        if (PauseMenu.paused) { return; }
        if (StaticManager.printsEnabled) { Debug.Log("Close  IAS Screen"); }
        PauseMenu.GetInstance().ShowPauseButton();
        this.shopWindow.SetActive(true);
        this.itemPivot.SetActive(true);
        this.pauseScreen_TweenAlpha.PlayReverse();
        this.windowState = false;
        StaticManager.StopGame(false);
    }

    public void CheckAds()
    {
        // Banners are only reset while the backscreen is closed, so its ads are not replaced while
        // visible.
        if(windowState) { return; }

        IAS_Manager.Instance.ResetMainBanners();
        IAS_Manager.Instance.ResetBackscreenBanners();
    }
    #endregion
}
