using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Menu, lobby and room flow for both modes. One instance lives across scenes: Start keeps the
/// first and destroys any later copy. The room property "t" is 0 for painter rooms and 1 for croc
/// rooms, and the create, join and list code all depend on that.
/// </summary>
public class GameManager : Photon.PunBehaviour
{
    #region PUBLIC VARIABLES
    public static GameManager singleton;
    public string Version;

    public bool isConnecting;
    public typeGame gameType;

    bool isCreating;    // local variable for checking status (new room status)
    bool isRetrying;    // quick play's room name already retried with the time

    public string srN;

    public bool showAds;

    public int EscapeCount;

    public float rTime;

    public byte maxPlayersPerRoom = 12;

    public InputField PlayerName;      // Writes from GUI value
    public InputField menuPlayerName;

    public RectTransform MenuPanel;     // UI panel
    public RectTransform GamePanel;     // UI panel
    public RectTransform OptionsPanel;      // UI panel

    RectTransform currentPanel;      // panel for preformence

    public RectTransform LoadingScreen;     //loading screen
    public RectTransform ESCPanel;      //escape
    public RectTransform NamePanel;     //change name panel
    public RectTransform ShopPanel;     //Shop panel
    public RectTransform LobbyPanel;    // LOBBY panel
    public RectTransform GalleryPanel;  // Gallery Panel
    public RectTransform ControllPanel; // Controll Panel
    public RectTransform CreationPanel; // CREATION panel
    public RectTransform ConnectingPanel;   // Loading... panel
    public RectTransform TopPanel;      // Top panel
    public GameObject DicsonnectedPanel;    // disconnected panel

    public Image PingView;      //Ping image
    public Sprite[] pingState;


    public GameObject BTS;      // Start game button/icon
    public GameObject RoomName;     // button serveItem with roome every name and controll roome (select and change MaxPlayers)
    public Transform serverListContent;     // parent panel for serveItem

    private List<GameObject> serverList = new List<GameObject>();       // All active room in list
    private Transform panel;    // Parent panel for connecting loading.. animation
    public InputField serverName;   // Input for new roome name
    public GameObject errorName;    // error inscription

    public Toggle cVisible;     // eventListner for true/false VISIBLE
    public Toggle gVisible;     // eventListner for true/false VISIBLE in Game
    public InputField serverNameFind;   // Input for select existing room
    public GameObject errorFind;    // error inscription
    public GameObject errorNEmpy;   //error about empy field



    public Text roomName;



    public List<string> roomCompare = new List<string>();        // names of listed rooms




    public Text BtSelect1;       // Button with word 1
    public Text BtSelect2;       // Button with word 2
    public Text BtSelect3;       // Button with word 3
    public GameObject PanelSelectThm;        // Panel with button

    public GameObject PanelWinner;       // WINNER panel
    public GameObject LikeButtons;       // like button panel
    public GameObject PanelNobody;       // nobody won pnale
    public GameObject PanelLeave;       // leave panel

    public Text Leaver;      // led who leave panel
    public Text NobodyText;       // word in bar about nobody won
    public Text Painter;     // draw name
    public Text Winner;      // winner name



    public GameObject CrocChat; // croc mode SMS window
    public GameObject roomInfo;



    public Dropdown mode;   // select MODE dropdown
    public Dropdown region; //dropdown servers
    public Button create;   //button about panel creation new roome
    public Button refresh;  //refresh list servers
    public Button connect;  //button about connect to existing roome
    public GameObject conStatus;    // connect image status window(change server)
    public Text online;     // How many players now online






    public RectTransform IventPanel;        //panel effects 
    public Image iColorBT;       // Color button
    public Color resetColor;     // Back to black color 

    public RectTransform ColorPanel;     // Color select windw
    public RectTransform ClearPanel;     // yes/no panel

    public GameObject[] helpIvent;      // tooltips helps
    public GameObject PlayerTutor;      // tutor for deleting panels
    public GameObject PlayerMenu;       // all menu window
    public GameObject CamMenu;      // Camera window menu
    public GameObject UIControll;       // save UI eventListner

    public InputField tutorName;        //Small window about enter name in tutorial mode 
    public RectTransform DeleteImagePanel;       // Panel for tutorial 
                                                 //Galery


    public Text NameInGallery;      // Player name in gallery mode (next to picture)
    public Text ScoreInGallery;     // Score
    public Text DiamondInGallery;   // Diamonds
    public Text ThemeGallery;       // Word that drawns
    public Text LikesGallery;       // How much u get in current picture

    public Image[] CoinsGallery;        // image coins


    public Texture2D trash;     // prefaber of trash image
    private int picsIndex = 0;      // number selected from pictures

    private FileInfo[] screens;     // all file from folder game

    private Dictionary<string, byte[]> screenD = new Dictionary<string, byte[]>();    //all screens that saved on player smartfone

    public MeshRenderer PanelGallery;   //Panel with pictures

    public GameObject ServerBTChangeTHM;        // status that started new theme

    public GameObject painterChat;      //Croc chat panel.(copy)



    public RectTransform ScoreFinalPanel;     // score win panel
    public Text scoreFinal;     // score win

    public RectTransform DiamondFinalPanel;     // diamond win panel
    public Text diamondFinal;     // diamond win panel



    public InputField KeyBoardChat;     // Input word uuppeari after open chat


    public float tSensi;        //touch sens for main player settings
    public Slider tSensSlider;      // slider for tSens
    public float tSpeedi;       //touch speed for main Player settings
    public Slider tSpeedSlider;     // slider for tSpeed

    public Text MSG;        // word uuppeari when player guess (CROC)




    public Text TimerText;      // time of current theme

    public Text Theme;      // current theme
    public RectTransform TutorialPanel;     // thet panel window with word.
    public GameObject EscButton;        // button esc from option window
    public RectTransform EscWindowPanel;        // Are u sure panel
    public GameObject Timer;        // time window
    public GameObject ThmPanel;     // current theme window
    public GameObject BtOpt;        // options button
    public GameObject BtChat;       // Chat button
    public GameObject MinPlayerInfoPanel;       // MIN PLayers count panel
    public Text roomPlayersHeader;      // Players(...)
    public string[] languageList;       // language pack
    private string language;        // language current
    private int languageIndex;
    public Text languageText;       // Languge changer


    public Slider Volume;       // Music volume slider

    private int Diamonds;       // CurrentAccount Diamond
    public Text DiamondsText;       //Styles icon diamond 
    public Text DiamondsTextM;      //Menu Styles icon diamond 
    public Text scoreText;      //Score text

    public Texture2D[] skinList;        // all skins image
    public string[] skinNameList;       // all skin names
    public int[] skinCost;      // cost diamonds this skins
    public int[] skinOwne;      // is bought skin
    public int[] skinKey;
    public int skinIndex;       //index skins number(save in ZPlayerPrefs)
    public GameObject playerMenu;       // main model player in shop window
    public Text skinName;       // Skin name...
    public GameObject buttonBuy;        //Button BUY
    public GameObject buttonSelect;     // Button SELECT

    public AudioClip fxShop;        //buy/select sound


    public Text Name;       // Name text
    public RectTransform LoginPanel;        // Login panel{"Main panel", in account panel}
    public RectTransform SingInPanel;       //SingIn panel
    public RectTransform SingUpPanel;       //SingUp panel


    public Text LogIn;      // text (enter login)
    public Text pas1;       //text (Enter pass)
    public Text pas2;       // text( confirm password)
    public Text logInS;     // Text (enter login) SIN IN
    public Text pasS;       // text (enter pass) SIN IN

    public InputField tlogIn;       // text (ur login)
    public InputField tPas1;        //text (ur password1)(security)
    public InputField tPas2;        // text( ur password2) (Registration)
    public InputField tLogInS;      // text (ur login) SIN IN
    public InputField tPas1S;       // text (ur pass) SIN IN


    public Text tSingInBT;      //Button Sin In text
    public Text tSingUpBT;      //Button Sin Up text

    public Text singInBTtext;       // SignIn text
    public Text singUpBTtext;       // SignUp text

    public Image singD1;        // bad name/pass in Sing IN 
    public Image regL1;     // Login_Good
    public Image regL2;     // password_Good
    public Image regL3;     // Confirm Password confirm. Good
    public Image regD1;     // Login Bad
    public Image regD2;     // Password Bad
    public Image regD3;     // Confirm Password confirm. Bad
    private string password1;       


    public Button BTRegistration;       //button sign Up
    public Button BTLogin;      
    public bool enteredLogin;       // if entered correct login

    public GameObject BTSingIn;     // Menu Button
    public GameObject BTReg;        // Menu Button
    public GameObject BTSingOut;        //Menu Button
    public bool logined;        // if entered correct login




    public TopName[] topLine;       // top Panel

    [Header("Translation for")]

    public Text tEnterName;     // "Enter your name" text
    public Text tStart;     // "Paint"(bt1) text
    public Text tCrocStart;     // "Croc"(bt2) text
    public Text tLobby;      //"LOBBY"
    public Text tVolume;        //"VOLUME"
    public Text tStartGameBT;       //"START GAME"text
    public Text tOnLoad;        //"Loading level 11 draw..."
    public Text tTheme;     //"Max time for draw 40 second"
    public Text tInfoStart;     // tinfostart"minimum 3 players for start"
    public Text tDisconnect;        //"Disconnect"text
    public Text tBomb;      //"You realy want to destroy image?"
    public Text tBTCreate;      //"Create new room"text
    public Text tBTCte;     // "New room create"text
    public Text tBTConnect;     // "Connect to"text
    public Text tInfoNameRoom;        //"Enter name your room"
    public Text tFindError;     //"Room not exist"error message
    public Text tCreateInfo;        //"Information about mode"(under dropdown panel)

    public Text tCLoading;      //"Loading"(after CROC connect)
    public Text tGLoading;      //"Local"text
    public Text tErrorConnect;      //"Error create room"

    public Text tExit;      //"EXIT"text
    public Text tExitToMenu;        //"Exit to main menu"text

    public Text tTouchTime;     //"Touch time"
    public Text tTouchSpeed;        //"Touch speed"
    public Text tSelectSkin;        //"Select your skin"
    public Text tDeleteImage;       //"Delete image"
    public Text tMyGallery;     //"My gallery"

