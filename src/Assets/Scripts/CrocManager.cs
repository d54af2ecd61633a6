using ExitGames.Client.Photon;
using System;
using UnityEngine.UI;
using UnityEngine;

public class CrocManager : Photon.MonoBehaviour
{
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
	public CState state;
	private bool Selected;
	private bool wantStart;
	public int RandomWords;
	private bool makingMast = false;
	private bool Finish = false;
	private string rPrivate;
	private float TimeRound = 180f;
	private bool autoStart = false;
	private bool wins = false;
	public bool showScore;
	private int DiapEnd = 9;
	private bool adsShow;
	private void Start()
	{

		if (CrocManager.singleton == null)
		{

			CrocManager.singleton = this;
			this.Spawner();
			this.autoStart = GameManager.singleton.isConnecting;


			GameManager.singleton.ChangeTo(GameManager.singleton.GamePanel);
			GameManager.singleton.conStatus.SetActive(false);
			GameManager.singleton.roomPlayersHeader.text = Language.Get("TPL") + " " + PhotonNetwork.playerList.Length.ToString() + "/" + "12";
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

			this.gTimer = GameManager.singleton.TimerText;
			this.PUB();
			base.InvokeRepeating("Ping", 1f, 3f);
			this.Plane.GetComponent<MeshRenderer>().material.mainTexture = this.croc;

			this.Selected = true;
			base.Invoke("onSets", 2.5f);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
	private void OnDisable()
	{

		base.CancelInvoke();


	}
	protected void Spawner()
	{
		Transform transform = this.spawnPos[UnityEngine.Random.Range(0, this.spawnPos.Length)];
		GameObject gameObject = PhotonNetwork.Instantiate("Player" + ((int)PhotonNetwork.player.CustomProperties["pers"] + 1).ToString(), transform.position, transform.rotation, 0);
		this.localPlayer = gameObject.GetComponent<Player>();
		this.localPlayer.typeGame = 1;
		AudioManager.instance.playerT = gameObject.transform.GetChild(0).transform;
		this.localPlayer.draw.moneta.gameObject.SetActive(false);
	  
	}
	private void ColorSky()
	{
		this.localPlayer.GetComponentInChildren<Camera>().backgroundColor = this.skyColors[UnityEngine.Random.Range(0, this.skyColors.Length)];
	}
	private void onSets()
	{
		Selected = false;
	}
	private void TakeRandomWords()
	{
		this.RandomWords = UnityEngine.Random.Range(1, 537);
		int secondWord = this.RandomWords + 1;
		int thirdWord = this.RandomWords + 2;
		GameManager.singleton.BtSelect1.text = Language.Get("CR" + this.RandomWords.ToString(), "CRC");
		GameManager.singleton.BtSelect2.text = Language.Get("CR" + secondWord.ToString(), "CRC");
		GameManager.singleton.BtSelect3.text = Language.Get("CR" + thirdWord.ToString(), "CRC");
		GameManager.singleton.selectTheTHM.text = Language.Get("CROCTHM");
		GameManager.singleton.PanelSelectThm.SetActive(true);
	}
	private void Update()
	{
		int points;
		int diamonds;
		int score;
		ExitGames.Client.Photon.Hashtable hashtable;
		int secondsLeft;
		float time;
		float remaining;
		switch (this.state)
		{
		case CState.START:
			if (!this.Selected)
			{
				if (showScore)
				{
					points = Chat.SystemChat.localCrocPoints;
					GameManager.singleton.ScoreFinalPanel.gameObject.SetActive(true);
					
					if (points > 0)
					{
						
						GameManager.singleton.scoreFinal.text = "+" + points.ToString();
					}
					else
					{
						GameManager.singleton.scoreFinal.text = points.ToString();
					}

					
					if (points > 9)
					{
						diamonds = ZPlayerPrefs.GetInt("diamond", 0, true);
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


					score = ZPlayerPrefs.GetInt("score", 0, true);
					hashtable = new ExitGames.Client.Photon.Hashtable();
					hashtable.Add("score", score);

					PhotonNetwork.player.SetCustomProperties(hashtable, null, false);

					Chat.SystemChat.localCrocPoints = 0;
					showScore = false;



				}
				else if (adsShow && !PhotonNetwork.isMasterClient)
				{
					
					apd.singleton.ShowI();
					adsShow = false;
				}

				this.wins = false;
				DiapEnd = 9;
				this.Plane.GetComponent<MeshRenderer>().material.mainTexture = this.croc;
				this.LIKEPANEL.SetActive(false);

				this.localPlayer.draw.Bomb(false);
				GameManager.singleton.PanelNobody.SetActive(false);
				GameManager.singleton.PanelWinner.SetActive(false);
				GameManager.singleton.ThmPanel.SetActive(false);
				GameManager.singleton.IventPanel.gameObject.SetActive(false);
				GameManager.singleton.Timer.SetActive(false);
				GameManager.singleton.CrocChat.SetActive(false);
				GameManager.singleton.roomInfo.gameObject.SetActive(true);
				GameManager.singleton.LikeButtons.SetActive(false);
				Debug.Log("start");

				if (PhotonNetwork.isMasterClient)
				{
					this.TakeRandomWords();
					Debug.Log("SendName");

					this.photonView.RPC("STC", PhotonTargets.AllBuffered, new object[]
					{
						PhotonNetwork.player.NickName
					});
					GameManager.singleton.painterChat.SetActive(false);
					GameManager.singleton.Theme.color = Color.green;

					if (this.autoStart)
					{
						GameManager.singleton.gVisible.gameObject.SetActive(false);
					}
					else
					{
						GameManager.singleton.gVisible.gameObject.SetActive(true);
					}
					base.Invoke("wellStart", 5f);
					
				   
				}
				else
				{
					
					GameManager.singleton.painterChat.SetActive(true);
					this.localPlayer.draw.Bomb(false);
					this.localPlayer.draw.Type = BrushType.Voiting;
					this.localPlayer.draw.SetTool(0);
					GameManager.singleton.gVisible.gameObject.SetActive(false);
				}
				this.Selected = true;
			}
			if (PhotonNetwork.playerList.Length < 4)
			{
				GameManager.singleton.MSG.text = string.Empty;

				GameManager.singleton.MinPlayerInfoPanel.gameObject.SetActive(true);
				if (!this.autoStart)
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
					if (!this.autoStart)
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
			if (this.autoStart)
			{
				if (PhotonNetwork.isMasterClient)
				{
					if (this.wantStart)
					{
						if (PhotonNetwork.playerList.Length > 3)
						{
							this.photonView.RPC("SetState", PhotonTargets.AllBuffered, new object[]
							{
								2,
								(float)PhotonNetwork.time + 15f
							});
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
			secondsLeft = 1 + (int)(this.startTimeRound - PhotonNetwork.time);
			if (secondsLeft < 0)
			{
				GameManager.singleton.MSG.text = Language.Get("SYNC");
			}
			else if (secondsLeft == 5)
			{
				GameManager.singleton.MSG.text = Language.Get("NEXTROUND") + " " + secondsLeft.ToString();
				PhotonNetwork.room.IsOpen = false;
				PhotonNetwork.room.IsVisible = false;
				GameManager.singleton.gVisible.gameObject.SetActive(false);
			}
			else
			{
				GameManager.singleton.MSG.text = Language.Get("NEXTROUND") + " " + secondsLeft.ToString();
			}
			if (PhotonNetwork.time >= this.startTimeRound)
			{
				if (PhotonNetwork.isMasterClient)
				{
					this.photonView.RPC("SetState", PhotonTargets.AllBuffered, new object[]
					{
						3,
						(float)PhotonNetwork.time + this.TimeRound
					});
				}
			}
			break;
		case CState.ROUND:
			if (!this.makingMast)
			{
				if (PhotonNetwork.isMasterClient)
				{
					
					Chat.SystemChat.readyWin = true;
					GameManager.singleton.IventPanel.gameObject.SetActive(true);
					this.localPlayer.draw.Type = BrushType.Pen;
					this.localPlayer.draw.SetTool(1);
					base.Invoke("TakePlane", 1f);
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
				this.makingMast = true;
			}
			if (GameManager.singleton.PanelSelectThm.activeSelf)
			{
				GameManager.singleton.BTCROCSelect1();
			}
			time = (float)((int)(this.startTimeRound - PhotonNetwork.time));
			this.gTimer.text = this.FormatTime(time);
			if (PhotonNetwork.time >= this.startTimeRound)
			{
				this.gTimer.text = "00:00";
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
				this.Wins();
			}
			break;
		case CState.FINISHED:
			if (!this.Finish)
			{
				Debug.Log("finished");
				this.localPlayer.draw.Type = BrushType.Voiting;
				this.localPlayer.draw.SetTool(0);
				GameManager.singleton.IventPanel.gameObject.SetActive(false);
				GameManager.singleton.ThmPanel.SetActive(false);
				
				this.wantStart = false;

				this.Finish = true;
			}
			remaining = (float)((int)(this.startTimeRound - PhotonNetwork.time));
			this.gTimer.text = this.FormatTime(remaining);
			if (PhotonNetwork.time >= this.startTimeRound)
			{
				this.gTimer.text = "00:00";
				if (PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length < 12)
				{
					PhotonNetwork.room.IsOpen = true;
					if (GameManager.singleton.gVisible.isOn)
					{
						PhotonNetwork.room.IsVisible = true;
					}
				}

				this.state = CState.START;
			}
			break;
		}
		this.KeysInput();
		if (PhotonNetwork.isMasterClient)
		{
			if (this.state == CState.ROUND)
			{
				this.KeysIvent();
			}
		}
	}
	private void wellStart()
	{
		this.wantStart = true;
	}
	public void HSTRT()
	{
		PhotonNetwork.room.IsOpen = false;
		PhotonNetwork.room.IsVisible = false;
		this.photonView.RPC("SetState", PhotonTargets.All, new object[]
		{
			2,
			(float)PhotonNetwork.time + 7f
		});
	}
	private void TakePlane()
	{
		
		this.localPlayer.draw.EnablePlaneCroc();
	}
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
	public void syncWord(int i)
	{
		this.photonView.RPC("scr", PhotonTargets.AllBuffered, new object[]
		{
			i
		});
	}
	public void Wins()
	{
		this.wins = true;
		this.autoStart = true;
		this.Finish = false;
		this.makingMast = false;
		this.Selected = false;
		DiapEnd = -2;

		this.LIKEPANEL.SetActive(true);
		this.photonView.RPC("SetState", PhotonTargets.AllBuffered, new object[]
		{
			4,
			(float)PhotonNetwork.time + 10f
		});

		if (!PhotonNetwork.isMasterClient)
		{
			adsShow = true;
		}
	}
	
	[PunRPC]
	public void SetTime(double it)
	{
		this.startTimeRound = it;
	}
	[PunRPC]
	public void SetState(int i, float timeS)
	{
		if (i == 1)
		{
			this.state = CState.START;
		}
		else if (i == 2)
		{
			this.state = CState.COUNTDOWN;
			this.startTimeRound = (double)timeS;
		}
		else if (i == 3)
		{
			this.state = CState.ROUND;
			this.startTimeRound = (double)timeS;
		}
		else if (i == 4)
		{
			this.state = CState.FINISHED;
			this.startTimeRound = (double)timeS;
		}
	 }
   
	[PunRPC]
	private void scr(int value)
	{
		Chat.SystemChat.WORDCROC = value;
	}
	public void CPub()
	{
		this.photonView.RPC("PUB", PhotonTargets.AllBuffered, new object[0]);
	}
	[PunRPC]
	public void PUB()
	
	{
		if (PhotonNetwork.room.IsVisible)
		{
			this.rPrivate = Language.Get("PUBLIC");
			GameManager.singleton.roomName.text = PhotonNetwork.room.Name + " (" + rPrivate + ") " + PhotonNetwork.playerList.Length.ToString() + "/" + "12";
			GameManager.singleton.tgVisible.text = Language.Get("PUBLIC");
		}
		else
		{
			this.rPrivate = Language.Get("PRIVATE");
			GameManager.singleton.roomName.text = PhotonNetwork.room.Name + " (" + rPrivate + ") " + PhotonNetwork.playerList.Length.ToString() + "/" + "12";
			GameManager.singleton.tgVisible.text = Language.Get("PRIVATE");
		}
	}
	[PunRPC]
	public void STC(string masterName)
	{
		this.PlaneName.text = masterName;
	}
	private void KeysInput()
	{
		if (UnityEngine.Input.GetKeyDown(KeyCode.Tab) || UnityEngine.Input.GetKeyDown(KeyCode.Escape))
		{
			if (!GameManager.singleton.OptionsPanel.gameObject.activeSelf)
			{
				if (GameManager.singleton.ClearPanel.gameObject.activeSelf || GameManager.singleton.ColorPanel.gameObject.activeSelf)
				{
					GameManager.singleton.ClearPanel.gameObject.SetActive(false);
					GameManager.singleton.ColorPanel.gameObject.SetActive(false);
					this.localPlayer.draw.canPaint = true;
				}
				else
				{
					GameManager.singleton.ChangeTo(GameManager.singleton.OptionsPanel);
					GameManager.singleton.EscButton.SetActive(true);
					this.localPlayer.draw.canPaint = false;
				}
			}
			else
			{
				GameManager.singleton.ChangeTo(GameManager.singleton.GamePanel);
				GameManager.singleton.EscButton.SetActive(false);
				this.localPlayer.draw.canPaint = true;
			}
		}

		if (UnityEngine.Input.GetKeyDown(KeyCode.Return))
		{
			if (GameManager.singleton.ClearPanel.gameObject.activeSelf)
			{
				this.localPlayer.draw.Bomb(true);
				this.localPlayer.draw.canPaint = true;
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
			else if (!this.PCChat)
			{
				this.PCChat = true;
				GameManager.singleton.KeyBoardChat.ActivateInputField();
				this.localPlayer.canControll = false;
			}
			
		}

		if (UnityEngine.Input.GetKeyDown(KeyCode.F) && !this.PCChat)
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
		if (Input.GetKeyDown(KeyCode.LeftShift) && this.PCChat == false)
		{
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

	private void KeysIvent()
	{
		if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha1) && !this.PCChat)
		{
			if (GameManager.singleton.ColorPanel.gameObject.activeSelf)
			{
				GameManager.singleton.CloseColorPanel();
				this.localPlayer.draw.canPaint = true;
			}
			else
			{
				this.localPlayer.draw.canPaint = false;
				GameManager.singleton.Icolor();
			}
		}
		if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha2) && !this.PCChat)
		{
			this.localPlayer.draw.Type = BrushType.Pen;
			this.localPlayer.draw.SetTool(1);
		}
		if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha3) && !this.PCChat)
		{
			this.localPlayer.draw.Type = BrushType.Eraser;
			this.localPlayer.draw.SetTool(2);
		}
		if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha4) && !this.PCChat)
		{
			this.localPlayer.draw.Type = BrushType.Fill;
			this.localPlayer.draw.SetTool(3);
		}
		if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha5) && !this.PCChat)
		{
			this.localPlayer.draw.Type = BrushType.Box;
			this.localPlayer.draw.SetTool(5);
		}
		if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha6) && !this.PCChat)
		{
			this.localPlayer.draw.Type = BrushType.Circle;
			this.localPlayer.draw.SetTool(6);
		}
		if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha7) && !this.PCChat)
		{
			this.localPlayer.draw.Type = BrushType.Line;
			this.localPlayer.draw.SetTool(7);
		}
		if (UnityEngine.Input.GetKeyDown(KeyCode.C) && !this.PCChat)
		{
			if (GameManager.singleton.ClearPanel.gameObject.activeSelf)
			{
				GameManager.singleton.ClearPanel.gameObject.SetActive(false);
				this.localPlayer.draw.canPaint = true;
			}
			else
			{
				this.localPlayer.draw.canPaint = false;
				GameManager.singleton.Ibomb();
			}
		}

		if (UnityEngine.Input.GetKeyDown(KeyCode.Z) && !this.PCChat)
		{
			this.localPlayer.draw.Undo();
		}
		if (UnityEngine.Input.GetKeyDown(KeyCode.X) && !this.PCChat)
		{
			this.localPlayer.draw.Redo();
		}
	}

	public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		
		
		if (!this.wins)
		{
			this.autoStart = true;
			this.Finish = false;
			this.makingMast = false;
			this.Selected = false;
			this.state = CState.FINISHED;
			this.startTimeRound = PhotonNetwork.time + 5;
			GameManager.singleton.PanelLeave.SetActive(true);
			GameManager.singleton.Leaver.text = newMasterClient.NickName + " " + Language.Get("LEAVE");
			base.Invoke("closeLeaver", 3f);
		}
	}
	private void closeLeaver()
	{
		GameManager.singleton.PanelLeave.SetActive(false);
	}
	public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{

		GameManager.singleton.roomName.text = string.Concat(new string[]
		{
			PhotonNetwork.room.Name,
			" (",
			this.rPrivate,
			") ",
			PhotonNetwork.playerList.Length.ToString(),
			"/",
			"12"
		});
		GameManager.singleton.roomPlayersHeader.text = Language.Get("TPL") + " " + PhotonNetwork.playerList.Length.ToString() + "/" + "12";
		if (this.state == default(CState) || this.state == CState.COUNTDOWN)
		{
			
			if (PhotonNetwork.isMasterClient)
			{
			 
				this.photonView.RPC("SetState", PhotonTargets.AllBuffered, new object[]
				{
					1,
					0f
				});
			}
			this.state = CState.START;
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
		if (GameManager.singleton.PanelLeave.activeSelf)	// the master switch came first: name the one who left
		{
			GameManager.singleton.Leaver.text = disconnetedPlayer.NickName + " " + Language.Get("LEAVE");
		}

		GameManager.singleton.roomName.text = string.Concat(new string[]
		{
			PhotonNetwork.room.Name,
			" (",
			this.rPrivate,
			") ",
			PhotonNetwork.playerList.Length.ToString(),
			"/",
			"12"
		});
		GameManager.singleton.roomPlayersHeader.text = Language.Get("TPL") + " " + PhotonNetwork.playerList.Length.ToString() + "/" + "12";
		if (this.state == default(CState) || this.state == CState.COUNTDOWN)
		{
			if (PhotonNetwork.isMasterClient)
			{
				
				this.photonView.RPC("SetState", PhotonTargets.AllBuffered, new object[]
				{
					1,
					0f
				});
			}
			this.state = CState.START;
			
			PhotonNetwork.room.IsOpen = true;
			if (GameManager.singleton.gVisible.isOn)
			{
				PhotonNetwork.room.IsVisible = true;
			}
		}
	}
}
