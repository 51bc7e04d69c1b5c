using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif
public class GameController : MonoBehaviour, IInterstitialAdListener, IBannerAdListener, IRewardedVideoAdListener
{

    public float score,  CurCoolDown = 10, MaxCoolDown = 10;
    public Text scoreText;
    public Transform player, camera;
    public PlayerController _PC;
    public GameObject PanelRestart, PanelGameOver;
    public static float PlayerScore;
    public static Text coinsText;
    public static float AllCoins;
    public string nameScene;
    public float curIdBG;
    public Image bgBtRestartFillAmount;
    public Text curTimerText;
    public bool startTimer;
    public int countRestart;
    public GameObject text_ads_error;

    private const string appKey = "YOUR_APPODEAL_APP_KEY";
    private const string leaderBoardID = "YOUR_LEADERBOARD_ID";

    public bool _stateGameplay, state_ad = false;
    public Sprite for_bt_Without_text, for_bt_With_text;
    public Image contiune_bt;
    public Text contiune_bt_text;
    public int is_pay_game, cur_count_restarts = 5;
    public Text scoreP_text_coins, scoreP_text_meduz, scoreP_text_height;
    public GameObject tutor_panel, _SC;
    public SoundController _SoundController;
    public static bool pauseState;
    public GameObject panel_with_sound_bt;

    Vector2 tempVelocity;


    public bool StateGameplay
    {
        get { return _stateGameplay; }
        set
        {
            if (_stateGameplay != value)
            {
                _stateGameplay = value;
                OnChangeState();
            }
        }
    }
    private event System.Action<bool> ChangeState;