    public Text tSelectColor;       //"Select color"
    public Text tSelectPen;     //"Select pen"
    public Text tForStartPaint;     //"For start painting"
    public Text tSelectErase;       // "Select eraser"
    public Text tForStartErase;     // "For start erase"
    public Text tSelectBox;     //"Select box"
    public Text tForStartBox;       // "For start box mode"
    public Text tUndo;      //"For undo you last moving"
    public Text tFinishTutor;       //"You ready to battle"
    public Text tSkip;      //"SKIP"
    public Text tUname;     //"Your name in"
    public Text tControll;      //"Controll info"
    public Text tMenu;      //"Menu"
    public Text tMovement;      //"W-A-S-D - for movemnt"
    public Text tChat;      //"P - for open croi chat"
    public Text tDraw;      //"Q - for open draw tool"
    public Text tErase;     //"E - for open erase tool"
    public Text tSMS;       //"ENTER - for send pprivate report for paintent or leave this chat" 




    public Text tErrorName;     // "Error name"text
    public Text tсVisible;      // "Public"text
    public Text tgVisible;      //"Public"text(in Game)

    public Text tErrorFind;     // "error not existing room"

    public Text tNameError;     // "empty name"

    public Text tMyFrH;     // My freinds

    public Text selectTheTHM;       //"Drawer select theme"

    #endregion


    #region UNITY PUBLIC METHODS
    void Awake()
    {
        PhotonNetwork.logLevel = PhotonLogLevel.Informational;      // Log level
        // The lobby is joined by hand in OnConnectedToMaster, and only when the player did not ask
        // for quick play.
        PhotonNetwork.autoJoinLobby = false;        // No lobbies
        PhotonNetwork.automaticallySyncScene = false;       //No Sync scences
        PhotonNetwork.unreliableCommandsLimit = 10;     // Network Transper:
        PhotonNetwork.BackgroundTimeout = 15f;          //Connect timeout (15 second)
        // Incoming RPCs and events stay queued while this is false, so no network message is
        // dispatched until the queue is turned back on.
        PhotonNetwork.isMessageQueueRunning = false;     // RPC stop

        // targetFrameRate is ignored while vSync is on, so vSync must be off for the 30 fps cap to
        // apply.
        QualitySettings.vSyncCount = 0;     
        Application.targetFrameRate = 30;   //FIXModeFPS
        // Keeps the connection and game loop running when the app loses focus.
        Application.runInBackground = true; // work in background
    }

    void Start()
    {
        // The first instance becomes the singleton and survives scene loads. Any later copy, for
        // example when the menu scene is loaded again, destroys itself.
        if (singleton == null)      // Singleton 
        {
            singleton = this;

            ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");        // datasave

            #region Initialization FirstStartValue
            // Defaults to the device model cut to 13 characters. Mathf.Min keeps Substring in
            // range for shorter models.
            Name.text = PlayerPrefs.GetString("plName", SystemInfo.deviceModel.Substring(0, Mathf.Min(13, SystemInfo.deviceModel.Length)));     //Name initialixed
            PhotonNetwork.player.NickName = PlayerPrefs.GetString("plName", SystemInfo.deviceModel.Substring(0, Mathf.Min(13, SystemInfo.deviceModel.Length)));   // if empy - Player's devise name
            int scoreCurrent = ZPlayerPrefs.GetInt("score", 0);     //Score initialization

            scoreText.text = scoreCurrent.ToString();       //output game to window player model

            int diamondsCurrent = ZPlayerPrefs.GetInt("diamond", 0);        //Diamond initialization
            DiamondsTextM.text = diamondsCurrent.ToString();// out
            DiamondsText.text = diamondsCurrent.ToString();// out


            // Other players read "score" from these properties.
            ExitGames.Client.Photon.Hashtable playerProperties = new ExitGames.Client.Photon.Hashtable();       //Initialization Photon.Custom properties 
            playerProperties.Add("score", scoreCurrent);    //property score
            PhotonNetwork.player.SetCustomProperties(playerProperties);     // set Properties

            DontDestroyOnLoad(gameObject);      // don't remove when new scene initialized


            #endregion

            currentPanel = MenuPanel;       //Menu panel is now active

            #region Skin Initialization
            skinIndex = ZPlayerPrefs.GetInt("skinIndex", 0);        // current skin
            // skinIndex comes from storage and must be a valid index into skinList and the other
            // skin arrays.
            playerMenu.GetComponent<SkinnedMeshRenderer>().material.mainTexture = skinList[skinIndex];  //set skin for player


            // A second SetCustomProperties call adds "pers" next to "score". It merges with them
            // and does not replace them.
            playerProperties = new ExitGames.Client.Photon.Hashtable();     //Skin initialization
            playerProperties.Add("pers", skinIndex);        // send to other Players your selected skin.
            PhotonNetwork.player.SetCustomProperties(playerProperties);     // set skin
            #endregion

            #region Home Volume Initialization
            Volume.value = PlayerPrefs.GetFloat("music vol", 0.5f);     //Music volume from player sets.
            tSpeedi = PlayerPrefs.GetFloat("tSpeed", 1f);    // Touch speed default
            tSensSlider.value = PlayerPrefs.GetFloat("sfx vol", 0.5f);      //SFX volume from player sets.
            tSpeedSlider.value = tSpeedi;   //Touch speed slider initialization
            #endregion

            #region Text ing about all UI in HOME PAGE
            tVolume.text = Language.Get("BTVOLUME");
            tStart.text = Language.Get("MODE1");
            tCrocStart.text = Language.Get("MODE2");
            tLobby.text = Language.Get("BTLOBBY");
            tEnterName.text = Language.Get("BTENTERNAME");
            tStartGameBT.text = Language.Get("BTSTARTGAME");
            tOnLoad.text = Language.Get("ONLOAD");
            tTheme.text = Language.Get("INFTHEME");
            tInfoStart.text = Language.Get("ERRORSTART");
            tDisconnect.text = Language.Get("DISCONNECT");
            tBomb.text = Language.Get("BOMB");
            tBTCreate.text = Language.Get("BTCRT");
            tBTCte.text = Language.Get("BTCRT2");
            tBTConnect.text = Language.Get("BTCNCT");
            tInfoNameRoom.text = Language.Get("ENTRRN");
            tFindError.text = Language.Get("FERROR");
            tCreateInfo.text = Language.Get("CRINF");
            tCLoading.text = Language.Get("ICN");
            tGLoading.text = Language.Get("ICN2");
            tErrorConnect.text = Language.Get("CNRROR");
            tExit.text = Language.Get("EXIT");
            tExitToMenu.text = Language.Get("EXITMENU");
            tTouchTime.text = Language.Get("TOUCHTIME");
            tTouchSpeed.text = Language.Get("TOUCHSPEED");
            tSelectSkin.text = Language.Get("SELECTSKIN");
            tDeleteImage.text = Language.Get("DELETEIMAGE");
            tMyGallery.text = Language.Get("MYGALLERY");
            tSelectColor.text = Language.Get("SELECTCOLOR");
            tSelectPen.text = Language.Get("SELECTPEN");
            tForStartPaint.text = Language.Get("STARTPEN");
            tSelectErase.text = Language.Get("SELECTERASE");
            tForStartErase.text = Language.Get("STARTERASE");
            tSelectBox.text = Language.Get("SELECTBOX");
            tForStartBox.text = Language.Get("STARTBOX");
            tUndo.text = Language.Get("UNDO");
            tFinishTutor.text = Language.Get("FINALTUTOR");
            tSkip.text = Language.Get("SKIPTUT");
            tUname.text = Language.Get("UNAMETUT");
            tMenu.text = Language.Get("TMENU");
            tMovement.text = Language.Get("TMOVE");
            tChat.text = Language.Get("TCHAT");
            tDraw.text = Language.Get("TDRAW");
            tErase.text = Language.Get("TERASE");
            tSMS.text = Language.Get("TSMS");
            tControll.text = Language.Get("TCNTL");
            tсVisible.text = Language.Get("PUBLIC");
            tNameError.text = Language.Get("EMPTYN");
            tMyFrH.text = Language.Get("MYFR");
            #endregion

            #region language initialization

            // The index order here must match UpdateLanguage and languageList. An unknown code
            // leaves the index at 0 and languageText unchanged.
            LanguageCode languageC = Language.CurrentLanguage(); // get current selcted lang
            if (languageC.ToString() == "EN")       // English
            {
                languageIndex = 0;
                languageText.text = "ENGLISH";
            }
            else if (languageC.ToString() == "RU")  // Russian
            {
                languageIndex = 1;
                languageText.text = "РУССКИЙ";
            }
            else if (languageC.ToString() == "DE") // German
            {
                languageIndex = 2;
                languageText.text = "DEUTSCH";
            }
            else if (languageC.ToString() == "ZH") // Chinese
            {
                languageIndex = 3;
                languageText.text = "中文";
            }
            else if (languageC.ToString() == "TH") // Thai
            {
                languageIndex = 4;
                languageText.text = "ไทย";
            }
            else if (languageC.ToString() == "UK") // Ukrainian
            {
                languageIndex = 5;
                languageText.text = "Українська";
            }
            else if (languageC.ToString() == "ES") // Spanish
            {
                languageIndex = 6;
                languageText.text = "Español";
            }
            else if (languageC.ToString() == "IT") // Italian
            {
                languageIndex = 7;
                languageText.text = "Italiano";
            }
            else if (languageC.ToString() == "NL") // Dutch
            {
                languageIndex = 8;
                languageText.text = "Nederlands";
            }
            else if (languageC.ToString() == "PT") // Portuguese
            {
                languageIndex = 9;
                languageText.text = "Português";
            }
            else if (languageC.ToString() == "JA") // Japanese
            {
                languageIndex = 10;
                languageText.text = "日本語";
            }

            #endregion


            // Shown only until BTNameF or OnNickEditEnd stores 1 under "showName".
            if (PlayerPrefs.GetInt("showName", 0) <= 0)     // if user has not seen the name message yet
            {
                menuPlayerName.text = PlayerName.text;      //Tutorial mode with input window innitialized
                ChangeTo(NamePanel);
                tutorName.text = Name.text;
            }
        }
        else
        {
            Destroy(gameObject);   // For remove game object
        }
    }
#endregion

