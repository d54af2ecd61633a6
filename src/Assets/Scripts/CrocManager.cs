/*
 * Runs one client's side of a networked draw-and-guess round loop on Photon, driving shared UI on
 * GameManager.singleton through four states: START, COUNTDOWN, ROUND and FINISHED. The master
 * client is the painter: it picks three candidate words, broadcasts its name and, once enough
 * players are present, moves every client forward with the SetState RPC, which carries a deadline
 * on the PhotonNetwork.time clock. Each client's Update reads that shared deadline to show
 * countdowns and timers, and each state runs its one-off setup behind a flag (Selected,
 * makingMast, Finish) that Wins and OnMasterClientSwitched clear again. At the end of a round the
 * master hands its role to another player, so the painter rotates, and joins or leaves during
 * START or COUNTDOWN put everyone back in START.
 */
using ExitGames.Client.Photon;
using System;
using UnityEngine.UI;
using UnityEngine;

public class CrocManager : Photon.MonoBehaviour
{
	/// <summary>
	/// Set by the first instance's Start; any later instance destroys its own GameObject instead.
	/// </summary>
	public static CrocManager singleton;
	public Color[] skyColors;
	public Texture2D croc;
	public Transform[] spawnPos;
	public Player localPlayer;
	public GameObject Plane;
	public GameObject LIKEPANEL;
	public Text PlaneName;
	public bool PCChat;
	private Text gTimer;
	private double startTimeRound;
	public AudioClip EndSeconds;
	public AudioClip EndRing;
	public AudioClip fxWinner;
	public AudioClip fxEnd;
	/// <summary>
	/// Current phase; changed by the SetState RPC, by the FINISHED timeout locally, and by
	/// OnMasterClientSwitched and player join or leave.
	/// </summary>
	public CState state;
	/// <summary>
	/// Guards START's one-off setup: false means it still has to run. Start sets it true and onSets
	/// clears it 2.5 s later, so the first setup waits for that delay.
	/// </summary>
	private bool Selected;
	/// <summary>
	/// Set by wellStart 5 s after the master's START setup and cleared in FINISHED; with autoStart
	/// it lets the master launch the countdown.
	/// </summary>
	private bool wantStart;
	public int RandomWords;
	private bool makingMast = false;
	private bool Finish = false;
	private string rPrivate;
	/// <summary>
	/// Round length in seconds (180 s = 3:00), added to PhotonNetwork.time when ROUND is broadcast.
	/// </summary>
	private float TimeRound = 180f;
	/// <summary>
	/// Starts from GameManager.isConnecting and is set true by Wins or a master switch, so every
	/// later round begins without the BTS button.
	/// </summary>
	private bool autoStart = false;
	/// <summary>
	/// True from the end of a round until the next START setup; OnMasterClientSwitched only treats
	/// a switch as a leave while it is false.
	/// </summary>
	private bool wins = false;
	public bool showScore;
	/// <summary>
	/// The seconds value FormatTime waits for in the last 9 seconds; it counts down to -1, and Wins
	/// sets -2 so no two-digit string can match during FINISHED.
	/// </summary>
	private int DiapEnd = 9;
	/// <summary>
	/// Set by Wins on non-master clients; consumed at the next START setup when no score panel is
	/// shown.
	/// </summary>
	private bool adsShow;
	private void Start()
	{

		if (singleton == null)
		{

			singleton = this;
			Spawner();
			autoStart = GameManager.singleton.isConnecting;


			GameManager.singleton.ChangeTo(GameManager.singleton.GamePanel);
			GameManager.singleton.conStatus.SetActive(false);
			GameManager.singleton.roomPlayersHeader.text = Language.Get("TPL") + " " + PhotonNetwork.playerList.Length + "/12";
			GameManager.singleton.MinPlayerInfoPanel.gameObject.SetActive(false);
			GameManager.singleton.painterChat.SetActive(true);
			GameManager.singleton.ThmPanel.SetActive(false);
			GameManager.singleton.gVisible.gameObject.SetActive(false);
			GameManager.singleton.gVisible.isOn = GameManager.singleton.cVisible.isOn;
			GameManager.singleton.PanelNobody.SetActive(false);
			GameManager.singleton.PanelWinner.SetActive(false);
			LIKEPANEL.SetActive(false);
			GameManager.singleton.IventPanel.gameObject.SetActive(false);
			GameManager.singleton.Timer.SetActive(false);
			GameManager.singleton.CrocChat.SetActive(false);
			GameManager.singleton.roomInfo.gameObject.SetActive(true);
			GameManager.singleton.PanelSelectThm.SetActive(false);

			gTimer = GameManager.singleton.TimerText;
			PUB();
			InvokeRepeating("Ping", 1f, 3f);
			Plane.GetComponent<MeshRenderer>().material.mainTexture = croc;

			Selected = true;
			Invoke("onSets", 2.5f);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	private void OnDisable()
	{

		CancelInvoke();


	}
	protected void Spawner()
	{
		Transform start = spawnPos[UnityEngine.Random.Range(0, spawnPos.Length)];
		GameObject PlayerGO = PhotonNetwork.Instantiate("Player" + ((int)PhotonNetwork.player.CustomProperties["pers"] + 1).ToString(), start.position, start.rotation, 0);
		localPlayer = PlayerGO.GetComponent<Player>();
		localPlayer.typeGame = (int)typeGame.CROC;
		AudioManager.instance.playerT = PlayerGO.transform.GetChild(0).transform;
		localPlayer.draw.moneta.gameObject.SetActive(false);
	  
	}
	private void ColorSky()
	{
		localPlayer.GetComponentInChildren<Camera>().backgroundColor = skyColors[UnityEngine.Random.Range(0, skyColors.Length)];
	}
	private void onSets()
	{
		Selected = false;
	}
	private void TakeRandomWords()
	{
		// Int Random.Range excludes its upper bound, so this gives 1..536 and the three keys run
		// up to CR538; e.g. 536 gives CR536, CR537 and CR538.
		RandomWords = UnityEngine.Random.Range(1, 537);
		int secondWord = RandomWords + 1;
		int thirdWord = RandomWords + 2;
		GameManager.singleton.BtSelect1.text = Language.Get("CR" + RandomWords.ToString(), "CRC");
		GameManager.singleton.BtSelect2.text = Language.Get("CR" + secondWord.ToString(), "CRC");
		GameManager.singleton.BtSelect3.text = Language.Get("CR" + thirdWord.ToString(), "CRC");
		GameManager.singleton.selectTheTHM.text = Language.Get("CROCTHM");
		GameManager.singleton.PanelSelectThm.SetActive(true);
	}
	private void Update()
	{
		switch (state)
		{
		case CState.START:
			if (!Selected)
			{
				// Shows the round's points once, e.g. 4 shows "+4", while 0 or negative values
				// show without a sign.
				if (showScore)
				{
					int points = Chat.SystemChat.localCrocPoints;
					GameManager.singleton.ScoreFinalPanel.gameObject.SetActive(true);
					
					if (points > 0)
					{
						
						GameManager.singleton.scoreFinal.text = "+" + points.ToString();
					}
					else
					{
						GameManager.singleton.scoreFinal.text = points.ToString();
					}

					
					// Ten or more points (e.g. 10, not 9) add one diamond to the stored count and
					// both diamond labels.
					if (points > 9)
					{
						int diamonds = ZPlayerPrefs.GetInt("diamond", 0, true);
						diamonds++;
						GameManager.singleton.DiamondsText.text = diamonds.ToString();
						GameManager.singleton.DiamondsTextM.text = diamonds.ToString();
						ZPlayerPrefs.SetInt("diamond", diamonds);
						GameManager.singleton.DiamondFinalPanel.gameObject.SetActive(true);
						AudioManager.instance.PlaySound2D(fxWinner);

					}


					else
					{
						AudioManager.instance.PlaySound2D(fxEnd);

					}


					// Publishes the stored score as the "score" custom property so other clients
					// can read it, then clears the round's points.
					int score = ZPlayerPrefs.GetInt("score", 0, true);
					ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
					hashtable.Add("score", score);

					PhotonNetwork.player.SetCustomProperties(hashtable);

					Chat.SystemChat.localCrocPoints = 0;
					showScore = false;



				}
				else if (adsShow && !PhotonNetwork.isMasterClient)
				{
					
					// Reached only by non-masters, and only in a setup where no score panel was
					// shown.
					apd.singleton.ShowI();
					adsShow = false;
				}

				// Resets the round end: the countdown beeps return to 9 and the board gets the
				// default texture back.
				wins = false;
				DiapEnd = 9;
				Plane.GetComponent<MeshRenderer>().material.mainTexture = croc;
				LIKEPANEL.SetActive(false);

				localPlayer.draw.Bomb(false);
				GameManager.singleton.PanelNobody.SetActive(false);
				GameManager.singleton.PanelWinner.SetActive(false);
				GameManager.singleton.ThmPanel.SetActive(false);
				GameManager.singleton.IventPanel.gameObject.SetActive(false);
				GameManager.singleton.Timer.SetActive(false);
				GameManager.singleton.CrocChat.SetActive(false);
				GameManager.singleton.roomInfo.gameObject.SetActive(true);
				GameManager.singleton.LikeButtons.SetActive(false);
				Debug.Log("start");

				// The master is the painter: it gets the word choice, and STC is buffered so
				// players joining later also see its name on the plane.
				if (PhotonNetwork.isMasterClient)
				{
					TakeRandomWords();
					Debug.Log("SendName");

					photonView.RPC("STC", PhotonTargets.AllBuffered, PhotonNetwork.player.NickName);
					GameManager.singleton.painterChat.SetActive(false);
					GameManager.singleton.Theme.color = Color.green;

					if (autoStart)
					{
						GameManager.singleton.gVisible.gameObject.SetActive(false);
					}
					else
					{
						GameManager.singleton.gVisible.gameObject.SetActive(true);
					}
					// wantStart becomes true after 5 s, which gives the painter time to pick a
					// word before an automatic countdown.
					Invoke("wellStart", 5f);
					
				   
				}
				else
				{
					
					GameManager.singleton.painterChat.SetActive(true);
					localPlayer.draw.Bomb(false);
					localPlayer.draw.Type = BrushType.Voiting;
					localPlayer.draw.SetTool(0);
					GameManager.singleton.gVisible.gameObject.SetActive(false);
				}
				Selected = true;
			}
			// Four players are the minimum; below it the info panel shows and the master's BTS
			// object hides while starts are manual.
			if (PhotonNetwork.playerList.Length < 4)
			{
				GameManager.singleton.MSG.text = string.Empty;

				GameManager.singleton.MinPlayerInfoPanel.gameObject.SetActive(true);
				if (!autoStart)
				{
					if (PhotonNetwork.isMasterClient)
					{
						if (GameManager.singleton.BTS.activeSelf)
						{
							GameManager.singleton.BTS.SetActive(false);
						}
					}
				}
			}
			else
			{
				GameManager.singleton.MinPlayerInfoPanel.gameObject.SetActive(false);
				if (PhotonNetwork.isMasterClient)
				{
					if (!autoStart)
					{
						if (!GameManager.singleton.BTS.activeSelf)
						{
							GameManager.singleton.BTS.SetActive(true);
						}
					}
				}
				else
				{
					GameManager.singleton.MSG.text = Language.Get("WAITST");
				}
			}
			// With autoStart, the master starts a 15-second countdown for everyone once wantStart
			// is set and at least four players are present.
			if (autoStart)
			{
				if (PhotonNetwork.isMasterClient)
				{
					if (wantStart)
					{
						if (PhotonNetwork.playerList.Length > 3)
						{
							photonView.RPC("SetState", PhotonTargets.AllBuffered, 2, (float)PhotonNetwork.time + 15f);
						}
					}
				}
			}
			break;
		case CState.COUNTDOWN:
			if (GameManager.singleton.MinPlayerInfoPanel.gameObject.activeSelf)
			{
				GameManager.singleton.MinPlayerInfoPanel.gameObject.SetActive(false);
			}
			// The 1 + truncation makes the label round up: 4.3 s left becomes (int)4 + 1 = 5. It
			// drops below 0 only once the deadline is overrun by at least two seconds without
			// ROUND arriving, e.g. -2.5 gives -2 + 1 = -1.
			int secondsLeft = 1 + (int)(startTimeRound - PhotonNetwork.time);
			if (secondsLeft < 0)
			{
				GameManager.singleton.MSG.text = Language.Get("SYNC");
			}
			else if (secondsLeft == 5)
			{
				// At the 5-second mark the room is closed and hidden so no one joins a round
				// already starting.
				GameManager.singleton.MSG.text = Language.Get("NEXTROUND") + " " + secondsLeft.ToString();
				PhotonNetwork.room.IsOpen = false;
				PhotonNetwork.room.IsVisible = false;
				GameManager.singleton.gVisible.gameObject.SetActive(false);
			}
			else
			{
				GameManager.singleton.MSG.text = Language.Get("NEXTROUND") + " " + secondsLeft.ToString();
			}
			// Only the master advances to ROUND; other clients wait for the buffered RPC and
			// meanwhile keep showing the countdown.
			if (PhotonNetwork.time >= startTimeRound)
			{
				if (PhotonNetwork.isMasterClient)
				{
					photonView.RPC("SetState", PhotonTargets.AllBuffered, 3, (float)PhotonNetwork.time + TimeRound);
				}
			}
			break;
		case CState.ROUND:
			// One-off ROUND setup: the master gets the pen, guessing is enabled and the plane is
			// enabled after 1 s; other players get the guess chat.
			if (!makingMast)
			{
				if (PhotonNetwork.isMasterClient)
				{
					
					Chat.SystemChat.readyWin = true;
					GameManager.singleton.IventPanel.gameObject.SetActive(true);
					localPlayer.draw.Type = BrushType.Pen;
					localPlayer.draw.SetTool(1);
					Invoke("TakePlane", 1f);
				}
				else
				{
					GameManager.singleton.CrocChat.SetActive(true);
				}
				GameManager.singleton.gVisible.gameObject.SetActive(false);
				GameManager.singleton.roomInfo.gameObject.SetActive(false);
				GameManager.singleton.painterChat.SetActive(false);
				GameManager.singleton.MSG.text = string.Empty;
				GameManager.singleton.Timer.SetActive(true);
				makingMast = true;
			}
			// If the painter has not chosen a word by the time ROUND runs, the first-choice
			// handler is called.
			if (GameManager.singleton.PanelSelectThm.activeSelf)
			{
				GameManager.singleton.BTCROCSelect1();
			}
			// Truncated to whole seconds before formatting, e.g. 125.7 s shows "02:05".
			float time = (int)(startTimeRound - PhotonNetwork.time);
			gTimer.text = FormatTime(time);
			// On timeout every client shows the word and calls Wins; the master first passes its
			// role to the first of the other players, so the next painter is that player.
			if (PhotonNetwork.time >= startTimeRound)
			{
				gTimer.text = "00:00";
				GameManager.singleton.PanelNobody.SetActive(true);
				GameManager.singleton.NobodyText.text = Language.Get("CINFO") + ": " + Language.Get("CR" + Chat.SystemChat.WORDCROC.ToString(), "CRC");
				if (PhotonNetwork.isMasterClient)
				{
					if (PhotonNetwork.playerList.Length > 1)
					{
						PhotonNetwork.SetMasterClient(PhotonNetwork.otherPlayers[0]);
					}

					Chat.SystemChat.SystemInfo();
				}
				Wins();
			}
			break;
		case CState.FINISHED:
			// One-off FINISHED setup: tools switch to voting and wantStart is dropped, so the next
			// round waits again for wellStart.
			if (!Finish)
			{
				Debug.Log("finished");
				localPlayer.draw.Type = BrushType.Voiting;
				localPlayer.draw.SetTool(0);
				GameManager.singleton.IventPanel.gameObject.SetActive(false);
				GameManager.singleton.ThmPanel.SetActive(false);
				
				wantStart = false;

				Finish = true;
			}
			float remaining = (int)(startTimeRound - PhotonNetwork.time);
			gTimer.text = FormatTime(remaining);
			// When the 10-second result screen ends, each client returns to START locally without
			// an RPC; Wins has already cleared Selected, so START setup runs again.
			if (PhotonNetwork.time >= startTimeRound)
			{
				gTimer.text = "00:00";
				// The room reopens only below 12 players, and shows in the lobby only if the
				// visibility toggle is on.
				if (PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length < 12)
				{
					PhotonNetwork.room.IsOpen = true;
					if (GameManager.singleton.gVisible.isOn)
					{
						PhotonNetwork.room.IsVisible = true;
					}
				}

				state = CState.START;
			}
			break;
		}
		KeysInput();
		// Drawing-tool shortcuts work only for the master during ROUND.
		if (PhotonNetwork.isMasterClient)
		{
			if (state == CState.ROUND)
			{
				KeysIvent();
			}
		}
	}
	private void wellStart()
	{
		wantStart = true;
	}
	/// <summary>
	/// Manual start: closes the room and begins a 7-second countdown; unlike the automatic start it
	/// is sent to All, not buffered.
	/// </summary>
	public void HSTRT()
	{
		PhotonNetwork.room.IsOpen = false;
		PhotonNetwork.room.IsVisible = false;
		photonView.RPC("SetState", PhotonTargets.All, 2, (float)PhotonNetwork.time + 7f);
	}
	private void TakePlane()
	{
		
		localPlayer.draw.EnablePlaneCroc();
	}
	/// <summary>
	/// Runs every 3 s from Start: below 100 ms shows the first sprite, 100–179 ms (e.g. 150) the
	/// second, 180 ms or more the third.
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
	/// Besides formatting, plays the ending sounds. At 9 s left the strings match "00" and "09", so
	/// the end music starts, DiapEnd drops to 8 and one beep plays; each later second does the
	/// same, and at "00:00" DiapEnd becomes -1 and the ring plays instead.
	/// </summary>
	public string FormatTime(float time)
	{
		string minutes = Mathf.Floor(time / 60f).ToString("00");
		string seconds = Mathf.Floor(time % 60f).ToString("00");

		if (minutes == "00" && seconds == DiapEnd.ToString("00"))
		{
			if (DiapEnd == 9)
			{
				AudioManager.instance.PlayMusic(MusicManager.singleton.menuTheme[1]);
			}
			DiapEnd--;

			if(DiapEnd >= 0)
			{
				AudioManager.instance.PlaySound2D(EndSeconds);
			}
			else if(DiapEnd == -1)
			{
				AudioManager.instance.PlaySound2D(EndRing);
			}
		}

		return minutes + ":" + seconds;
	}
	/// <summary>
	/// Sends the chosen word index to all players, buffered, so later joiners get the same word.
	/// </summary>
	public void syncWord(int i)
	{
		photonView.RPC("scr", PhotonTargets.AllBuffered, i);
	}
	/// <summary>
	/// Ends the round on this client: resets the setup flags, shows the like panel and broadcasts
	/// FINISHED with a 10-second deadline.
	/// </summary>
	public void Wins()
	{
		wins = true;
		autoStart = true;
		Finish = false;
		makingMast = false;
		Selected = false;
		DiapEnd = -2;

		LIKEPANEL.SetActive(true);
		photonView.RPC("SetState", PhotonTargets.AllBuffered, 4, (float)PhotonNetwork.time + 10f);

		if (!PhotonNetwork.isMasterClient)
		{
			adsShow = true;
		}
	}
	
	[PunRPC]
	public void SetTime(double it)
	{
		startTimeRound = it;
	}
	[PunRPC]
	public void SetState(int i, float timeS)
	{
		if (i == 1)
		{
			state = CState.START;
		}
		else if (i == 2)
		{
			state = CState.COUNTDOWN;
			startTimeRound = timeS;
		}
		else if (i == 3)
		{
			state = CState.ROUND;
			startTimeRound = timeS;
		}
		else if (i == 4)
		{
			state = CState.FINISHED;
			startTimeRound = timeS;
		}
	 }
   
	[PunRPC]
	private void scr(int value)
	{
		Chat.SystemChat.WORDCROC = value;
	}
	public void CPub()
	{
		photonView.RPC("PUB", PhotonTargets.AllBuffered);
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
	[PunRPC]
	public void STC(string masterName)
	{
		PlaneName.text = masterName;
	}
	/// <summary>
	/// Tab or Escape first closes an open clear or color panel; otherwise it toggles the options
	/// panel, and painting is off while options are shown.
	/// </summary>
	private void KeysInput()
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

		// Return confirms an open clear panel, else confirms leaving (disconnect and load
		// AfterGame), else focuses the chat input and stops player control.
		if (Input.GetKeyDown(KeyCode.Return))
		{
			if (GameManager.singleton.ClearPanel.gameObject.activeSelf)
			{
				localPlayer.draw.Bomb(true);
				localPlayer.draw.canPaint = true;
				GameManager.singleton.ClearPanel.gameObject.SetActive(false);
			}
			else if (GameManager.singleton.EscWindowPanel.gameObject.activeSelf)
			{
				PhotonNetwork.Disconnect();
				if (GameManager.singleton.EscWindowPanel.gameObject.activeSelf)
				{
					GameManager.singleton.EscWindowPanel.gameObject.SetActive(false);
				}
				GameManager.singleton.ChangeTo(GameManager.singleton.MenuPanel);
				Application.LoadLevel("AfterGame");
			}
			else if (!PCChat)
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
		if (Input.GetKeyDown(KeyCode.LeftShift) && PCChat == false)
		{
			// The first helpIvent object decides the direction, so all of them are switched
			// together.
			if (GameManager.singleton.helpIvent[0].activeSelf == false)
			{
				foreach (GameObject ob in GameManager.singleton.helpIvent)
				{
					ob.SetActive(true);
				}
			}

			else
			{
				foreach (GameObject ob in GameManager.singleton.helpIvent)
				{
					ob.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Number keys pick tools (2 pen, 3 eraser, 4 fill, 5 box, 6 circle, 7 line); 1 and C open or
	/// close the color and clear panels, Z and X undo and redo; all are ignored while typing in
	/// chat.
	/// </summary>
	private void KeysIvent()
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
	/// A switch while wins is false means the painter left mid-round: this client goes to FINISHED
	/// for 5 s and resets its flags so the next START setup runs.
	/// </summary>
	public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		
		
		if (!wins)
		{
			autoStart = true;
			Finish = false;
			makingMast = false;
			Selected = false;
			state = CState.FINISHED;
			startTimeRound = PhotonNetwork.time + 5;
			GameManager.singleton.PanelLeave.SetActive(true);
			GameManager.singleton.Leaver.text = newMasterClient.NickName + " " + Language.Get("LEAVE");
			Invoke("closeLeaver", 3f);
		}
	}
	private void closeLeaver()
	{
		GameManager.singleton.PanelLeave.SetActive(false);
	}
	/// <summary>
	/// Updates both player counters; a join during START or COUNTDOWN sends everyone back to START,
	/// and the room closes at 12 players.
	/// </summary>
	public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{

		GameManager.singleton.roomName.text = PhotonNetwork.room.Name + " (" + rPrivate + ") " + PhotonNetwork.playerList.Length + "/12";
		GameManager.singleton.roomPlayersHeader.text = Language.Get("TPL") + " " + PhotonNetwork.playerList.Length + "/12";
		if (state == CState.START || state == CState.COUNTDOWN)
		{
			
			if (PhotonNetwork.isMasterClient)
			{
			 
				photonView.RPC("SetState", PhotonTargets.AllBuffered, 1, 0f);
			}
			state = CState.START;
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
	/// <summary>
	/// A leave during START or COUNTDOWN also resets everyone to START and reopens the room,
	/// showing it in the lobby if the visibility toggle is on.
	/// </summary>
	public void OnPhotonPlayerDisconnected(PhotonPlayer disconnetedPlayer)
	{
		if (GameManager.singleton.PanelLeave.activeSelf)	// the master switch came first: name the one who left
		{
			GameManager.singleton.Leaver.text = disconnetedPlayer.NickName + " " + Language.Get("LEAVE");
		}

		GameManager.singleton.roomName.text = PhotonNetwork.room.Name + " (" + rPrivate + ") " + PhotonNetwork.playerList.Length + "/12";
		GameManager.singleton.roomPlayersHeader.text = Language.Get("TPL") + " " + PhotonNetwork.playerList.Length + "/12";
		if (state == CState.START || state == CState.COUNTDOWN)
		{
			if (PhotonNetwork.isMasterClient)
			{
				
				photonView.RPC("SetState", PhotonTargets.AllBuffered, 1, 0f);
			}
			state = CState.START;
			
			PhotonNetwork.room.IsOpen = true;
			if (GameManager.singleton.gVisible.isOn)
			{
				PhotonNetwork.room.IsVisible = true;
			}
		}
	}
}