    private void InitAds()
    {
            Appodeal.disableNetwork("yandex");
            Appodeal.disableNetwork("appnext");
            Appodeal.disableNetwork("amazon_ads");
            Appodeal.disableLocationPermissionCheck();
            Appodeal.disableWriteExternalStoragePermissionCheck();
            Appodeal.setTriggerOnLoadedOnPrecache(Appodeal.INTERSTITIAL, true);
            Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO | Appodeal.BANNER | Appodeal.BANNER_BOTTOM | Appodeal.BANNER_VIEW, true);
            Appodeal.setBannerCallbacks(this);
            Appodeal.setInterstitialCallbacks(this);
            Appodeal.setRewardedVideoCallbacks(this);

    }
    void Start()
    {
        if (SoundController.startGame)
        {
            tempVelocity = _PC.GetComponent<Rigidbody2D>().velocity;
            _PC.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        

        ChangeState += SwitchBunner;
        is_pay_game = PlayerPrefs.GetInt("isPayGame");
        _SC = GameObject.Find("SoundController");
        _SoundController = _SC.GetComponent<SoundController>();

        if (PlayerPrefs.GetInt("stateBuyerNoAds") == 1 || is_pay_game == 1)
        {
            state_ad = true;
            cur_count_restarts = 5;
        }
        else
        {
            Debug.Log("InitAds() " + state_ad.ToString());
            InitAds();
        }

        coinsText = GameObject.Find("coins_text").GetComponent<Text>();


        GenerationNewBG();
        
         countRestart = PlayerPrefs.GetInt("countRestart");
        countRestart++;

        StateGameplay = true;
        if (countRestart >= 3 && Appodeal.isLoaded(Appodeal.INTERSTITIAL) && state_ad == false)
        {
            _PC.GetComponent<Rigidbody2D>().isKinematic = true;
            countRestart = 0;
            PlayerPrefs.SetInt("countRestart", countRestart);
            PlayerPrefs.Save();
            Appodeal.show(Appodeal.INTERSTITIAL);
            _SoundController._AudioSource_for_Musick.volume = 0;
            SetPause(true);
        }

        
        StartCoroutine(checkNoads()); // Checks every second until no_ads is bought, then turns the ads off.

        PlayerPrefs.SetInt("countRestart", countRestart);
        PlayerPrefs.Save();

    }
    public void SwitchBunner(bool isShow)
    {
        Debug.Log(isShow);
        if (isShow)
        {
            if (Appodeal.isLoaded(Appodeal.BANNER_BOTTOM | Appodeal.BANNER_VIEW) && state_ad == false)
            {
                Appodeal.show(Appodeal.BANNER_BOTTOM);
                
            }
        }
        else
        {
            Appodeal.isLoaded(Appodeal.BANNER_BOTTOM);
            Appodeal.hide(Appodeal.BANNER_BOTTOM);
            Appodeal.hideBannerView();
        }
    }
    public void hideTutorPanel()
    {
        SetPause(false);
        SoundController.startGame = false;
        _PC.rb.isKinematic = false;
        startTimer = false;
        _PC.movementUP = false;
        
        _PC.rb.velocity = Vector2.zero;
        PanelRestart.SetActive(false);
        _SoundController._AudioSource_for_Musick.volume = 0.5f;
    }
    IEnumerator checkNoads() // Checks every second until no_ads is bought, then turns the ads off.
    {
        yield return new WaitForSeconds(1f);
        if (state_ad == false && PurchaseManager.CheckBuyState("no_ads"))
        {
            state_ad = true;
            
        }
        else
        {
            StartCoroutine(checkNoads());
        }
    }
    public void setPause_BT()
    {
        pauseState = !pauseState;
        SetPause(pauseState);
        panel_with_sound_bt.SetActive(pauseState);
    }
    public void SetPause(bool _state)
    {
        if (_state == false)
        {
            
            _PC.rb.isKinematic = false;
            _PC.rb.velocity = Vector2.zero;
            _PC.rb.velocity = tempVelocity;
            Time.timeScale = 1;
            StateGameplay = true;
        }
        else
        {
            
            StateGameplay = false;
            _PC.rb.isKinematic =true;
            tempVelocity = _PC.rb.velocity;
            _PC.rb.velocity = Vector2.zero;
            Time.timeScale = 0;
        }
          
    }
    void PurchaseManager_OnPurchaseNonConsumable(PurchaseEventArgs args)
    {
        
    }
    void LateUpdate()
    {
        if (player.position.y > score)
        {
            score = player.position.y;
            scoreText.text = Mathf.Round(score) + " m";
            SetPlayerScore(Mathf.Round(score));
        }
    }
    void Update()
    {

        if (CurCoolDown <= MaxCoolDown && startTimer)
        {
            CurCoolDown -= Time.unscaledDeltaTime ;
            bgBtRestartFillAmount.fillAmount = CurCoolDown / MaxCoolDown;
        }
        if (CurCoolDown <= 0)
        {
            startTimer = false;
            CurCoolDown = MaxCoolDown;
            PanelGameOver.SetActive(true);
            _PC.Death();
            scoreP_text_coins.text = _PC.achiv_counter_coins + "";
            scoreP_text_meduz.text = _PC.achiv_counter_meduza + "";
            scoreP_text_height.text = Mathf.Round(score) + "";
            if (Appodeal.isLoaded(Appodeal.BANNER_BOTTOM) && !state_ad)
            {
                Appodeal.show(Appodeal.BANNER_BOTTOM);
                
            }
            PanelRestart.SetActive(false);
        }
    }
    public static void SetPlayerScore(float _score)
    {
        PlayerScore = _score;
    }
    public void ShowRestartPanel()
    {
        PanelRestart.SetActive(true);

        StateGameplay = false;
        CurCoolDown = MaxCoolDown;
        startTimer = true;
        SetPause(true);
        if (_PC._SoundController)
        {
            _PC._SoundController.PlaySound(_PC.fall);
        }

    }
    public void Continue()
    {
        StateGameplay = true;
        cur_count_restarts--;

        if (PlayerPrefs.GetInt("stateBuyerNoAds") == 1 || is_pay_game == 1)
        {
            if (cur_count_restarts <= 0 )
            {
                return;
            }
        }

        startTimer = false;

        if (Appodeal.isLoaded(Appodeal.BANNER_BOTTOM) && state_ad == false)
        {
            Appodeal.hide(Appodeal.BANNER_BOTTOM);
        }

        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO)) // check reward video ads
        {
            if (state_ad == false || is_pay_game == 0)
            {
                _SoundController._AudioSource_for_Musick.volume = 0;
                Appodeal.show(Appodeal.REWARDED_VIDEO);

            }
            else
            {
                SetPause(false);
                _PC.movementUP = false;
                _PC.gameObject.transform.position = getPosMeduza();
                _PC.rb.velocity = Vector2.zero;
                _PC.rb.isKinematic = false;
                _PC.death = false;
                PanelRestart.SetActive(false);
            }
        }
        else
        {
            SetPause(false);
            _PC.movementUP = false;
            _PC.gameObject.transform.position = getPosMeduza();
            _PC.rb.velocity = Vector2.zero;
            _PC.rb.isKinematic = false;
            _PC.death = false;
            PanelRestart.SetActive(false);
        }
        
    }
    float maxDistanse = 50;
    public GameObject[] allPlatform;
    public Vector2 tempVec2;
    public Vector2 getPosMeduza()
    {

        allPlatform = null;
        tempVec2 = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.y);
        maxDistanse = 20;
        allPlatform = GameObject.FindGameObjectsWithTag("Platform").Concat(GameObject.FindGameObjectsWithTag("PlatformFall")).Concat(GameObject.FindGameObjectsWithTag("platformX2")).ToArray();
        for (int i = 0; i < allPlatform.Length; i++)
        {
            float distanceToPlatform = Vector3.Distance(allPlatform[i].transform.position, camera.transform.position);
            if (distanceToPlatform < maxDistanse)    
            {
                maxDistanse = distanceToPlatform;
                tempVec2 = allPlatform[i].transform.position + allPlatform[i].transform.up * 10;
            }

        }
        
        Invoke("setdeath", 0.2f);
        return tempVec2;

    }
    void setdeath()
    {
        _PC.death = false;
    }
    public void Restart()
    {
        startTimer = false;
        SetPause(false);
        PanelRestart.SetActive(false);
        Social.ReportScore((long)PlayerScore, leaderBoardID, success => { });
        if (Appodeal.isLoaded(Appodeal.BANNER_BOTTOM) && state_ad == false)
        {
            Appodeal.hide(Appodeal.BANNER_BOTTOM);
        }
        SceneManager.LoadScene(nameScene);
    }
    public void GoToMainMenu()
    { 
        Destroy(_SC); 
        PlayerPrefs.SetInt("countRestart", 5);
        PlayerPrefs.Save();
        SetPause(false);
        SceneManager.LoadScene("Start");
    }
    static float border;
    public static float Border
    {
        get
        {
            if (border == 0)
            {
                Camera camera = Camera.main;
                border = (camera.aspect * camera.orthographicSize);
            }
            return border;
        }
    }
    public static void AddCoin()
    {
        AllCoins++;
        coinsText.text = "Coins: " + AllCoins;
    }
    public static void AddScore(float count)
    {
        PlayerScore += count;
    }
    int idBG;
    public void GenerationNewBG()
    {
        idBG = UnityEngine.Random.Range(0, 9);
    }
    public int GetNewBG()
    {
        Invoke("GenerationNewBG", 10);
        return idBG;
    }

    public void onBannerLoaded(bool precache)
    {
        print("banner loaded");
    }

    public void onBannerFailedToLoad()
    {
        print("banner failed");
    }

    public void onBannerShown()
    {
        print("banner opened");

    }

    public void onBannerClicked()
    {
        print("banner clicked");
    }

    public void onBannerExpired()
    {
        print("banner expired");
    }

    public void onMrecLoaded(bool precache)
    {
        print("mrec loaded");
    }

    public void onMrecFailedToLoad()
    {
        print("mrec failed");
    }

    public void onMrecShown()
    {
        print("mrec opened");
    }

    public void onMrecClicked()
    {
        print("mrec clicked");
    }

    public void onMrecExpired()
    {
        print("mrec expired");
    }

    public void onInterstitialLoaded(bool isPrecache)
    {
        print("Appodeal. Interstitial loaded");

    }

    public void onInterstitialFailedToLoad()
    {
        print("Appodeal. Interstitial failed");
        _SoundController._AudioSource_for_Musick.volume = 0.5f;
        SetPause(false);
    }

    // Called when interstitial is shown
    public void onInterstitialShown()
    {
        print("Appodeal. Interstitial opened");
        _SoundController._AudioSource_for_Musick.volume = 0.5f;
    }

    // Called when interstitial is closed
    public void onInterstitialClosed()
    {
        _PC.GetComponent<Rigidbody2D>().isKinematic = false;
    }

    // Called when interstitial is clicked
    public void onInterstitialClicked()
    {
        print("Appodeal. Interstitial clicked");
    }

    // Called when interstitial is expired
    public void onInterstitialExpired()
    {
        print("Appodeal. Interstitial expired");

    }

    // Called when RewardedVideo is loaded (precache flag shows if the loaded ad is precache)
    public void onRewardedVideoLoaded(bool isPrecache)
    {
        print("Appodeal. Video loaded");

    }
    public void onRewardedVideoFinished(int amount, string name)
    {
        print("Appodeal. Reward: " + amount + " " + name);
    }


    public void onRewardedVideoLoaded()
    {
        print("Video loaded");

    }

    public void onRewardedVideoShown()
    {

        print("Video shown");
    }

    public void onRewardedVideoFinished(double amount, string name)
    {
        print("VC");
    }

    public void onRewardedVideoFailedToLoad()
    {
        text_ads_error.SetActive(true);
    }


    public void onRewardedVideoClosed(bool finished)
    {
        _SoundController._AudioSource_for_Musick.volume = 0.5f;
        SetPause(false);
        _PC.rb.isKinematic = false;
        startTimer = false;
        _PC.movementUP = false;
        _PC.gameObject.transform.position = getPosMeduza();
        _PC.rb.velocity = Vector2.zero;
        PanelRestart.SetActive(false);
    }

    public void onRewardedVideoExpired()
    {
        print("Appodeal. Video expired");
        _SoundController._AudioSource_for_Musick.volume = 0.5f;

    }
    protected virtual void OnChangeState()
    {
        ChangeState?.Invoke(_stateGameplay == false);
    }
}