    #region COMMON METHODS
    // Method for write all existing room in list
    public void PopulateServerList()
    {
        // roomCompare is rebuilt on every call and holds only the open rooms shown in the list.
        roomCompare.Clear();    // initialization list
        int j = 0;
        RoomInfo[] serveritems = PhotonNetwork.GetRoomList(); //get all roome info in lobby

        // remove old room game objec
        for (int i = 0; i < serverList.Count; i++)
        {
            Destroy(serverList[i]);
        }
        serverList.Clear();
        
        
        if (serveritems != null) // if array.Length>0
        {
            for (j = 0; j < serveritems.Length; j++)    //for all room
            {
                // Closed rooms cannot be joined, so they get no tile.
                if (!serveritems[j].IsOpen)     // close room? (game)
                {
                    continue; // closed? - don't care
                }

                GameObject sI = Instantiate(RoomName);    //template about showing roome
                // Each channel is drawn from 100..254 (the int Range excludes 255), which keeps
                // tile colors light.
                sI.GetComponent<Image>().color = new Color32((byte) Random.Range(100, 255), (byte) Random.Range(100, 255), (byte) Random.Range(100, 255), 255);     // Random color
                serverList.Add(sI);     // add array element for other work
                sI.transform.SetParent(serverListContent, false);   // visualize new window with room
                sI.GetComponent<RoomJoiner>().RoomName = serveritems[j].Name;       // CASUAL about joining
                roomCompare.Add(serveritems[j].Name);       // CASUAL about joning
                // The cast assumes every listed room publishes "t" as an int in its lobby
                // properties. Every CreateRoom call in this class lists "t" in
                // CustomRoomPropertiesForLobby, and removing it from any of them breaks the list.
                int mode = (int)serveritems[j].CustomProperties["t"]; // join room mode information 


                if (mode == 1) // Croc mode
                {
                    sI.GetComponent<RoomJoiner>().Croc(); // {Image 2 set active, and kill image1}
                }

                // The label shows the name and the fill, for example "ROOM (3/12)".
                string visible = serveritems[j].Name.Trim() + " (" + serveritems[j].PlayerCount + "/" + serveritems[j].MaxPlayers + ")";        //Format room
                sI.GetComponentInChildren<Text>().text = visible; // Output in UI element

            }
        }
        
        // countOfPlayers is the server-wide count, not just the players in listed rooms.
        online.text =  "online: " + PhotonNetwork.countOfPlayers.ToString();        // count of all players in lobby
    }

    void Update()
    {
        // Counts scaled seconds since this object started. Nothing here resets it.
        rTime += Time.deltaTime;
    }
#endregion

    // metnod about Galery
    #region GALLERY
    //get local photos in players device
    public void GetPhotos()
    {
        // Gallery pictures are the .png files at the top of persistentDataPath. Every file is read
        // into memory at once.
        var dir = new DirectoryInfo(Application.persistentDataPath);    // select local direc
        screens = dir.GetFiles("*.png");        // get all game screenshot

        foreach (var item in screens)        // write all photot in array(dictionary)
        {
            // Keys are the file paths from GetFiles. Dictionary.Add throws on a key that is
            // already present, so screenD must be empty here; BTBackFromGallery and BTDelete clear
            // it.
            screenD.Add(item.ToString(), File.ReadAllBytes(item.ToString()));       // from byte to image
        }

        PanelGallery.enabled = true;       // positive action to select
        UpdatePic(picsIndex);           // update info about 1 photo
    }

    //method next gallery photo next
    public void NextPics()
    {
        if (screens.Length == 0) return;       // no pictures to move through
        // Wraps forward. With 5 pictures, index 4 goes to 0.
        picsIndex = (picsIndex + 1) % screens.Length;  // move forward
        UpdatePic(picsIndex);       //new image output
    }

    //method next gallery photo back
    public void PreviousPics()
    {
        if (screens.Length == 0) return;       // no pictures to move through
        picsIndex--;                //move backward
        // Wraps backward, so from index 0 it goes to the last picture.
        if (picsIndex < 0)          // if it's last elemet - return 
        {
            picsIndex = screens.Length - 1;     // id last image
        }
        UpdatePic(picsIndex);       //new image output
    }

    //mode about changing photo
    void UpdatePic(int id)
    {
        // An empty folder shows the trash texture and leaves picsIndex unchanged.
        if (screens.Length == 0)        // no pictures saved yet
        {
            PanelGallery.material.mainTexture = trash;      // show default write image
            return;
        }
        picsIndex = id;                                         //New image
        string tx = screens[picsIndex].Name;                   //picture name (with theme word)
        // The file name must contain at least two '-', or the index throws. The part after the
        // first dash is the theme number used in the "WORD" key, and the part after the second is
        // shown as the like count. For example, "A-12-5-B.png" gives theme "12" and likes "5".
        string th = tx.Split('-')[1].Trim();                    //word that get theme info for locilazing name
        string l = tx.Split('-')[2].Trim();                     //likes after draw in gallery

        if (!string.IsNullOrEmpty(th))                       // if theme's name exist - change it for picture 
        {
            ThemeGallery.text = Language.Get("WORD" + th, "THM");       // theme name {LANGUAGE}

            LikesGallery.text = l;       // image likes (statistic)
        }

        // 48x48 is only a starting size, because LoadImage replaces it with the image's own size.
        // Point filtering keeps the pixels sharp when scaled up.
        Texture2D texture = new Texture2D(48, 48, TextureFormat.RGB24, false);      //new texture2D (width, height, Format texture,MipMaps(for scaling image))
        texture.filterMode = FilterMode.Point;      // point filtering
        if (screenD.ContainsKey(screens[picsIndex].ToString()))         // if photo is real
        {
            texture.LoadImage(screenD[screens[picsIndex].ToString()]);      //add screenshot by byte's code
            PanelGallery.material.mainTexture = texture;        // to the panel
        }
        else if (PanelGallery != null)      // if UI panel exist
        {
            PanelGallery.material.mainTexture = null;       //panel is empty
        }
    }
    #endregion

    #region CROC_WORD_SELECT
    //Button 1 for freemode in Croc mode
    public void BTCROCSelect1()
    {
        int value = CrocManager.singleton.RandomWords;      // first value array
        CrocManager.singleton.syncWord(value);      // transper words
        PanelSelectThm.SetActive(false);        // white panel not visible 

        Theme.text = Language.Get("CR" + value.ToString(), "CRC");

        ThmPanel.SetActive(true);       //Remane theme text

    }
    //Button 2 for freemode in Croc mode
    public void BTCROCSelect2()
    {
        // The three buttons offer consecutive word ids. With RandomWords 17, they send 17, 18 and
        // 19, each looked up as "CR" plus the id in the "CRC" sheet.
        int value = CrocManager.singleton.RandomWords + 1;      // first value array +1
        CrocManager.singleton.syncWord(value);      // transper words
        PanelSelectThm.SetActive(false);        // white panel not visible

        Theme.text = Language.Get("CR" + value.ToString(), "CRC");
        ThmPanel.SetActive(true);       //Remane theme text
    }
    //Button 3 for freemode in Croc mode
    public void BTCROCSelect3()
    {
        int value = CrocManager.singleton.RandomWords + 2;      // first value array +2
        CrocManager.singleton.syncWord(value);      // transper words
        PanelSelectThm.SetActive(false);        // white panel not visible

        Theme.text = Language.Get("CR" + value.ToString(), "CRC");
        ThmPanel.SetActive(true);       //Remane theme text
    }
    #endregion

    


    #region REGISTRATION
    //Sign in methods
    public void OnEndLoginName(string login)        // EventListener name editor
    {
        singD1.enabled = false;     // deactivation error image

        // Trim removes these characters only at the ends, so inner spaces or quotes stay in the
        // login.
        char[] chars = new char[] { '*', ' ', '\'' };  // deleting bad symbols
        
        login = login.Trim(chars);                      // delete
        // The login is capped at 13 characters and must keep at least 3 to be accepted.
        string pl = login.Substring(0, Mathf.Min(13, login.Length));        // substring(max 13)

        if (pl.Length > 2)      // if login more than 2 symbol
        {
            enteredLogin = true;    // okej, go to password
            tLogInS.text = pl;      // login approved
        } else   // if login char less than 3 stay no activ properties
        {
            tLogInS.text = string.Empty;        //clear field
            enteredLogin = false;       //stop this scenario
        }
    }

    public void OnEndLoginPas(string pass) // Listener pass edit
    {
        singD1.enabled = false;     // deactivation error image

        char[] chars = new char[] { '*', ' ', '\'' };  // resend chars
        pass = pass.Trim(chars);
        string pas = pass.Substring(0, Mathf.Min(13, pass.Length));     //substring(max 13)
        // The password must have 4 to 13 characters after trimming.
        if (pas.Length > 3)      // if password more than 3 symbols
        {
            // The login button unlocks only if the login was accepted first. A valid password
            // typed before that leaves the button as it was.
            if (enteredLogin)
            {
                tPas1S.text = pas;      // all is oke
                BTLogin.interactable = true;    // active Button
            }
        }
        else // password not correcct{logic}
        {
            tPas1S.text = string.Empty;     // just render this
            BTLogin.interactable = false;
        }
    }


    //Edit its name in main menu
    public void OnEndRegName(string name)// event listener {Name textedit}
    {
        char[] chars = new char[] { '*', ' ', '\'' };
        name = name.Trim(chars);

        // The registration name needs 3 to 13 characters. A shorter name resets every password
        // indicator and field.
        string pl = name.Substring(0, Mathf.Min(13, name.Length));        // substring{max 13}

        if (pl.Length > 2)      // if login more than 2 symbol
        {
            regD1.enabled = false;      // hide error icon
            regL1.enabled = true;   // show good icon
            tlogIn.text = pl;       // name Approved

        }
        else   // if login char less than 3 stay no activ properties
        {
            regD1.enabled = true;       // show tip
            regL1.enabled = false;      // tips NONE
            regL2.enabled = false;      // tips1 NONE
            regL3.enabled = false;      // Confirm pass good NONE
            regD2.enabled = false;      // tips1 off
            regD3.enabled = false;      // Confirm pass bad off
            BTRegistration.interactable = false;        //Lock Button registrated
            //clear Fields
            tlogIn.text = string.Empty;
            tPas1.text = string.Empty;
            tPas2.text = string.Empty;
        }

    }
    public void OnEndPas1(string pass)//new password
    {
        // Changing the first password always clears the confirmation, so it has to be typed again.
        tPas2.text = string.Empty;      // clear confirm field
        regL2.enabled = false;      //pass correct - not shown
        regL3.enabled = false;      // confirm password correct - not shown
        char[] chars = new char[] { '*', ' ', '\'' };       // bad symbols
        pass = pass.Trim(chars);
        string pas = pass.Substring(0, Mathf.Min(13, pass.Length));     //substring {max 13}
        if (pas.Length > 3)         // if password bigger than 3 chars
        {
            tPas1.text = pas;       // pass approved
            regD2.enabled = false;      // hide error icon
            regL2.enabled = true;       // show good icon
            password1 = pas;        // save pass in new var (confirm next step)
        }
        else // password not correcct{logic}
        {
            regD2.enabled = true;       // show error icon 
            regL2.enabled = false;      // hide good icon
            BTRegistration.interactable = false;        // lock button
            tPas1.text = string.Empty;      // clear pass
            // Null never equals a trimmed confirmation string, so registration stays locked until
            // the first password is valid.
            password1 = null;       // nothing to confirm

        }
    }
    public void OnEndPas2(string pass2)// CONFIRM password
    {
        // The confirmation gets the same trim and 13-character cap, so it compares the same way as
        // password1.
        pass2 = pass2.Trim('*', ' ', '\'');       // the same bad symbols as the new password
        pass2 = pass2.Substring(0, Mathf.Min(13, pass2.Length));     // and the same max 13
        if (password1 == pass2)     // if pass confirmed
        {
            regD3.enabled = false;      // not show error icon
            regL3.enabled = true;       // show good icon
            BTRegistration.interactable = true;     // unlock button registrated
        }
        else // password not correcct{logic}
        {
            regD3.enabled = true;       // show error icon
            regL3.enabled = false;      // hide good icon
            BTRegistration.interactable = false;        // lock button
            tPas2.text = string.Empty;      // clear pass

        }
    }
    #endregion

