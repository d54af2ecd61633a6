/*
 * Runs one drawing round per room in a networked game, moving every client through the START,
 * COUNTDOWN, FIGHT, VOITING and FINISHED states inside Update. The master client decides each
 * transition and announces it with SetState plus timestamp RPCs (StartCountdown, SetTR, SetTV).
 * Each client then does the per-state work for its own local player once the new state arrives.
 * During FIGHT each player paints on a plane picked by its "spawn" property. In VOITING the master
 * shows the pictures four at a time, coins sent through SyncLikes become Points, and the best of
 * each set are carried into WinnerList until ShowWin names a single winner. The static AllPlayer
 * map, filled by StartFight and keyed by owner ID, is what GetPlayer and the RPCs use to find
 * players.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using UnityEngine.UI;

public class LevelManager : Photon.MonoBehaviour
{
    /// <summary>
    /// Set once in Start; any later LevelManager destroys its own GameObject, so static callers
    /// always reach the first one.
    /// </summary>
    public static LevelManager instance;

    /// <summary>
    /// The Player this client spawned in Spawner; most per-state steps touch only this object,
    /// while remote players are changed through RPCs.
    /// </summary>
    public Player localPlayer;
    public Color[] skyColors;
    private List<Player> playerControllers = new List<Player>();
    /// <summary>
    /// Players of the running round keyed by owner ID. Being a SortedDictionary, GetAllPlayers
    /// returns them in ascending ID order, which fixes the order pictures are queued for voting. It
    /// is static, is refilled by StartFight and is cleared in FINISHED.
    /// </summary>
    private static SortedDictionary<int, Player> AllPlayer = new SortedDictionary<int, Player>();
    // -------------------------------
    private Text messagesGUI;
    /// <summary>
    /// Planes, TextPlanes and PlanesTexture below are indexed by a player's "spawn" custom
    /// property, one slot per painting position.
    /// </summary>
    public GameObject Lobby4Planes;
    public GameObject WinnerPanel;
    public GameObject WinnerPlane;
    public Text WinnerText;
    public Text WinnerLOGO;
    /// <summary>
    /// Indexed by the same "spawn" value; lobby spots are used before and after painting, game
    /// spots during FIGHT.
    /// </summary>
    public Transform[] spawnToLobby;
    public Transform[] spawnToGame;
    public GameObject[] Planes;
    public MeshRenderer[] PlanesTexture;
    public Text[] TextPlanes;
    /// <summary>
    /// The four voting slots; ShowPic's index picks one, and CallForVoiting never sends an index
    /// above 3.
    /// </summary>
    public GameObject[] LobbyPlanes;
    public Text[] LobbyPlanesText;
    // -------------------------------
    private List<Player> listInSet = new List<Player>();
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    private int VotedPlayer;
    /// <summary>
    /// Master-side queue of players still waiting to be shown; CallForVoiting takes up to four from
    /// its front on each call.
    /// </summary>
    private List<Player> AllVPlayers;
    /// <summary>
    /// Players carried out of each voting set; once the queue runs dry and more than one remains,
    /// this list becomes the next queue.
    /// </summary>
    private List<Player> WinnerList = new List<Player>();
    public LState state;

    // -------------------------------

    private float TimeRound = 245;
    /// <summary>
    /// Length of one voting set in seconds, also used as the gap before the next set starts.
    /// </summary>
    private float TimeForVoiting = 15;
    /// <summary>
    /// Local seconds counted in Update; StartFight and StopFight set it to zero, so during FIGHT it
    /// measures time since painting began.
    /// </summary>
    private float gameTime;
    /// <summary>
    /// gameTime up to which another TakeRandomValue call steps the current word instead of drawing
    /// a new one.
    /// </summary>
    private float randSTime;

    /// <summary>
    /// Network time at which COUNTDOWN ends, written by StartCountdown.
    /// </summary>
    public double startTimestamp;
    private Text Timer;
    /// <summary>
    /// Network time at which painting ends, written by SetTR.
    /// </summary>
    private double startTimeRound;
    /// <summary>
    /// Network time at which the current voting set ends; set by SetTV, pushed forward locally
    /// after every set, and set by ShowWin.
    /// </summary>
    private double startTimeVoiting;

    /// <summary>
    /// Guards the one-time FINISHED work; StartFight clears it for the next round.
    /// </summary>
    private bool Finished;
    /// <summary>
    /// Master only: true once the first voting set of this round has been sent.
    /// </summary>
    private bool startVoitServer;
    /// <summary>
    /// Set by ShowWin on every client; when the next set times out, the master then moves everyone
    /// to FINISHED instead of calling another set.
    /// </summary>
    private bool HaveTheWinner;

    // -------------------
    private int list;
    private int corent;

    /// <summary>
    /// Builds a PNG path in the persistent data folder, e.g. randValue 42 and score 7 give
    /// ".../scr-42-7-" followed by a timestamp to the second and ".png", so files from different
    /// rounds do not overwrite each other.
    /// </summary>
    public static string ScreenShotName(int randValue, int score)
    {
        return string.Format("{0}/scr-{1}-{2}-{3}.png", Application.persistentDataPath, randValue, score, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    // -------------------

    public Texture2D Disconnected;
    public bool PCChat;

    /// <summary>
    /// fightStarted and votingStarted make the first-frame setup of FIGHT and VOITING run once per
    /// round; FINISHED clears both.
    /// </summary>
    private bool fightStarted;
    private bool votingStarted;
    private bool logined;
    /// <summary>
    /// Copied from GameManager.isConnecting; when true, the master starts countdowns on its own
    /// rather than through the start button and the R key.
    /// </summary>
    private bool autoStart;
    GameObject ui;

    public AudioClip fxStart;
    public AudioClip fxEnd;
    public AudioClip EndSeconds;
    public AudioClip EndRing;
    public AudioClip fxWinner;
    public AudioClip fxCoin;
    public AudioClip fxDoor;

    /// <summary>
    /// Set in FINISHED for non-master clients only, so just those clients call apd.singleton.ShowI.
    /// </summary>
    private bool show;
    private string rPrivate;

    /// <summary>
    /// Next remaining second at which FormatTime plays a tick; it counts down to -1 and is restored
    /// to 9 only in FINISHED.
    /// </summary>
    private int DiapEnd = 9;
    /// <summary>
    /// Index of the current theme word, shared through sRV and also written into the screenshot
    /// file name.
    /// </summary>
    public int RandomValue;
    /// <summary>
    /// While true, the master draws and sends a theme word on its next START or COUNTDOWN frame;
    /// the T key and NextRound set it.
    /// </summary>
    public bool wantSend = true;
    private float nextUpdt;

    void Start()
    {
        // Only the first instance sets up the game UI and spawns a player; a duplicate destroys
        // its own GameObject and does nothing else.
        if (instance == null)
        {
            instance = this;
            logined = GameManager.singleton.logined;
            messagesGUI = GameManager.singleton.MSG;
            Timer = GameManager.singleton.TimerText;
            autoStart = GameManager.singleton.isConnecting;
            GameManager.singleton.gVisible.gameObject.SetActive(false);
            GameManager.singleton.gVisible.isOn = GameManager.singleton.cVisible.isOn;
            GameManager.singleton.ChangeTo(GameManager.singleton.GamePanel);
            GameManager.singleton.conStatus.SetActive(false);
            // Header text reads the localized label followed by the current count out of a fixed
            // room size of 12, e.g. "… 5/12".
            GameManager.singleton.roomPlayersHeader.text = Language.Get("TPL") + " " + PhotonNetwork.playerList.Length + "/12";

            string roomName = PhotonNetwork.room.Name;

            GameManager.singleton.painterChat.SetActive(true);
            GameManager.singleton.roomName.text = roomName;
            GameManager.singleton.srN = roomName;

            GameManager.singleton.BTS.SetActive(false);
            GameManager.singleton.ServerBTChangeTHM.SetActive(false);
            GameManager.singleton.roomInfo.SetActive(true);
            GameManager.singleton.Timer.gameObject.SetActive(false);
            GameManager.singleton.IventPanel.gameObject.SetActive(false);
            GameManager.singleton.ThmPanel.SetActive(true);
            GameManager.singleton.PanelSelectThm.SetActive(false);
            GameManager.singleton.CrocChat.SetActive(false);
            GameManager.singleton.PanelNobody.SetActive(false);
            GameManager.singleton.PanelWinner.SetActive(false);
            GameManager.singleton.PanelLeave.SetActive(false);
            // Spawning has to happen before anything reads localPlayer, including the FIGHT and
            // VOITING branches of Update.
            Spawner();
            messagesGUI.text = string.Empty;
            WinnerPanel.gameObject.SetActive(false);
            GameManager.singleton.Theme.text = string.Empty;
            PUB();
            // Refreshes the ping icon every 3 seconds after a 1-second delay; OnDisable cancels
            // it.
            InvokeRepeating("Ping", 1.0f, 3.0f);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void OnDisable()
    {
        CancelInvoke();
    }
    /// <summary>
    /// Creates this client's avatar over the network at a random lobby spot. The prefab name is
    /// "Player" plus the "pers" custom property plus one, e.g. pers 0 loads "Player1"; the cast
    /// assumes the property is present and an int.
    /// </summary>
    protected void Spawner()
    {
        Transform start = spawnToLobby[UnityEngine.Random.Range(0, spawnToLobby.Length)];
        int persID = ((int)PhotonNetwork.player.CustomProperties["pers"]) + 1;
        GameObject PlayerGO = PhotonNetwork.Instantiate("Player" + persID.ToString(), start.position, start.rotation, 0);
        localPlayer = PlayerGO.GetComponent<Player>();
        AudioManager.instance.playerT = localPlayer.transform.GetChild(0).transform;
    }

    /// <summary>
    /// Picks a random entry of skyColors as the background of the local player's child camera.
    /// </summary>
    void ColorSky()
    {
        localPlayer.GetComponentInChildren<Camera>().backgroundColor = skyColors[UnityEngine.Random.Range(0, skyColors.Length)];
    }

    /// <summary>
    /// A first request, or one after the 5-second window, draws a word index from 1 to 275
    /// (Random.Range excludes the upper int bound). A request inside the window steps the index by
    /// one instead, e.g. 100 becomes 101, and 276 wraps back to 1. Either way the window restarts 5
    /// seconds from now.
    /// </summary>
    void TakeRandomValue()
    {
        if (gameTime > randSTime)
        {
            RandomValue = UnityEngine.Random.Range(1, 276);
            randSTime = gameTime + 5.0f;
        }
        else
        {
            if (RandomValue < 276)
            {
                RandomValue++;
            }
            else
            {
                RandomValue = 1;
            }
            randSTime = gameTime + 5.0f;
        }
    }

    [PunRPC]
    void sRV(int value)
    {
        RandomValue = value;
        GameManager.singleton.Theme.text = Language.Get("WORD" + RandomValue, "THM");
    }

    /// <summary>
    /// Checked every frame in every state. Tab or Escape first closes an open clear or color panel,
    /// otherwise toggles the options panel, and painting is blocked while options are shown.
    /// </summary>
    void KeysInput()
    {
        if (Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (!GameManager.singleton.OptionsPanel.gameObject.activeSelf)
            {
                if (GameManager.singleton.ClearPanel.gameObject.activeSelf || GameManager.singleton.ColorPanel.gameObject.activeSelf)
                {
                    GameManager.singleton.ClearPanel.gameObject.SetActive(false);
                    GameManager.singleton.ColorPanel.gameObject.SetActive(false);
                    localPlayer.draw.canPaint = true;
                }
                else
                {
                    GameManager.singleton.ChangeTo(GameManager.singleton.OptionsPanel);
                    GameManager.singleton.EscButton.SetActive(true);
                    localPlayer.draw.canPaint = false;
                }

            }
            else
            {
                GameManager.singleton.ChangeTo(GameManager.singleton.GamePanel);

                GameManager.singleton.EscButton.SetActive(false);
                localPlayer.draw.canPaint = true;
            }
        }
        // Return is handled by the first open item in this order: confirm a clear, confirm
        // leaving, close the friend list, or open chat. Opening chat sets PCChat, which suppresses
        // the letter and number shortcuts.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (GameManager.singleton.ClearPanel.gameObject.activeSelf)
            {
                localPlayer.draw.Bomb(true);
                localPlayer.draw.canPaint = true;
                GameManager.singleton.ClearPanel.gameObject.SetActive(false);
            }
            else
            if (GameManager.singleton.EscWindowPanel.gameObject.activeSelf)
            {
                // Confirming leave disconnects and loads the "AfterGame" scene, so nothing after
                // this branch in the frame depends on the room.
                PhotonNetwork.Disconnect();
                if (GameManager.singleton.EscWindowPanel.gameObject.activeSelf)
                {
                    GameManager.singleton.EscWindowPanel.gameObject.SetActive(false);
                }

                GameManager.singleton.ChangeTo(GameManager.singleton.MenuPanel);
                Application.LoadLevel("AfterGame");
            }
            else
            if (FriendManager.singleton.RIList.activeSelf)
            {
                FriendManager.singleton.BTCloseR();
            }
            else
            if (!PCChat)
            {
                PCChat = true;
                GameManager.singleton.KeyBoardChat.ActivateInputField();
                localPlayer.canControll = false;
            }
        }
        if (Input.GetKeyDown(KeyCode.F) && !PCChat)
        {
            if (!FriendManager.singleton.RIList.activeSelf)
            {
                FriendManager.singleton.BTOpenR();
            }
            else
            {
                FriendManager.singleton.BTCloseR();
            }
        }
        if (Input.GetKeyDown(KeyCode.LeftShift) && !PCChat)
        {
            if (!GameManager.singleton.helpIvent[0].activeSelf)
            {
                foreach (GameObject H in GameManager.singleton.helpIvent)
                {
                    H.SetActive(true);
                }
            }
            else
            {
                foreach (GameObject H in GameManager.singleton.helpIvent)
                {
                    H.SetActive(false);
                }
            }
        }
        // Master-only shortcuts before painting starts: T asks Update to send a new theme word,
        // and R submits the visibility toggle when the room is not auto-started.
        if (PhotonNetwork.isMasterClient)
        {
            if (state == LState.START || state == LState.COUNTDOWN)
            {
                if (Input.GetKeyDown(KeyCode.T) && !PCChat)
                {
                    wantSend = true;
                }
                if (Input.GetKeyDown(KeyCode.R) && !autoStart)
                {
                    GameManager.singleton.gVisible.OnSubmit(null);
                }
            }
        }
    }

    /// <summary>
    /// Called from Update only while state is FIGHT; every shortcut is ignored while the chat field
    /// is active.
    /// </summary>
    void KeysIvent()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1) && !PCChat)
        {
            if (GameManager.singleton.ColorPanel.gameObject.activeSelf)
            {
                GameManager.singleton.CloseColorPanel();
                localPlayer.draw.canPaint = true;
            }
            else
            {
                localPlayer.draw.canPaint = false;
                GameManager.singleton.Icolor();
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) && !PCChat)
        {
            localPlayer.draw.Type = BrushType.Pen;
            localPlayer.draw.SetTool(1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3) && !PCChat)
        {
            localPlayer.draw.Type = BrushType.Eraser;
            localPlayer.draw.SetTool(2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4) && !PCChat)
        {
            localPlayer.draw.Type = BrushType.Fill;
            localPlayer.draw.SetTool(3);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5) && !PCChat)
        {
            localPlayer.draw.Type = BrushType.Box;
            localPlayer.draw.SetTool(5);
        }
        if (Input.GetKeyDown(KeyCode.Alpha6) && !PCChat)
        {
            localPlayer.draw.Type = BrushType.Circle;
            localPlayer.draw.SetTool(6);
        }
        if (Input.GetKeyDown(KeyCode.Alpha7) && !PCChat)
        {
            localPlayer.draw.Type = BrushType.Line;
            localPlayer.draw.SetTool(7);
        }
        if (Input.GetKeyDown(KeyCode.C) && !PCChat)
        {
            if (GameManager.singleton.ClearPanel.gameObject.activeSelf)
            {
                GameManager.singleton.ClearPanel.gameObject.SetActive(false);
                localPlayer.draw.canPaint = true;
            }
            else
            {
                localPlayer.draw.canPaint = false;
                GameManager.singleton.Ibomb();
            }
        }
        if (Input.GetKeyDown(KeyCode.Z) && !PCChat)
        {
            localPlayer.draw.Undo();
        }
        if (Input.GetKeyDown(KeyCode.X) && !PCChat)
        {
            localPlayer.draw.Redo();
        }
    }

    /// <summary>
    /// gameTime advances on every client. Each state branch runs its one-time setup behind a flag,
    /// and only the master sends the RPC that moves everyone to the next state.
    /// </summary>
    void Update()
    {
        gameTime += Time.deltaTime;
        switch (state)
        {
            case LState.START:
                {
                    // Below four players the minimum-player panel is shown and the master's start
                    // button is hidden; from four up, the button appears for a manually started
                    // room.
                    if (PhotonNetwork.playerList.Length < 4)
                    {
                        GameManager.singleton.MinPlayerInfoPanel.gameObject.SetActive(true);
                        messagesGUI.text = string.Empty;
                        if (!autoStart && PhotonNetwork.isMasterClient && GameManager.singleton.BTS.activeSelf)
                        {
                            GameManager.singleton.BTS.SetActive(false);
                        }
                    }
                    else
                    {
                        GameManager.singleton.MinPlayerInfoPanel.gameObject.SetActive(false);
                        if (PhotonNetwork.isMasterClient)
                        {
                            if (!autoStart && !GameManager.singleton.BTS.activeSelf)
                            {
                                GameManager.singleton.BTS.SetActive(true);
                            }
                        }
                        else
                        {
                            messagesGUI.text = Language.Get("WAITST");
                        }
                    }

                    if (PhotonNetwork.isMasterClient)
                    {
                        if (autoStart)
                        {
                            GameManager.singleton.gVisible.gameObject.SetActive(false);
                        }
                        else
                        {
                            GameManager.singleton.gVisible.gameObject.SetActive(true);
                        }
                        if (!GameManager.singleton.ServerBTChangeTHM.activeSelf)
                        {
                            GameManager.singleton.ServerBTChangeTHM.SetActive(true);
                        }

                        // The word is sent with AllBuffered here, so players who join during START
                        // still receive the current theme.
                        if (wantSend)
                        {
                            TakeRandomValue();
                            photonView.RPC("sRV", PhotonTargets.AllBuffered, RandomValue);
                            wantSend = false;
                        }

                        // An auto-started room with at least four players starts a countdown of 20
                        // seconds for up to six players and 15 seconds for seven or more.
                        if (autoStart)
                        {
                            if (PhotonNetwork.playerList.Length > 3)
                            {
                                if (PhotonNetwork.playerList.Length <= 6)
                                {
                                    photonView.RPC("StartCountdown", PhotonTargets.All, PhotonNetwork.time + 20.0);
                                }
                                else
                                {
                                    photonView.RPC("StartCountdown", PhotonTargets.All, PhotonNetwork.time + 15.0);
                                }
                                photonView.RPC("SetState", PhotonTargets.All, 2);
                            }
                        }
                    }


                } break;

            case LState.COUNTDOWN:
                {
                    if (GameManager.singleton.MinPlayerInfoPanel.gameObject.activeSelf)
                    {
                        GameManager.singleton.MinPlayerInfoPanel.gameObject.SetActive(false);
                    }
                    if (PhotonNetwork.isMasterClient)
                    {
                        if (!GameManager.singleton.ServerBTChangeTHM.activeSelf)
                        {
                            GameManager.singleton.ServerBTChangeTHM.SetActive(true);
                        }

                        if (wantSend)
                        {
                            TakeRandomValue();
                            photonView.RPC("sRV", PhotonTargets.All, RandomValue);
                            wantSend = false;
                        }
                    }

                    // Seconds left, rounded up by the +1: with 4.3 seconds remaining, (int)4.3 is
                    // 4 and the display shows 5. A negative value means the start time has passed
                    // without the state changing yet.
                    int countdown = 1 + (int)(startTimestamp - PhotonNetwork.time);
                    if (countdown < 0)
                    {
                        messagesGUI.text = Language.Get("SYNC");
                    }
                    else
                    {
                        // When the display reaches 5, the room is closed and hidden so nobody
                        // joins during the last seconds.
                        if (countdown == 5)
                        {
                            messagesGUI.text = Language.Get("NEXTROUND") + " " + countdown;
                            PhotonNetwork.room.IsOpen = false;
                            PhotonNetwork.room.IsVisible = false;
                            GameManager.singleton.gVisible.gameObject.SetActive(false);
                        }
                        else
                        {
                            messagesGUI.text = Language.Get("NEXTROUND") + " " + countdown;
                        }
                    }

                    // Only the master sends the round end time and the FIGHT state; other clients
                    // keep counting until the RPC arrives.
                    if (PhotonNetwork.time >= startTimestamp)
                    {
                        if (PhotonNetwork.isMasterClient)
                        {
                            photonView.RPC("SetTR", PhotonTargets.All, (float)PhotonNetwork.time + TimeRound);
                            photonView.RPC("SetState", PhotonTargets.All, 3);
                        }
                    }

                } break;

            case LState.FIGHT:
                {
                    // First FIGHT frame on this client: close the room, then StartFight registers
                    // players and seats them.
                    if (!fightStarted)
                    {
                        PhotonNetwork.room.IsOpen = false;
                        PhotonNetwork.room.IsVisible = false;
                        GameManager.singleton.gVisible.gameObject.SetActive(false);
                        GameManager.singleton.gVisible.gameObject.SetActive(false);
                        GameManager.singleton.MinPlayerInfoPanel.gameObject.SetActive(false);
                        StartFight();
                        fightStarted = true;
                    }

                    // StartFight reset gameTime to zero, so "GO!" shows for about the first 1.3
                    // seconds of painting.
                    if (gameTime > 1.3f)
                    {
                        messagesGUI.text = string.Empty;
                    }
                    else
                    {
                        messagesGUI.text = "GO!";
                    }

                    // Whole seconds left, truncated; FormatTime also plays the closing ticks from
                    // this value.
                    int countdown = (int)(startTimeRound - PhotonNetwork.time);
                    Timer.text = FormatTime(countdown);

                    if (PhotonNetwork.time >= startTimeRound)
                    {
                        Timer.text = "00:00";
                        if (PhotonNetwork.isMasterClient)
                        {
                            photonView.RPC("SetTV", PhotonTargets.All, (float)PhotonNetwork.time + TimeForVoiting);
                            photonView.RPC("SetState", PhotonTargets.All, 4);
                        }
                        // Changing state locally stops the FIGHT branch from running again on this
                        // client while SetState is in transit.
                        state = LState.VOITING;
                    }
                } break;

            case LState.VOITING:
                {
                    // First VOITING frame: the local player returns to its lobby spot, the brush
                    // becomes the voting coin, and StopFight clears the painting planes.
                    if (!votingStarted)
                    {
                        int spawn = (int)localPlayer.photonView.owner.CustomProperties["spawn"];
                        localPlayer.gameObject.GetComponent<Player>().enabled = false;
                        localPlayer.transform.position = spawnToLobby[spawn].transform.position;
                        localPlayer.transform.rotation = spawnToLobby[spawn].transform.rotation;
                        localPlayer.gameObject.GetComponent<Player>().enabled = true;

                        GameManager.singleton.IventPanel.gameObject.SetActive(false);
                        localPlayer.draw.SetTool(0);
                        localPlayer.draw.moneta.gameObject.SetActive(true);
                        localPlayer.draw.Type = BrushType.Voiting;
                        GameManager.singleton.CloseColorPanel();
                        messagesGUI.text = Language.Get("STARTVOIT");
                        Invoke("clearMSG", 3.5f);
                        StopFight();
                        votingStarted = true;
                    }

                    int countdown = 1 + (int)(startTimeVoiting - PhotonNetwork.time);
                    Timer.text = FormatTime(countdown);

                    if (PhotonNetwork.isMasterClient)
                    {
                        // The master snapshots every registered player as the voting queue, in
                        // ascending ID order, and sends the first set.
                        if (!startVoitServer)
                        {
                            AllVPlayers = GetAllPlayers();
                            CallForVoiting();
                            startVoitServer = true;
                        }
                    }

                    // Runs on each client when the current set's time is up; the next set's end is
                    // computed locally from this client's network time.
                    if (PhotonNetwork.time >= startTimeVoiting)
                    {
                        startTimeVoiting = (float)PhotonNetwork.time + TimeForVoiting;

                        // Coins earned in this set are added to the round total before Points is
                        // reset below; ShowWin later adds that total to the stored score.
                        localPlayer.savePoints += localPlayer.Points;

                        LobbyPlanes[0].SetActive(false);
                        LobbyPlanes[1].SetActive(false);
                        LobbyPlanes[2].SetActive(false);
                        LobbyPlanes[3].SetActive(false);

                        if (PhotonNetwork.isMasterClient)
                        {
                            // The queue has at most one player left. The last set's leaders go to
                            // WinnerList, any single remaining player joins them, then either the
                            // winners are voted on again or the single winner is announced.
                            if (AllVPlayers.Count <= 1 && !HaveTheWinner)
                            {
                                AddWinnerFromSet();
                                if (AllVPlayers.Count == 1)
                                {
                                    WinnerList.Add(AllVPlayers[0]);
                                    AllVPlayers.RemoveAt(0);
                                    WinnerList.Reverse();
                                }

                                if (WinnerList.Count > 1)
                                {
                                    // From here AllVPlayers and WinnerList refer to the same list
                                    // object, so CallForVoiting removes entries from WinnerList as
                                    // well.
                                    AllVPlayers = WinnerList;
                                    CallForVoiting();
                                }
                                else
                                {
                                    photonView.RPC("ShowWin", PhotonTargets.All, WinnerList[0].photonView.owner.ID);
                                }
                            }
                            else
                            {
                                // More players are still queued, so the leaders are kept and the
                                // next four are shown.
                                if (!HaveTheWinner)
                                {
                                    AddWinnerFromSet();
                                    CallForVoiting();
                                }
                                else
                                {
                                    // After ShowWin, the next timeout (5 seconds later) ends the
                                    // round for everyone.
                                    photonView.RPC("SetState", PhotonTargets.All, 5);
                                }
                            }
                        }
                        localPlayer.Points = 0;     // this set's coins are saved
                    }

                } break;

            case LState.FINISHED:
                {

                    // Runs once per round: saves the picture, resets round state and shared lists,
                    // then schedules NextRound in 5 seconds.
                    if (!Finished)
                    {
                        // Has to run before savePoints is reset, since the file name includes that
                        // score.
                        TakeScreen();

                        fightStarted = false;
                        votingStarted = false;
                        if (!PhotonNetwork.isMasterClient) { show = true; }
                        LobbyPlanes[0].SetActive(false);
                        LobbyPlanes[1].SetActive(false);
                        LobbyPlanes[2].SetActive(false);
                        LobbyPlanes[3].SetActive(false);
                        WinnerPanel.gameObject.SetActive(false);
                        startVoitServer = false;
                        HaveTheWinner = false;
                        localPlayer.savePoints = 0;
                        DiapEnd = 9;
                        AllPlayer.Clear();
                        listInSet.Clear();
                        WinnerList.Clear();
                        localPlayer.draw.Bomb(false);
                        GameManager.singleton.roomInfo.SetActive(true);
                        GameManager.singleton.Timer.gameObject.SetActive(false);
                        Finished = true;
                        Invoke("NextRound", 5.0f);
                        if (show)
                        {
                            apd.singleton.ShowI();
                            show = false;
                        }

                    }

                } break;
        }

        KeysInput();

        if (state == LState.FIGHT)
        {
            KeysIvent();
        }

    }

    /// <summary>
    /// Encodes the local painting texture to PNG and writes it under the ScreenShotName path; a
    /// failing write throws to the caller.
    /// </summary>
    public void TakeScreen()
    {
        Texture2D texture = localPlayer.draw.textureNew;
        byte[] bytes = texture.EncodeToPNG();
        string filename = ScreenShotName(RandomValue, localPlayer.savePoints);

        System.IO.File.WriteAllBytes(filename, bytes);
    }

    /// <summary>
    /// Manual start: a 7-second countdown for all clients, with the room closed and hidden at once.
    /// </summary>
    public void HSTRT()
    {
        photonView.RPC("StartCountdown", PhotonTargets.All, PhotonNetwork.time + 7.0);
        PhotonNetwork.room.IsOpen = false;
        PhotonNetwork.room.IsVisible = false;
        photonView.RPC("SetState", PhotonTargets.All, 2);
    }

    /// <summary>
    /// Returns to START only if the state is still FINISHED. The room reopens while it holds fewer
    /// than 12 players, and becomes visible again only if the visibility toggle is on.
    /// </summary>
    void NextRound()
    {
        wantSend = true;
        if (state == LState.FINISHED)
        {
            state = LState.START;
            if (PhotonNetwork.playerList.Length < 12)
            {
                PhotonNetwork.room.IsOpen = true;
                if (GameManager.singleton.gVisible.isOn)
                {
                    PhotonNetwork.room.IsVisible = true;
                }
            }
        }
    }

    void clearMSG()
    {
        messagesGUI.text = string.Empty;
    }

    /// <summary>
    /// Minutes and seconds are floored and zero-padded, e.g. 125 gives "02:05".
    /// </summary>
    public string FormatTime(float time)
    {
        // Convert seconds to MM:SS format
        string minutes = Mathf.Floor(time / 60).ToString("00");
        string seconds = Mathf.Floor(time % 60).ToString("00");
        // Plays the closing ticks: at "00:09" the music switches and a tick plays, and DiapEnd
        // drops to 8, so each later second matches once. At "00:00" DiapEnd goes to -1 and the
        // ring plays instead. Because DiapEnd is restored only in FINISHED, the voting timer does
        // not tick.
        if (minutes == "00" && seconds == DiapEnd.ToString("00"))
        {
            if (DiapEnd == 9)
            {
                AudioManager.instance.PlayMusic(MusicManager.singleton.menuTheme[1]);
            }

            DiapEnd--;
            if (DiapEnd >= 0)
            {
                AudioManager.instance.PlaySound2D(EndSeconds);
            }
            else if (DiapEnd == -1)
            {
                AudioManager.instance.PlaySound2D(EndRing);
            }
        }

        return minutes + ":" + seconds;
    }

    /// <summary>
    /// Moves every registered player to the lobby spot matching its "spawn" property, turning the
    /// Player component off during the move and back on after it.
    /// </summary>
    void TeleportToLobby()
    {
        foreach (Player player in GetAllPlayers())
        {
            int spawn = (int)player.photonView.owner.CustomProperties["spawn"];
            player.gameObject.GetComponent<Player>().enabled = false;
            player.transform.position = spawnToLobby[spawn].transform.position;
            player.transform.rotation = spawnToLobby[spawn].transform.rotation;
            player.gameObject.GetComponent<Player>().enabled = true;
        }
    }

    /// <summary>
    /// Master only: shows up to four pictures from the queue front, recording each in listInSet. A
    /// player whose owner is gone is dropped without a slot, so fewer than four pictures can
    /// appear. It then lets every client vote.
    /// </summary>
    void CallForVoiting()
    {
        int showNumber = Mathf.Min(4, AllVPlayers.Count);
        for (int i = 0; i < showNumber; i++)
        {
            if (AllVPlayers[0].photonView.owner != null)
            {
                photonView.RPC("ShowPic", PhotonTargets.All, i, AllVPlayers[0].photonView.owner.ID);
                listInSet.Add(AllVPlayers[0]);
            }
            AllVPlayers.RemoveAt(0);
        }
        photonView.RPC("canVoit", PhotonTargets.All);
    }

    /// <summary>
    /// Runs on every client; turns on voting with the coin for the local player.
    /// </summary>
    [PunRPC]
    void canVoit()
    {
        localPlayer.draw.canVote = true;
        localPlayer.draw.moneta.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs on every client. Slot i shows player p's painting and name, and the player's Points
    /// restarts at zero so it counts only coins from this set. Player p must be in AllPlayer, or
    /// GetPlayer throws.
    /// </summary>
    [PunRPC]
    void ShowPic(int i, int p)
    {
        GetPlayer(p).Points = 0;
        LobbyPlanes[i].SetActive(true);
        LobbyPlanes[i].GetComponent<Renderer>().material.mainTexture = GetPlayer(p).draw.textureNew;
        LobbyPlanes[i].GetComponent<VoitPlane>().id = p;
        LobbyPlanes[i].GetComponent<VoitPlane>().p = GetPlayer(p);
        LobbyPlanesText[i].text = GetPlayer(p).photonView.owner.NickName;
    }

    /// <summary>
    /// Runs on every client: hides the voting slots, shows the winner's picture and name, grants a
    /// diamond on the winner's own client, then adds this round's savePoints to the stored score.
    /// </summary>
    [PunRPC]
    void ShowWin(int p)
    {
        LobbyPlanes[0].SetActive(false);
        LobbyPlanes[1].SetActive(false);
        LobbyPlanes[2].SetActive(false);
        LobbyPlanes[3].SetActive(false);

        HaveTheWinner = true;

        localPlayer.draw.canVote = false;
        localPlayer.draw.moneta.gameObject.SetActive(false);

        WinnerPanel.gameObject.SetActive(true);
        localPlayer.Points = 0;     // the last set's coins were saved when its time ran out

        WinnerPlane.GetComponent<Renderer>().material.mainTexture = GetPlayer(p).draw.textureNew;
        WinnerPlane.GetComponent<VoitPlane>().p = GetPlayer(p);
        WinnerText.text = GetPlayer(p).photonView.owner.NickName;
        WinnerLOGO.text = Language.Get("WLOGO");

        HaveTheWinner = true;

        // Only the client that owns the winning player increments its stored diamond count; all
        // other clients play the end sound.
        if (GetPlayer(p).photonView.isMine)
        {
            int Diamonds = ZPlayerPrefs.GetInt("diamond", 0, true);
            Diamonds++;
            GameManager.singleton.DiamondsText.text = Diamonds.ToString();
            GameManager.singleton.DiamondsTextM.text = Diamonds.ToString();
            ZPlayerPrefs.SetInt("diamond", Diamonds);

            AudioManager.instance.PlaySound2D(fxWinner);
            GameManager.singleton.DiamondFinalPanel.gameObject.SetActive(true);
        }
        else
        {
            AudioManager.instance.PlaySound2D(fxEnd);
        }

        localPlayer.draw.canVote = false;
        localPlayer.draw.moneta.gameObject.SetActive(false);

        WinnerPanel.gameObject.SetActive(true);
        WinnerPlane.GetComponent<Renderer>().material.mainTexture = GetPlayer(p).draw.textureNew;
        WinnerPlane.GetComponent<VoitPlane>().p = GetPlayer(p);
        WinnerText.text = GetPlayer(p).photonView.owner.NickName;
        WinnerLOGO.text = Language.Get("WLOGO");

        GameManager.singleton.ScoreFinalPanel.gameObject.SetActive(true);
        // The new score is written both to the player's network properties and to local prefs, so
        // other clients and later sessions see the same value.
        int score = ZPlayerPrefs.GetInt("score", 0, true);

        GameManager.singleton.scoreFinal.text = "+" + localPlayer.savePoints.ToString();
        int scoreNew = score + localPlayer.savePoints;

        ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable() { { "score", scoreNew } };
        PhotonNetwork.player.SetCustomProperties(properties);

        ZPlayerPrefs.SetInt("score", scoreNew);
        ZPlayerPrefs.Save();
        GameManager.singleton.scoreText.text = scoreNew.ToString();
        // Keeps the winner on screen for 5 seconds; the next voting timeout then leads the master
        // to FINISHED.
        startTimeVoiting = (float)PhotonNetwork.time + 5.0f;
    }

    /// <summary>
    /// Uses Player's own ordering from Sort and takes the first entry, plus each following entry
    /// tied on Points in a chain, up to four. With Points 5, 5, 3 after sorting, the first two are
    /// kept. A set with a single picture keeps it, and an empty set adds nothing. The set is always
    /// cleared afterward.
    /// </summary>
    void AddWinnerFromSet()
    {
        listInSet.Sort();
        if (listInSet.Count > 1)
        {
            WinnerList.Add(listInSet[0]);
            if (listInSet[0].Points == listInSet[1].Points )
            {
                WinnerList.Add(listInSet[1]);
                if (listInSet.Count > 2 && listInSet[1].Points == listInSet[2].Points)
                {
                    WinnerList.Add(listInSet[2]);

                    if (listInSet.Count > 3 && listInSet[2].Points == listInSet[3].Points)
                    {
                        WinnerList.Add(listInSet[3]);
                    }
                }
            }
        }
        else if (listInSet.Count > 0)       // the whole set may have left
        {
            WinnerList.Add(listInSet[0]);
        }
        listInSet.Clear();
    }

    /// <summary>
    /// Counts a vote only for a registered player whose owner is still connected, then has every
    /// client add the point through SyncLikes.
    /// </summary>
    public void AddVote(int id)  
    {
        if (AllPlayer.ContainsKey(id) && GetPlayer(id).photonView.owner != null)
        {
            photonView.RPC("SyncLikes", PhotonTargets.All, id);
        }
    }

    /// <summary>
    /// Below 100 ms shows the first ping sprite, below 180 ms the second, otherwise the third.
    /// </summary>
    private void Ping()
    {
        int ping = PhotonNetwork.GetPing();
        if (ping < 100)
        {
            GameManager.singleton.PingView.sprite = GameManager.singleton.pingState[0];
        }
        else if (ping < 180)
        {
            GameManager.singleton.PingView.sprite = GameManager.singleton.pingState[1];
        }
        else
        {
            GameManager.singleton.PingView.sprite = GameManager.singleton.pingState[2];
        }
    }

    /// <summary>
    /// Runs on every client, so each copy of the player's Points stays equal; it throws if the ID
    /// is not in AllPlayer.
    /// </summary>
    [PunRPC]
    void SyncLikes(int id)
    {
        AudioManager.instance.PlaySound2D(fxCoin);
        GetPlayer(id).Points++;
    }

    /// <summary>
    /// Buffered, so players who join later also run PUB and see the public or private label.
    /// </summary>
    public void SPub()
    {
        photonView.RPC("PUB", PhotonTargets.AllBuffered);
    }

    [PunRPC]
    public void StartCountdown(double startTimestamp)
    {
        this.startTimestamp = startTimestamp;
    }

    [PunRPC]
    public void SetTR(float timeRound)
    {
        this.startTimeRound = timeRound;
    }

    [PunRPC]
    public void SetTV(float timeVoit)
    {
        this.startTimeVoiting = timeVoit;
    }

    [PunRPC]
    public void PUB()
    {
        if (PhotonNetwork.room.IsVisible)
        {
            rPrivate = Language.Get("PUBLIC");
            GameManager.singleton.roomName.text = PhotonNetwork.room.Name + " (" + rPrivate + ") " + PhotonNetwork.playerList.Length + "/12";
            GameManager.singleton.tgVisible.text = Language.Get("PUBLIC");
        }
        else
        {
            rPrivate = Language.Get("PRIVATE");
            GameManager.singleton.roomName.text = PhotonNetwork.room.Name + " (" + rPrivate + ") " + PhotonNetwork.playerList.Length + "/12";
            GameManager.singleton.tgVisible.text = Language.Get("PRIVATE");
        }
    }

    /// <summary>
    /// Maps 1 to START through 5 to FINISHED; any other value leaves the state unchanged.
    /// </summary>
    [PunRPC]
    public void SetState(int i)
    {
        if (i == 1)
        {
            state = LState.START;
        }
        else if (i == 2)
        {
            state = LState.COUNTDOWN;
        }
        else if (i == 3)
        {
            state = LState.FIGHT;
        }
        else if (i == 4)
        {
            state = LState.VOITING;
        }
        else if (i == 5)
        {
            state = LState.FINISHED;
        }
    }

    /// <summary>
    /// Runs on every client at the start of painting. Each Player-tagged object is registered under
    /// its owner ID, its plane and name slot are enabled by its "spawn" value, and its Points are
    /// cleared. The local player then moves to the matching game spot.
    /// </summary>
    public void StartFight()
    {
        Finished = false;
        AllPlayer.Clear();
        GameManager.singleton.roomInfo.SetActive(false);
        GameManager.singleton.Timer.SetActive(true);
        GameManager.singleton.IventPanel.gameObject.SetActive(true);
        GameManager.singleton.ServerBTChangeTHM.SetActive(false);
        localPlayer.draw.SetTool(1);
        localPlayer.draw.Type = BrushType.Pen;
        localPlayer.draw.canPaint = true;

        AudioManager.instance.PlayMusic(MusicManager.singleton.mainTheme[UnityEngine.Random.Range(0, MusicManager.singleton.mainTheme.Length)]);

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        gameTime = 0;
        int spawn = 0;
        foreach (GameObject go in players)
        {
            if (go != null)
            {
                Player p = go.GetComponent<Player>();
                spawn = (int)p.photonView.owner.CustomProperties["spawn"];
                Planes[spawn].SetActive(true);
                TextPlanes[spawn].text = p.photonView.owner.NickName;
                p.currentPosition = spawn;
                p.Points = 0;
                // SortedDictionary.Add throws on a repeated key, so two players sharing an owner
                // ID would stop this setup.
                AllPlayer.Add(p.photonView.owner.ID, p);
                p.draw.EnablePlane(spawn);
            }
        }

        int spawnL = (int)localPlayer.photonView.owner.CustomProperties["spawn"];
        localPlayer.enabled = false;
        localPlayer.transform.position = spawnToGame[spawnL].transform.position;
        localPlayer.transform.rotation = spawnToGame[spawnL].transform.rotation;
        localPlayer.enabled = true;

        AudioManager.instance.PlaySound2D(fxStart);
    }

    /// <summary>
    /// Turns off and hides every painting plane and clears their names and textures, so the next
    /// round starts from empty slots.
    /// </summary>
    public void StopFight()
    {
        foreach (GameObject pl in Planes)
        {
            pl.GetComponent<MeshCollider>().enabled = false;
            pl.SetActive(false);
        }

        foreach (Text t in TextPlanes)
        {
            t.text = string.Empty;
        }

        foreach (MeshRenderer m in PlanesTexture)
        {
            m.material.mainTexture = null;
        }

        gameTime = 0;
    }

    /// <summary>
    /// Plain indexer: an ID missing from AllPlayer throws KeyNotFoundException, which is why
    /// AddVote checks ContainsKey first.
    /// </summary>
    public static Player GetPlayer(int _playerID)
    {
        return AllPlayer[_playerID];
    }

    /// <summary>
    /// Returns a new list each call, so callers such as the voting queue can remove entries without
    /// touching AllPlayer.
    /// </summary>
    public static List<Player> GetAllPlayers()
    {
        return AllPlayer.Values.ToList();
    }

    /// <summary>
    /// The new master always runs auto-start mode and makes the room visible; the theme text turns
    /// green only on the master.
    /// </summary>
    public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        autoStart = true;
        GameManager.singleton.gVisible.gameObject.SetActive(false);
        PhotonNetwork.room.IsVisible = true;
        PUB();
        if (PhotonNetwork.isMasterClient)
        {
            GameManager.singleton.Theme.color = Color.green;
        }
    }

    /// <summary>
    /// Updates the player counts and plays the door sound on every client.
    /// </summary>
    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        GameManager.singleton.roomName.text = PhotonNetwork.room.Name + " (" + rPrivate + ") " + PhotonNetwork.playerList.Length + "/12";
        GameManager.singleton.roomPlayersHeader.text = Language.Get("TPL") + " " + PhotonNetwork.playerList.Length + "/12";
        AudioManager.instance.PlaySound2D(fxDoor);
        // A join during START or COUNTDOWN sends everyone back to START, which cancels a running
        // countdown; the room closes at 12 players.
        if (state == LState.START || state == LState.COUNTDOWN)
        {
            if (PhotonNetwork.isMasterClient)
            {
                photonView.RPC("SetState", PhotonTargets.AllBuffered, 1);
            }
            state = LState.START;

            if (PhotonNetwork.playerList.Length >= 12)
            {
                PhotonNetwork.room.IsOpen = false;
                PhotonNetwork.room.IsVisible = false;
            }
            else
            {
                PhotonNetwork.room.IsOpen = true;
                if (GameManager.singleton.gVisible.isOn)
                {
                    PhotonNetwork.room.IsVisible = true;
                }
            }
        }
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer disconnetedPlayer)
    {
        Player left;
        if (AllPlayer.TryGetValue(disconnetedPlayer.ID, out left) && AllVPlayers != null)      // no longer a picture to vote for
        {
            // The leaving player is taken out of the queue, the current set and the winners.
            AllVPlayers.Remove(left);
            listInSet.Remove(left);
            WinnerList.Remove(left);
        }
         // Removal happens in every state, so later GetPlayer calls with this ID throw.
         AllPlayer.Remove(disconnetedPlayer.ID);
        GameManager.singleton.roomName.text = PhotonNetwork.room.Name + " (" + rPrivate + ") " + PhotonNetwork.playerList.Length + "/12";
        GameManager.singleton.roomPlayersHeader.text = Language.Get("TPL") + " " + PhotonNetwork.playerList.Length + "/12";
        // A leave before painting also cancels a countdown and reopens the room, visible only if
        // the toggle is on.
        if (state == LState.START || state == LState.COUNTDOWN)
        {
            if (PhotonNetwork.isMasterClient)
            {
                photonView.RPC("SetState", PhotonTargets.AllBuffered, 1);
            }
            state = LState.START;
            
            PhotonNetwork.room.IsOpen = true;
            if (GameManager.singleton.gVisible.isOn)
            {
                PhotonNetwork.room.IsVisible = true;
            }
        }
    }
}