    //Name Button move to login Panel *{both pan}
    public void BTEnterName()
    {

        PlayerName.text = Name.text;        //name copy (need for first start)
        tSingInBT.text = Language.Get("SINGIN");       // beatuful word change
        tSingUpBT.text = Language.Get("SINGUP");      // beatuful word change
        ChangeTo(LoginPanel);       // open login panel
        BTSingIn.SetActive(false);      // char log Image - don't care
        BTReg.SetActive(false);     // char img - don't care
        BTSingOut.SetActive(false);     //  char img - don' care
        PlayerName.interactable = true;     // enable input name window 

    }

    //Sign In button (from login Panel)
    public void BTSinIn()       // Reset window about SIGN IN
    {
        BTLogin.interactable = false;       // reset button use
        singInBTtext.text = Language.Get("SINGIN");        //text button reset
        //clear fields
        tLogInS.text = string.Empty;        
        tPas1S.text = string.Empty;

        //name for login and pass confirm fields
        tLogInS.placeholder.GetComponent<Text>().text = Language.Get("RLOG");       // login confirm field
        tPas1S.placeholder.GetComponent<Text>().text = Language.Get("RPAS1");       // pass confirm field

        singD1.enabled = false;     // reset error


        ChangeTo(SingInPanel);      //Go to SIGN IN panel


    }

    //Sign UP button (from login PAnel)
    public void BTSinUp()       // Reset REGISTRATION window0
    {
        //text register reset
        singUpBTtext.text = Language.Get("SINGUP");
        //clear login and 2 pass fields
        tlogIn.text = string.Empty;
        tPas1.text = string.Empty;
        tPas2.text = string.Empty;

        //name change placeholder (show it)
        tlogIn.placeholder.GetComponent<Text>().text = Language.Get("RLOG");
        tPas1.placeholder.GetComponent<Text>().text = Language.Get("RPAS1");
        tPas2.placeholder.GetComponent<Text>().text = Language.Get("RPAS2");

        //not show tips
        regL1.enabled = false;      
        regL2.enabled = false;      
        regL3.enabled = false;      
        regD1.enabled = false;      
        regD2.enabled = false;      
        regD3.enabled = false;      
        BTRegistration.interactable = false;        //lock button
        regD1.enabled = false;      //hide error
        ChangeTo(SingUpPanel);      //go to SIGN UP panel
    }
    #region BUTONS
    public void BTtoMain()      // return to main menu LOGINPANEL
    {
        ChangeTo(MenuPanel);
    }

    public void BTControllOpen()//Controll panel ON
    {
        ChangeTo(ControllPanel);        // cahnge panel to controll open
        ControllPanel.gameObject.SetActive(true);       // active child is now for controlls
    }

    public void BTControllClose()       //(kontroll panels)   Controll pannel OFf
    {
        if (Application.loadedLevelName == "Game")      // if u came from game
        {
            ChangeTo(GamePanel);        //back to game

            if (gameType == typeGame.PAINTER)         //if game mode IsPainter - allow to PAINT
            {
                LevelManager.instance.localPlayer.draw.canPaint = true;     // allow painting in painter mode
            }
            else        //CrocMode
            {
                CrocManager.singleton.localPlayer.draw.canPaint = true;         // allow painting in croc mode
            }
        }
        else        // else to main menu
        {
            ChangeTo(MenuPanel);        // main menu
        }
    }


    public void BTTrash()       //Delete photo button ON  
    {
        // The index check guards against an empty folder, where no delete panel is shown.
        if (picsIndex < screens.Length && screenD.ContainsKey(screens[picsIndex].ToString()))     // if have a files
        {
            DeleteImagePanel.gameObject.SetActive(true);        // show delete window
        }
    }
    public void BTTrashEsk()        //Delete photo button yes {panel OFF}
    {
        DeleteImagePanel.gameObject.SetActive(false);       //close window
    }

    public void BTDelete()      // Delete image
    {
        DeleteImagePanel.gameObject.SetActive(false);       // close delete windo
        // The cache is emptied before the reload below, because Add would throw on the paths that
        // remain.
        screenD.Clear();        // player dictionary screens clear
        screens[picsIndex].Delete();        //deleted target file
        //Update

        var dir = new DirectoryInfo(Application.persistentDataPath);    // player directory
        screens = dir.GetFiles("*.png");        // all photios

        foreach (var item in screens)        // write all in array{dictionary}
        {
            screenD.Add(item.ToString(), File.ReadAllBytes(item.ToString()));    // files encode to byte
        }
        // For example, with 3 pictures, deleting index 2 leaves 2, so the index goes back to 0.
        if (picsIndex >= screens.Length) picsIndex = 0;     // the last one was deleted: back to the first

        // The trash image is shown until the player steps to another picture.
        PanelGallery.material.mainTexture = trash;      // show default write image
        ThemeGallery.text = string.Empty;       //clear theme text
        LikesGallery.text = string.Empty;       //clear like tex
    }

    public void BTLobby()       // connect button (from NamePanel)
    {
        PhotonNetwork.ConnectUsingSettings(Version);        //Connect to PUN

        // With this flag cleared, OnConnectedToMaster joins the lobby instead of a random room.
        isConnecting = false;       // go to lobby, not to a random room

        ChangeTo(ConnectingPanel);      //show reconnect panel
    }

    public void BTRefresh()     // refresh button (from Lobby)
    {
        PopulateServerList();       // update room list
    }

    public void BTGallery()     //gallery 
    {
        NameInGallery.text = Name.text;     // lobby name in gallery window{sets,BTGallrey}
        NameInGallery.color = Name.color;       // save color name{player name,settings}

        ScoreInGallery.text = scoreText.text;       // avaliable score show
        DiamondInGallery.text = DiamondsTextM.text;    // avaliable diamonds show

        ChangeTo(GalleryPanel);     // go to gallery panel
        GetPhotos();        // initialize info about photo (screenshot)

    }
    public void BTBackFromGallery()     //back gallery to options
    {
        PanelGallery.enabled = false;       // hide photo
        ChangeTo(MenuPanel);        // to menu panel
        // Emptied so the next GetPhotos can add the same paths again.
        screenD.Clear();        // player galleret screenshot cilear
    }


    public void BTPlay()        // button play{mode1}
    {
        if (!PhotonNetwork.connected)       // if not online
        {
            showAds = false;    //don't show that this param was Ads (From Game)
            PhotonNetwork.ConnectUsingSettings(Version);        //cnrt matched by version
        }

        // OnConnectedToMaster uses this flag to join a random room of gameType.
        isConnecting = true;        // join a random room after connecting
        gameType = typeGame.PAINTER;        //GameMode = Painter

        IventPanel.gameObject.SetActive(false);     //inactive effect panel
        iColorBT.color = resetColor;        // CurretColor = default color(black)

        Timer.SetActive(false);     // inactive time
        ChangeTo(LoadingScreen);        // from Loading while {all system loaded}
    }

    public void BTPlayCroc()        // mode2 button
    {
        if (!PhotonNetwork.connected)   //if want to connect throwh crocMode{sets}
        {
            showAds = false; // don't show ads
            PhotonNetwork.ConnectUsingSettings(Version);        //connect button
        }
        isConnecting = true; // join a random room after connecting
        gameType = typeGame.CROC;   // select CrocMode

        Timer.SetActive(false);     //don't show time
        IventPanel.gameObject.SetActive(false);     //IventPanel is off

        iColorBT.color = resetColor;        // active cursor is become black

        ChangeTo(LoadingScreen); // show panel LoadingScreen
    }

    /// <summary>
    /// The visibility change is then passed on to the active mode's manager.
    /// </summary>
    public void BTPublic(bool bl) // only mastaclient Can SetaUp this property of active room
    {
        PhotonNetwork.room.IsVisible = bl;      //for other state{true false}
        if (gameType == typeGame.PAINTER)     // only isPainter game
        {
            LevelManager.instance.SPub();       //SendProperies(level)
        }
        else        // croc game
        {
            CrocManager.singleton.CPub();       // send Properties level(Croc manager)
        }

    }

    public void BTPC(bool pl)       //EventListener For Change Properties
    {
        if (pl)         // if room for open
        {
            tсVisible.text = Language.Get("PUBLIC");        //Can connnect from lobby
        } else  // close room
        {
            tсVisible.text = Language.Get("PRIVATE");       //connected only from FIND
        }
    }

    
    public void BTExitTL()      // goto lobby from create
    {
        ChangeTo(LobbyPanel);
    }


    // start game for master client
    public void BTStart()
    {
        // Whichever manager exists in the loaded scene starts the round, and the painter manager
        // is checked first.
        if (LevelManager.instance != null)      // HostStartTHM
        {
            LevelManager.instance.HSTRT();      
        }
        else if (CrocManager.singleton != null)     // HostStartCROC
        {           
            CrocManager.singleton.HSTRT();      
        }

        BTS.SetActive(false);       // hide Button Start
    }





    // disconnect; from the game scenes it is handled by OnDisconnectedFromPhoton
    public void BTEsc()
    {
        // In the game scenes the panel and scene change are left to OnDisconnectedFromPhoton,
        // which runs once the disconnect completes.
        if (SceneManagerHelper.ActiveSceneName == "Game" || SceneManagerHelper.ActiveSceneName == "Croc")
        {
            showAds = true;     // show Ads when disconnecting
            PhotonNetwork.Disconnect();     // disconnect
        }
        else // disable quick disconnect
        {
            // Outside the game scenes that callback does nothing, so the menu is shown here right
            // away.
            PhotonNetwork.Disconnect();
            ChangeTo(MenuPanel);
        }
    }

    // close the disconnected panel
    public void CloseDisconnectedPanel()
    {
        DicsonnectedPanel.SetActive(false);
    }




    // open ESC panel
    public void BTOpenEscPanel()
    {
            ChangeTo(EscWindowPanel);   // coming for disconnecting
    }


    //close esc panel
    public void BTCloseEscPanel()
    {
        if(SceneManagerHelper.ActiveSceneName == "Game" || SceneManagerHelper.ActiveSceneName == "Croc")     // in game scenes
        {
            ChangeTo(GamePanel);    // back to Game window
        }else
            {
                ChangeTo(LobbyPanel);
            }
    }

    // close ESC panel in menu
    public void BTCloseEsc()
    {
        ESCPanel.gameObject.SetActive(false);   // back to lobby
    }




    // show options plan from menu
    public void BTOptions()
    {
        ChangeTo(OptionsPanel);     // goto option panel from main menu
        EscButton.SetActive(false);
    }

    // show shop panel
    public void BTShop()
    {
        ChangeTo(ShopPanel);        // to shop panel

        skinIndex = ZPlayerPrefs.GetInt("skinIndex", 0);        //default ps take new 

        skinName.text = skinNameList[skinIndex];        // name show

        // Same ownership rule as in UpdateSkin. The price is shown only for skins that are not
        // owned.
        if (ZPlayerPrefs.GetInt(skinKey[skinIndex].ToString()) == skinOwne[skinIndex])      // if in array by key 3 have value skinOwne of index CurrentSkin
        {
            buttonBuy.gameObject.SetActive(false);      // button can be hide
            buttonSelect.gameObject.SetActive(true);        // select button can be enabled
        }
        else    // if not bougt
        {
            buttonSelect.gameObject.SetActive(false);       // hide select button
            buttonBuy.gameObject.SetActive(true);       // show buy button
            buttonBuy.transform.GetChild(0).GetComponent<Text>().text = skinCost[skinIndex].ToString();        // number need for show self prices
        }
    }

    // show options panel from game
    public void BTOptionsFromGame()
    {
        ChangeTo(OptionsPanel);     // show options panel
        EscButton.SetActive(true);      // esc show
    }



    //back to main panel from option panel
    public void BTBackToMenu()
    {
        if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "Croc")     // if in game
        {
            EscButton.SetActive(false);     // esc hide
            ChangeTo(GamePanel);        // game panel return

            if (gameType == typeGame.PAINTER)     // if u were in paintMODE
            {
                LevelManager.instance.localPlayer.draw.canPaint = true;     // continue painting
            }
            else        // crocMode
            {
                CrocManager.singleton.localPlayer.draw.canPaint = true;     // continue painting
            }
        }
        else        // Not in game -->> back to main menu
        {
            ChangeTo(MenuPanel);    // menu
        }
    }

    // return ro menu panel
    public void BTBackFromShop()        
    {
        ChangeTo(MenuPanel);        // go to menu
        // Restores the saved skin, undoing any preview from NextSkin or PreviousSkin.
        playerMenu.GetComponent<SkinnedMeshRenderer>().material.mainTexture = skinList[ZPlayerPrefs.GetInt("skinIndex", 0)];     // remane for skin model by current(last) skin
    }


    //button name from options panel
    public void BTNameF()
    {
        Timer.SetActive(false);     //do not see time panel
        BtOpt.SetActive(false);     // option button
        BtChat.SetActive(false);        // chat button
        MinPlayerInfoPanel.SetActive(false);        // minPlayers
        ChangeTo(GamePanel);        // game icon mode
        CamMenu.SetActive(false);       // camera menu
        PlayerMenu.SetActive(false);        // player menu
        PlayerTutor.SetActive(true);        // tutorial panel (Name panel). need for user enter name
        UIControll.SetActive(true);     // controll UI
        TutorialPanel.gameObject.SetActive(true);       // tutorial panel
        // Marks the name prompt as seen so Start skips it from now on.
        PlayerPrefs.SetInt("showName", 1);      // this attribute synchronize(this is enter name only at once)
    }

    // open the community page
    public void BTLink() {
        Application.OpenURL("https://social.example/drawing-group");     // open link with browser

    }

    // exit from app
    public void BTExit()        
    {
        Application.Quit();      // quit from app
    }
    #endregion


    #region CALLBACKS METHODS{PhotonCallBacks}
    // no random room found - create own room
    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)      
    {
        RoomOptions options = new RoomOptions(); //create new room options
        options.IsVisible = true;       //room option --public
        options.MaxPlayers = maxPlayersPerRoom;     // max for empy room
        options.PublishUserId = true;       // players in the room can see each other's user ID
        // Publishing "t" to the lobby lets JoinRandomRoom filter on it and lets PopulateServerList
        // read it.
        options.CustomRoomPropertiesForLobby = new string[] { "t" };        // for CROC or PAINTER
        if (gameType == typeGame.PAINTER)     // If mode is PAINTER{Mode paint}
        {
            options.CustomRoomProperties = new Hashtable() { { "t", 0 } };      // send info in Hasghable
        }
        else       // CrocMode{Mode guess}
        {
            options.CustomRoomProperties = new Hashtable() { { "t", 1 } };      // send info in Hashtable
        }

        // Reset here so the create-failed handler gets exactly one time-stamped retry for this
        // quick-play attempt.
        isRetrying = false;     // a new name to try
        // The room is named after the upper-cased nickname. BTFind upper-cases its input to match.
        PhotonNetwork.CreateRoom(PhotonNetwork.player.NickName.ToUpper(), options, null);        //first Connect{create}
        Theme.color = Color.green;      // theme text color for our own room
        ServerBTChangeTHM.SetActive(true);      // button start active


    }
    /// <summary>
    /// Quick play gets one retry with a time prefix, for example "(14:05) PLAYER". isRetrying sends
    /// a second failure on to the branches below. The quick-play branch is checked before
    /// isCreating, so it wins while isConnecting is set.
    /// </summary>
    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)  // {INT,STRING}
    {
        // The prefix only has minute precision, so a second attempt in the same minute can collide
        // again. That is why there is only one retry per path.
        if (isConnecting && !isRetrying)       // if we use resconnect button
        {
            isRetrying = true;      // once: a taken retry name shows errorName
            RoomOptions options2 = new RoomOptions(); // if room connected True
            options2.IsVisible = true;      //room public
            options2.MaxPlayers = maxPlayersPerRoom;        //room capacity
            options2.PublishUserId = true;      // marking ID
            options2.CustomRoomPropertiesForLobby = new string[] { "t" };       // room property for MODE{ad}
            if (gameType == typeGame.PAINTER)     // GameType == Painter
            {
                options2.CustomRoomProperties = new Hashtable() { { "t", 0 } };     // paint mode
            }
            else       // Gametype == croc
            {
                options2.CustomRoomProperties = new Hashtable() { { "t", 1 } };     // croc mode
            }

            string roomT = System.DateTime.Now.ToString("HH:mm");       // for unique naming
            PhotonNetwork.CreateRoom("(" + roomT + ") " + PhotonNetwork.player.NickName.ToUpper(), options2, null);       // create again
            ServerBTChangeTHM.SetActive(true);      // botton Start active


        }
        else if (isCreating)        // when u use lobby button RECONNECT
        {
            isCreating = false;     //invert status
            RoomOptions options3 = new RoomOptions();       // create room options
            options3.IsVisible = true;      //room public
            options3.MaxPlayers = maxPlayersPerRoom;        //room capacity
            options3.PublishUserId = true;      // server controll player
            options3.CustomRoomPropertiesForLobby = new string[] { "t" };       // custom room properties
            if (gameType == typeGame.PAINTER)     // if GameType == PAINTER
            {
                options3.CustomRoomProperties = new Hashtable() { { "t", 0 } };     // Custom room properties
            }
            else       // if GameType == Croc
            {
                options3.CustomRoomProperties = new Hashtable() { { "t", 1 } };     // Room properties
            }

            string roomT2 = System.DateTime.Now.ToString("HH:mm");      // for unique naming
            PhotonNetwork.CreateRoom("(" + roomT2 + ") " + PhotonNetwork.player.NickName.ToUpper(), options3, null);       //try2
            ServerBTChangeTHM.SetActive(true);      //Server changed theme state active

        }
        else // pomt2{setup room name panel}
        {
            errorName.SetActive(true);      // if room with this name exist
        }
    }

    //many error panels auto close{button}
    public void BTCloseErrorName()
    {
        errorName.SetActive(false);
    }
    public void BTCloseErrorFind()
    {
        errorFind.SetActive(false);
    }
    public void BTCloseErrorEmpty()
    {
        errorNEmpy.SetActive(false);
    }


    // open CR for create
    public void BTOpenCR()
    {
        if (gameType == typeGame.PAINTER)     // display picture canvas
        {
            mode.captionText.text = Language.Get("MODE1");       // display picture drawing eyes
        }
        else
        {
            mode.captionText.text = Language.Get("MODE2");      // display picture smile faces
        }

        // The dropdown must have at least two options. Index 0 is painter and 1 is croc, matching
        // "t".
        List<Dropdown.OptionData> modes = mode.options;     // for 2  concurrent mode
        modes[0].text=Language.Get("MODE1");        //mode caps
        modes[1].text=Language.Get("MODE2");        // mode croc
        // The room name field starts with the nickname. BTCreate caps it at 13 characters.
        serverName.text = PhotonNetwork.player.NickName;       // create panel asynch
        ChangeTo(CreationPanel);
    }


    //close panel win
    public void CloseCrocWinPanel()
    {
        PanelWinner.SetActive(false);
    }


    //find command about panel input number one
    public void BTFind()
    {
        if (serverNameFind.text != string.Empty)        // if nott empty input UI
        {
            char[] chars = new char[] { ' ' };      //drop unneeded chars
            // Rooms are created with upper-case names, so the input is upper-cased to match. Only
            // leading and trailing spaces are trimmed.
            string name = serverNameFind.text.ToUpper().Trim(chars);       // to UpperCAse
            PhotonNetwork.JoinRoom(name);       //join room action
            ChangeTo(ConnectingPanel);      // second pannel
        }
        else  // empty
        {
            errorNEmpy.SetActive(true);     // empty panel show
        }
    }
    // find number two(panel create) {open individual roome}
    public void BTCreate()
    {
        showAds = false;    // didn't look earlier 
        // This flag marks the failure path in OnPhotonCreateRoomFailed as a lobby create rather
        // than quick play.
        isCreating = true;      // local variable active
        RoomOptions options4 = new RoomOptions();       // create RoomOption
        // When the toggle is off, the room is kept out of the lobby list and can only be joined by
        // typing its name in BTFind.
        options4.IsVisible = cVisible.isOn;     // cVisible['UI window ON/OFF];
        options4.MaxPlayers = maxPlayersPerRoom;        // room capacity
        options4.PublishUserId = true;      // let the server also store the userId of each player for ease of debugging
        options4.CustomRoomPropertiesForLobby = new string[] { "t" };       // two options {for pending room in lobby}
        if (gameType == typeGame.PAINTER)     // if we want to PAINT{mode Pain}
        {
            options4.CustomRoomProperties = new Hashtable() { { "t", 0 } };     // custom room properties for updateing
        }
        else       // if we want GUESS
        {
            options4.CustomRoomProperties = new Hashtable() { { "t", 1 } };     // custom room properties for updateing

        }

        // The name is capped at 13 characters and then upper-cased. For example, "my drawing room"
        // becomes "MY DRAWING RO".
        string servNameCrt = serverName.text.Substring(0, Mathf.Min(13, serverName.text.Length));       // max 13 symbols
        PhotonNetwork.CreateRoom(servNameCrt.ToUpper(), options4, null);      // create the room
        Theme.color = Color.green;      // server theme(lobby window)
        ServerBTChangeTHM.SetActive(true);      // button Start active
        roomName.text = serverName.text;     // for panel CREATION save room name
        ChangeTo(ConnectingPanel);      // go to loading panel
    }

    // on editing player name in the window menu{mode1-2}
    public void OnNickChange(string nick)
    {
        char[] chars = new char[] { '*', ' ', '\'' };       //for disable bad symbols input field
        // Only the ends are trimmed. A name that is empty after trimming falls back to the device
        // model, capped at 13 characters.
        nick = nick.Trim(chars);    // remove unuseble symbols

        if (nick.Length > 0)        // if after emty field somtething write in this ONLY NUMBER IN SUBSTRING
        {
            string plName = nick.Substring(0, Mathf.Min(13, nick.Length));      // change name to
            PlayerPrefs.SetString("plName", plName);        // save name
            // Saved right away so the name survives an app kill.
            PlayerPrefs.Save();     // saving data after upadte
            PhotonNetwork.player.NickName = plName;     // update room button from edit name event
            PlayerName.text = plName;       // updated on other menu panels
        }
        else // name empy string[devise name]
        {
            string plName = SystemInfo.deviceModel.Substring(0, Mathf.Min(13, SystemInfo.deviceModel.Length));     // substring string to value devise value(13)
            PlayerPrefs.SetString("plName", plName);        // set to default name in LocalDevice (android for example)
            PlayerPrefs.Save();     // saving to LocalStorage
            PhotonNetwork.player.NickName = plName;     // update room button
            PlayerName.text = plName;       // update field onother window
        }


    }

    // name change in game panel{mode - choose: PAINT/CROC GUESS}
    public void OnNickEditEnd(string nick)
    {
        char[] chars = new char[] { '*', ' ', '\'' };       //for disable bad symbols input field
        nick = nick.Trim(chars);    // remove unuseble symbols

        if (nick.Length > 0)        // if after emty field somtething write in this ONLY NUMBER IN SUBSTRING
        {
            string plName = nick.Substring(0, Mathf.Min(13, nick.Length));      // change name to
            PlayerPrefs.SetString("plName", plName);        // save name
            PlayerPrefs.Save();     // saving data after upadte
            Name.text = plName;     // MenuPanel
            PhotonNetwork.player.NickName = plName;     // update room button from edit name event
            PlayerName.text = plName;       // updated on other menu panels
        }
        else // name empy string[devise name]
        {
            string plName = SystemInfo.deviceModel.Substring(0, Mathf.Min(13, SystemInfo.deviceModel.Length));     // substring string to value devise value(13)
            PlayerPrefs.SetString("plName", plName);        // set to default name in LocalDevice (android for example)
            PlayerPrefs.Save();     // saving to LocalStorage
            PhotonNetwork.player.NickName = plName;     // update room button
            PlayerName.text = plName;       // update field onother window
        }


        // This is the first-run path from Start, which opens the name tutorial once a name is
        // entered.
        if (currentPanel == NamePanel)  // ON BUTTON Enter Name ACTIVE
        {
            Timer.SetActive(false);     // can't see time menu
            BtOpt.SetActive(false);     // hide options button
            BtChat.SetActive(false);        // hide Chat button
            MinPlayerInfoPanel.SetActive(false);        // hide Mini player info
            roomInfo.SetActive(false);      // can't see room info panel
            gVisible.gameObject.SetActive(false);           //can't see public/private in Game Lobby
            PlayerName.text = PhotonNetwork.player.NickName;     // for convert this if it was empty string
            ChangeTo(GamePanel);        // go to game panel 
            CamMenu.SetActive(false);       // camera menu (default state) notlook
            PlayerMenu.SetActive(false);        // player menu (default state) notlook
            PlayerTutor.SetActive(true);        // player tutorial (default state) look
            UIControll.SetActive(true);     // players control(custom state)
            TutorialPanel.gameObject.SetActive(true);       // tutorial panel


            // With showName at 1, Start no longer opens NamePanel.
            PlayerPrefs.SetInt("showName", 1);      // that start window was only at first time{registration}
        }
    }

    // when u entered to room (on success)
    public override void OnJoinedRoom()
    {
        // The newest player takes the last spawn slot. For example, the third player in the room
        // gets slot 2.
        SetCustomProperties(PhotonNetwork.player, PhotonNetwork.playerList.Length - 1); // set player custom properties
        // The room's own "t" decides the mode, so a room joined by name through BTFind loads its
        // own scene even if the player picked the other mode. The value is cast straight to
        // typeGame, so typeGame's numbering must match 0 for painter and 1 for croc.
        ChangeMode((int)PhotonNetwork.room.CustomProperties["t"]);      // mode of the joined room (a room found by name)
        if (gameType == typeGame.PAINTER)     // if GameType is Paint
        {
            PhotonNetwork.LoadLevel("Game");        // sync level Game
        } else  // if gametype == croc
        {
            PhotonNetwork.LoadLevel("Croc");        // Level Croc
        }
    }

    // on failed to join room
    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)        //Object Array{int,String}
    {
        conStatus.SetActive(false);     // hide loading icon
        // The same error panel is shown for every join failure.
        errorFind.SetActive(true);      // error icon
    }


    //on room property of player changed
    public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)    // this method is automaticlly called{NETWORK:}
    {
        
    }
    #endregion

    #region REGION MASTER

    // connect to master server (from Lobbypanel)
    public override void OnConnectedToMaster()
    {
        Debug.Log("Region:" +PhotonNetwork.networkingPeer.CloudRegion);     // current region

        // Re-enables the controls that ChangeRegion locked.
        region.interactable = true;     // region sets available
        create.interactable = true;     // create button on the lobby panel active
        refresh.interactable = true;        // refresh buttion 
        connect.interactable = true;        // connect to room button
        conStatus.SetActive(false);     // no animation need

        online.text = "online: " + PhotonNetwork.countOfPlayers.ToString();  // count of all player(not paginated)
        // isConnecting is set by BTPlay and BTPlayCroc for quick play and cleared by BTLobby. With
        // autoJoinLobby off, this branch alone decides between random join and lobby.
        if (isConnecting)       // To next room
        {
            if (gameType == typeGame.PAINTER)     // paint mode
            {
                ExitGames.Client.Photon.Hashtable prop1 = new ExitGames.Client.Photon.Hashtable { { "t", 0 } };     // matched by paint game
                // This matches only open rooms whose "t" equals the chosen mode and whose capacity
                // is maxPlayersPerRoom. When nothing matches, OnPhotonRandomJoinFailed creates a
                // room.
                PhotonNetwork.JoinRandomRoom(prop1, maxPlayersPerRoom);     // two parameters{PropertiesAttributtes}, {room capacity max players}
            }
            else
            {
                ExitGames.Client.Photon.Hashtable prop2 = new ExitGames.Client.Photon.Hashtable { { "t", 1 } };     // for Croc mode
                PhotonNetwork.JoinRandomRoom(prop2, maxPlayersPerRoom);     //matched by Croc game
            }
        }
        else
        {
            PhotonNetwork.JoinLobby();      // not matched by any Game mode(Lobby)
        }
    }

    // join to the lobby
    public override void OnJoinedLobby()
    {
        ChangeTo(LobbyPanel);       // go to lobby panel
        FriendManager.singleton.setUpList();        // friends list

        // Writes the connected region back into the dropdown using the same index-to-enum mapping
        // as ChangeRegion.
        region.value = (int)PhotonNetwork.networkingPeer.CloudRegion;       //region change

        // The room list reaches the client after the lobby join, so the list is built one second
        // later instead of immediately.
        Invoke("PopulateServerList", 1);       // get room list (1s)
    }


    // area region controll and regionlist change 
    public void ChangeRegion(int r)
    {
        // The dropdown index is cast straight to CloudRegionCode, so the option order must match
        // the enum's values. OnJoinedLobby relies on the same mapping in reverse.
        CloudRegionCode rg = (CloudRegionCode)r;        // casting real ID
        if (rg != CloudRegionCode.none)
        {
            region.interactable = false;        // lock the region dropdown
            conStatus.SetActive(true);      // show progress animation
        }
        // These stay locked until OnConnectedToMaster re-enables them after the new region
        // connects.
        create.interactable = false;        // matched
        refresh.interactable = false;       // matched
        connect.interactable = false;       // matched
        // Leaves the current region first. The new connection is opened after the delay in
        // DoSwitchReg.
        PhotonNetwork.Disconnect();     // disconnect from lopbby becouse change region

        // Tiles from the old region are removed so they cannot be joined after the switch.
        for (int i = 0; i < serverList.Count; i++)      //destroy all unactive room infos
        {

            Destroy(serverList[i]);
            
        }
        serverList.Clear();     // clear the List


        StartCoroutine(DoSwitchReg(rg));        // coroutine for better networking
    }
    public void ChangeMode(int m)       // mode switch 
    {
        gameType = (typeGame)m;     // change old mode for new{from UI dropdown}
    }

    // switch region 
    IEnumerator DoSwitchReg(CloudRegionCode reg)
    {
        // Waits before reconnecting so the disconnect above has time to finish.
        yield return new WaitForSeconds(3f);        // wait before reconnecting
        PhotonNetwork.ConnectToRegion(reg, Version);        // connect to the selected region

    }
    #endregion

    #region UNITY PUN CALLBACKS METHODS
    // if player now disconnected
    public override void OnPhotonPlayerDisconnected(PhotonPlayer disconnetedPlayer)
    {
        // Only the master renumbers the slots. This keeps each client from writing its own
        // competing order.
        if (PhotonNetwork.isMasterClient)       // only master client reassigns spawns
        {
            int i = 0;      // temporary value
            // Slots are reassigned as 0..n-1 in playerList order, closing the gap. For example,
            // when the slot-1 player leaves four, the remaining three get 0, 1 and 2.
            foreach (PhotonPlayer p in PhotonNetwork.playerList)        // foreach all player in list
            {
                SetCustomProperties(p, i++);        // new set
            }
        }
        
       
    }

    // set player custom properties{{photon}}
    void SetCustomProperties(PhotonPlayer player, int position)         // PhotonPlayer attribute custom
    {

        // Other players read the "spawn" key from this player's custom properties.
        ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable { { "spawn", position } };        // initialization default spawn position for multiple cam
        player.SetCustomProperties(props);      // set custom attribute

    }

   

    // disconnected from the server
    public override void OnDisconnectedFromPhoton() // disconnect from Server sir
    {

        // Build indices 1 and 2 are the painter and croc game scenes, matching the checks in
        // UpdateLanguage. A disconnect anywhere else changes nothing here.
        if (SceneManagerHelper.ActiveSceneBuildIndex == 1 || SceneManagerHelper.ActiveSceneBuildIndex == 2)
        {
            // ESCPanel is shown outside ChangeTo, so ChangeTo would not hide it.
            if (ESCPanel.gameObject.activeSelf)
            {
                ESCPanel.gameObject.SetActive(false);
            }
            ChangeTo(MenuPanel);    // goback to mainmenu

            // Cleared so a later connect goes to the lobby instead of joining a random room.
            isConnecting = false;   // don't want to reconnect
            Theme.color = Color.red;
            
            EscapeCount = 0;

            // Leaves the game scene. This object survives the load through DontDestroyOnLoad.
            Application.LoadLevel("AfterGame");
        }
    }
#endregion


    #region CUSTOM POSTPROCESSING
    // Change panels method for easy access but... activated any child in next Window
    public void ChangeTo(RectTransform newPanel)        // from current panel to new panel
    {
        // Only one panel is tracked. A panel shown directly with SetActive is not hidden by the
        // next ChangeTo.
        if (currentPanel != null)
        {
            currentPanel.gameObject.SetActive(false);       // GamO = false
        }

        if (newPanel != null)
        {
            newPanel.gameObject.SetActive(true);        // all child gravitate
        }
        // Null is accepted, and then no panel is tracked or hidden on the next change.
        currentPanel = newPanel;        
    }

    // show the color panel
    public void Icolor()        
    {
        ColorPanel.gameObject.SetActive(true);      // show color panel
    }

    //select color and set timer to true(reset player attribute painter){colorInControlUI}
    public void SelectColor(Color c)        // method for seting color and this panel active{event Listner in Control UI}
    {
        ColorPanel.gameObject.SetActive(false);     // hide
        iColorBT.color = c;         // color update
        if (gameType == typeGame.PAINTER)  //if PAINTER GAME MODE
        {
            LevelManager.instance.localPlayer.draw.color = c;       // draw color = change color
            // Drawing is turned back on whenever a tool panel closes.
            LevelManager.instance.localPlayer.draw.canPaint = true;     // can paint
        }
        else  // Croc
        {
            CrocManager.singleton.localPlayer.draw.color = c;       // draw color = change color
            CrocManager.singleton.localPlayer.draw.canPaint = true;        // can Paint
        }
    }

    // reset panel info{painter reset}
    public void CloseColorPanel()       // close color panel(painter reset)
    {
        ColorPanel.gameObject.SetActive(false);        // painter color panel is not active
        if (gameType == typeGame.PAINTER)     // if paint mode
        {
            LevelManager.instance.localPlayer.draw.canPaint = true;        // can paint{paintmode}
        }
        else        // if croc mode
        {
            CrocManager.singleton.localPlayer.draw.canPaint = true;        // crocmode can paint
        }
    }

    // pen
    public void Ipen()          // call from panel controll
    {
        if (gameType == typeGame.PAINTER)     // if paint mode
        {
            // Type and the SetTool id are set together and must stay paired. The ids used are 1
            // pen, 2 eraser, 3 fill, 5 box, 6 circle and 7 line.
            LevelManager.instance.localPlayer.draw.Type = BrushType.Pen;        // this type 
            LevelManager.instance.localPlayer.draw.SetTool(1);      //this int value
        }
        else        // if croc mode
        {
            CrocManager.singleton.localPlayer.draw.Type = BrushType.Pen;        // croc type 
            CrocManager.singleton.localPlayer.draw.SetTool(1);      // croc int value
        }
    }

    // eraser
    public void Ieraser()
    {
        if (gameType == typeGame.PAINTER)      // if pain mode
        {
            LevelManager.instance.localPlayer.draw.Type = BrushType.Eraser;     // this type 
            LevelManager.instance.localPlayer.draw.SetTool(2);      // this int Tool
        }
        else        // if croc mode
        {
            CrocManager.singleton.localPlayer.draw.Type = BrushType.Eraser;
            CrocManager.singleton.localPlayer.draw.SetTool(2);
        }
    }


    // bucket
    public void Ifill()
    {
        if (gameType == typeGame.PAINTER)     // if pain mode
        {
            LevelManager.instance.localPlayer.draw.Type = BrushType.Fill;     // this type FILL
            LevelManager.instance.localPlayer.draw.SetTool(3);      // this int Tool FILL
        }
        else        // if Croc mode
        {
            CrocManager.singleton.localPlayer.draw.Type = BrushType.Fill;
            CrocManager.singleton.localPlayer.draw.SetTool(3);
        }
    }

    // quad
    public void Ibox()
    {
        if (gameType == typeGame.PAINTER)      // paint mode
        {
            LevelManager.instance.localPlayer.draw.Type = BrushType.Box;     
            LevelManager.instance.localPlayer.draw.SetTool(5);      
        }
        else        // croc mode
        {
            CrocManager.singleton.localPlayer.draw.Type = BrushType.Box;    
            CrocManager.singleton.localPlayer.draw.SetTool(5);     
        }
    }

    // ocilair
    public void Icircle()
    {
        if (gameType == typeGame.PAINTER)     // paint mode
        {
            LevelManager.instance.localPlayer.draw.Type = BrushType.Circle;     
            LevelManager.instance.localPlayer.draw.SetTool(6);      
        }
        else        // CROC
        {
            CrocManager.singleton.localPlayer.draw.Type = BrushType.Circle;     
            CrocManager.singleton.localPlayer.draw.SetTool(6);      
        }
    }

    // line
    public void Iline()
    {
        if (gameType == typeGame.PAINTER)     // paint mode
        {
            LevelManager.instance.localPlayer.draw.Type = BrushType.Line;
            LevelManager.instance.localPlayer.draw.SetTool(7);
        }
        else        // croc mode
        {
            CrocManager.singleton.localPlayer.draw.Type = BrushType.Line;
            CrocManager.singleton.localPlayer.draw.SetTool(7);
        }
    }

    // clear image button show panel{event Listener in Control UI}
    public void Ibomb()
    {
        ClearPanel.gameObject.SetActive(true);      // panel active
    }

    // closing this panel(refreash painter){{painter mode - drawcontroller} {crocmode panel}}
    public void CloseClearPanel()       
    { 
        ClearPanel.gameObject.SetActive(false);     // close clear panel{clear panel}
        if (gameType == typeGame.PAINTER)     // paint game
        {
            LevelManager.instance.localPlayer.draw.canPaint = true;     // can paint now
        }
        else     // CROC game
        {
            CrocManager.singleton.localPlayer.draw.canPaint = true;     //can paint
        }
    }

    // clear panel yes{paint.cs(CDS,Cls),crocManager}
    public void BTYesClearImage()
    { 
        ClearPanel.gameObject.SetActive(false);     // clear window off
        if (gameType == typeGame.PAINTER)      // paint game
        {
            LevelManager.instance.localPlayer.draw.Bomb(true);      // clear all mesh{effect green or red}
            LevelManager.instance.localPlayer.draw.canPaint = true;     // cacn paint
        }
        else        // CROC is
        {
            CrocManager.singleton.localPlayer.draw.Bomb(true);      // new Image
            CrocManager.singleton.localPlayer.draw.canPaint = true;     // can paint
        }
    }


    // UNDO last move
    public void IUndo()
    {
        if (gameType == typeGame.PAINTER)       // PAINT
        {
            LevelManager.instance.localPlayer.draw.Undo();      // UNDO
        }
        else        // CROC!
        {
            CrocManager.singleton.localPlayer.draw.Undo();      //UNDO
        }
    }

    // REDO last move
    public  void IRedo()    // REDO {paing.cs Redo}
    {

        if (gameType == typeGame.PAINTER)       // PAINT
        {
            LevelManager.instance.localPlayer.draw.Redo();      // REDO
        }
        else        // CROC!
        {
            CrocManager.singleton.localPlayer.draw.Redo();      //REDO
        }
    }

    // size slider event laistener (size)(set brush size of player){play setting}
    public void SetBrushSize(float s)        // s{float param}
    {
        // The painter manager is checked by presence, not by gameType. When it is missing, the
        // croc manager is used.
        if (LevelManager.instance != null)      // if PAINT mode
        {
            LevelManager.instance.localPlayer.draw.SetBrushSize(s);     //DRAW CONTROLLER for level manager
        }
        else        // if CROC
        {
            CrocManager.singleton.localPlayer.draw.SetBrushSize(s);     //Draw controller for crocManager
        }
    }


    // language up{LENGUAGE ARRAY / current / panel set}
    public void NextLanguage()
    {
        // Wraps forward. With 11 languages, index 10 goes to 0.
        languageIndex = (languageIndex + 1) % languageList.Length;      //plus1this value moduo on size

        UpdateLanguage(languageIndex);      // apply language
    }


    // language back
    public void PreviousLanguage()
    {
        languageIndex--;        // --

        if (languageIndex < 0)      // if u at arrays bottom
        {
            languageIndex = languageList.Length - 1;        // value index = max len ray index
        }

        UpdateLanguage(languageIndex);      // change panel
    }

    // current lenguage{index = language Array}
    public void UpdateLanguage(int index)       // current index
    {
        // Indices 0..10 map to language codes in the same order as Start. Any other index switches
        // nothing but still reapplies the texts below.
        languageIndex = index;      //remane value

        if (languageIndex == 0)     // if index = 0
        {
            Language.SwitchLanguage("EN");      // English
        }
        else if (languageIndex == 1)
        {
            Language.SwitchLanguage("RU");      // Russian
        }
        else if (languageIndex == 2)
        {
            Language.SwitchLanguage("DE");      // German
        }
        else if (languageIndex == 3)
        {
            Language.SwitchLanguage("ZH");      // Chinese
        }
        else if (languageIndex == 4)
        {
            Language.SwitchLanguage("TH");      // Thai
        }
        else if (languageIndex == 5)
        {
            Language.SwitchLanguage("UK");      // Ukrainian
        }
        else if (languageIndex == 6)
        {
            Language.SwitchLanguage("ES");      // Spanish
        }
        else if (languageIndex == 7)
        {
            Language.SwitchLanguage("IT");      // Italian
        }
        else if (languageIndex == 8)
        {
            Language.SwitchLanguage("NL");      // Dutch
        }
        else if (languageIndex == 9)
        {
            Language.SwitchLanguage("PT");      // Portuguese
        }
        else if (languageIndex == 10)
        {
            Language.SwitchLanguage("JA");      // Japanese
        }
        // reset all translations
        tVolume.text = Language.Get("BTVOLUME");
        tStart.text = Language.Get("MODE1");
        tCrocStart.text = Language.Get("MODE2");
        tLobby.text = Language.Get("BTLOBBY");
        tEnterName.text = Language.Get("BTENTERNAME");
        tStartGameBT.text = Language.Get("BTSTARTGAME");
        tOnLoad.text = Language.Get("ONLOAD");
        tTheme.text = Language.Get("INFTHEME");
        tInfoStart.text = Language.Get("ERRORSTART");
        tDisconnect.text = Language.Get("DISCONNECT");
        tBomb.text = Language.Get("BOMB");
        tBTCreate.text = Language.Get("BTCRT");
        tBTCte.text = Language.Get("BTCRT2");
        tBTConnect.text = Language.Get("BTCNCT");
        tInfoNameRoom.text = Language.Get("ENTRRN");
        tFindError.text = Language.Get("FERROR");
        tCreateInfo.text = Language.Get("CRINF");
        tCLoading.text = Language.Get("ICN");
        tGLoading.text = Language.Get("ICN2");      
        tErrorConnect.text = Language.Get("CNRROR");
        tExit.text = Language.Get("EXIT");
        tExitToMenu.text = Language.Get("EXITMENU");
        tTouchTime.text = Language.Get("TOUCHTIME");
        tSelectSkin.text = Language.Get("SELECTSKIN");
        tTouchSpeed.text = Language.Get("TOUCHSPEED");
        tDeleteImage.text = Language.Get("DELETEIMAGE");
        tMyGallery.text = Language.Get("MYGALLERY");
        tSelectColor.text = Language.Get("SELECTCOLOR");
        tSelectPen.text = Language.Get("SELECTPEN");
        tForStartPaint.text = Language.Get("STARTPEN");
        tSelectErase.text = Language.Get("SELECTERASE");
        tForStartErase.text = Language.Get("STARTERASE");
        tSelectBox.text = Language.Get("SELECTBOX");
        tForStartBox.text = Language.Get("STARTBOX");
        tUndo.text = Language.Get("UNDO");
        tFinishTutor.text = Language.Get("FINALTUTOR");
        tSkip.text = Language.Get("SKIPTUT");
        tUname.text = Language.Get("UNAMETUT");
        tMenu.text = Language.Get("TMENU");
        tMovement.text = Language.Get("TMOVE");
        tChat.text = Language.Get("TCHAT");
        tDraw.text = Language.Get("TDRAW");
        tErase.text = Language.Get("TERASE");
        tSMS.text = Language.Get("TSMS");
        tControll.text = Language.Get("TCNTL");
        tMyFrH.text = Language.Get("MYFR");
        if (cVisible.isOn)      // if room is visible
        {
            tсVisible.text = Language.Get("PUBLIC");        // remane text in berault window
        } else  // hide from lobby
        {
            tсVisible.text = Language.Get("PRIVATE");
        }
        tNameError.text = Language.Get("EMPTYN");

        // The current theme word is translated again from its number, using the "WORD" key in the
        // "THM" sheet.
        if (LevelManager.instance != null)      // if paint level is loaded
        {
            singleton.Theme.text = Language.Get("WORD" + LevelManager.instance.RandomValue.ToString(), "THM");      // Language.Get( LEV VALUE "WORD40" INTO { "THM" }
        }

        languageText.text = languageList[languageIndex];        // change text

        // These reads need to be in a room, which holds in build indices 1 and 2, the game scenes.
        if (SceneManagerHelper.ActiveSceneBuildIndex == 1)      // if in Game window
        {
            if (PhotonNetwork.room.IsVisible)       // room public attribute access
            {
                tgVisible.text = Language.Get("PUBLIC");        // room visibility is look
            }
            else        // otherwise
            {
                tgVisible.text = Language.Get("PRIVATE");       //hidden room
            }
        }
        else if (SceneManagerHelper.ActiveSceneBuildIndex == 2)     // if CROC mode
        {
            if (PhotonNetwork.room.IsVisible)       // room public attribute access
            {
                tgVisible.text = Language.Get("PUBLIC");        // in croc to
            }
            else        // otherwise
            {
                tgVisible.text = Language.Get("PRIVATE");       //hidden room
            }
        }

        
    }
        


    // BT Change Theme from update event
    public void BTChangeTheme()
    {
        // Only the painter manager takes a theme change request. In croc mode the button does
        // nothing.
        if (gameType == typeGame.PAINTER)     // no need for croc
        {
            LevelManager.instance.wantSend = true;      // bool event up to the SERVER
        }

    }

    // music volume slider method(SETTINGS)
    public void SetMasterVolume(float value)        // data - from slider
    {
        AudioManager.instance.SetVolume(value, AudioManager.AudioChannel.Music);        // change music
    }
    // sfx slider value(settings)
    public void setTSens(float value)
    {

        AudioManager.instance.SetVolume(value, AudioManager.AudioChannel.Sfx);      // change sfx
    }

    // method for touch speed change(setting)
    public void setTSpeed(float value)
    {
        tSpeedi = value;
        PlayerPrefs.SetFloat("tSpeed", tSpeedi);    // set setting data in local storage
        PlayerPrefs.Save();
        // The new speed is stored every time but only applied live in the painter scene with a
        // spawned local player. Elsewhere it is read from storage later.
        if (Application.loadedLevelName == "Game" && gameType == typeGame.PAINTER && LevelManager.instance.localPlayer != null)    // if play paint and localplayer != null
        {
            LevelManager.instance.localPlayer.mouseLook.XSensitivity = tSpeedi;     // change for localplayer
            LevelManager.instance.localPlayer.mouseLook.YSensitivity = tSpeedi;     // yes
        }
    }

    // next skin (choose skin window update)
    public void NextSkin()
    {
        // Next and Previous only preview a skin. Nothing is stored until BuySkin or SelectSkin,
        // and leaving the shop restores the saved skin.
        skinIndex = (skinIndex + 1) % skinList.Length;      // plus one

        UpdateSkin(skinIndex);      // setup all page
    }

    // previous skin (choose skin window update)
    public void PreviousSkin()
    {
        skinIndex--;        // prevoise index

        if (skinIndex < 0)      // Reverse index
        {
            skinIndex = skinList.Length - 1;        // get index from last array
        }

        UpdateSkin(skinIndex);      // update skin
    }

    // method for update skin (changes value information block about current(last selected) skin) chooseskin method
    void UpdateSkin(int id)     // tairget skin
    {
        skinIndex = id;     // current skin index

        playerMenu.GetComponent<SkinnedMeshRenderer>().material.mainTexture = skinList[id];     // set material for player in shopWindow (remane with current index)

        skinName.text = skinNameList[id];       // update information about skin

        // skinList, skinNameList, skinCost, skinOwne and skinKey are parallel arrays of the same
        // length. A skin counts as owned when the value stored under its key equals its skinOwne
        // entry.
        if (ZPlayerPrefs.GetInt(skinKey[id].ToString()) == skinOwne[id])        // if this skin is owned (every skinKey unique)
        {
            buttonBuy.gameObject.SetActive(false);      // we have this skin
            buttonSelect.gameObject.SetActive(true);        // select it
        }
        else     // we dont have this skin
        {
            buttonSelect.gameObject.SetActive(false);       // hide button
            buttonBuy.gameObject.SetActive(true);       // show buy button
            buttonBuy.transform.GetChild(0).GetComponent<Text>().text = skinCost[id].ToString();       // temporary text with diamond count for skin
        }
    }

    // buy skin button
    public void BuySkin()      
    {
        Diamonds = ZPlayerPrefs.GetInt("diamond", 0);       // current diamonds, 0 if none

        // For example, with 120 diamonds and a cost of 50, the purchase goes through and leaves
        // 70.
        if (Diamonds >= skinCost[skinIndex])        // if enough diamonds for this skin
        {
            AudioManager.instance.PlaySound2D(fxShop);      // beep beep sound

            Diamonds -= skinCost[skinIndex];        // withdraw the money

            ZPlayerPrefs.SetInt("diamond", Diamonds);       // write in....LOCAL storage
            DiamondsText.text = Diamonds.ToString();        // update diamonds text
            DiamondsTextM.text = Diamonds.ToString();       // rate update

            // The skin is marked owned, selected and saved together in one Save.
            ZPlayerPrefs.SetInt(skinKey[skinIndex].ToString(), skinOwne[skinIndex]);        // mark skin as owned

            ZPlayerPrefs.SetInt("skinIndex", skinIndex);        // save selected skin

            ZPlayerPrefs.Save();        

            ChangeTo(MenuPanel);        // get back menu

            // Other players learn the new skin through the "pers" property.
            ExitGames.Client.Photon.Hashtable pr = new ExitGames.Client.Photon.Hashtable { { "pers", skinIndex } }; // hashtable for PUN(for remane this skin for all)
            PhotonNetwork.player.SetCustomProperties(pr);   // set player properties
        }
        else        // not enough diamonds
        {
            StartCoroutine("AnimDiamondText");     // animate diamonds text
        }
    }

    // select an owned skin
    public void SelectSkin()     
    {
        ZPlayerPrefs.SetInt("skinIndex", skinIndex);    // izi skin saving
        ZPlayerPrefs.Save();

        ChangeTo(MenuPanel);    // get back menu

        ExitGames.Client.Photon.Hashtable pr = new ExitGames.Client.Photon.Hashtable { { "pers", skinIndex } }; // hashtable for PUN
        PhotonNetwork.player.SetCustomProperties(pr);   // and set custom player properties
    }

    // method animation (1sec AnimDiamondText)(current diamond courser animate)
    IEnumerator AnimDiamondText()       // 1sec AnimDiamondText
    {
        float spawnDelay = 1;       // 1 sec
        float spawnTimer = 0;
        while (spawnTimer < spawnDelay)     //no mount
        {
            // PingPong(t*7, 1) runs from 0 to 1 and back 3.5 times in one second, so the size
            // pulses between 40 and 50.
            DiamondsText.fontSize = (int)Mathf.Lerp(40, 50, Mathf.PingPong(spawnTimer * 7, 1));     // progressing float value
            spawnTimer += Time.deltaTime;       // add frame time until 1 sec passed
            yield return null;      // wait next frame
        }
        // Resets the size because the loop can stop at any point of a pulse.
        DiamondsText.fontSize = 40;     // back to its size
    }
}

#endregion
