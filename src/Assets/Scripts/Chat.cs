using System;
using UnityEngine;
using UnityEngine.UI;

// room chat; in croc rooms the painter checks the guesses
public class Chat : Photon.MonoBehaviour
{
    public static Chat SystemChat;

    public Text Messages;       // chat lines
    public int localCrocPoints;     // points of this round
    public bool readyWin;       // painter waits for the word
    public int WORDCROC;        // current croc word

    void Awake()
    {
        SystemChat = this;
    }

    void OnEnable()
    {
        GameManager.singleton.KeyBoardChat.onEndEdit.AddListener(Send);
    }

    void OnDisable()
    {
        GameManager.singleton.KeyBoardChat.onEndEdit.RemoveListener(Send);
    }

    // typed line to everyone, then the chat closes
    public void Send(string text)
    {
        if (text.Trim().Length > 0)
        {
            photonView.RPC("ChatLine", PhotonTargets.All, PhotonNetwork.player.NickName, text.Trim(), PhotonNetwork.player.ID);
        }
        GameManager.singleton.KeyBoardChat.text = string.Empty;
        GameManager.singleton.KeyBoardChat.DeactivateInputField();
        if (LevelManager.instance != null)
        {
            LevelManager.instance.PCChat = false;
            LevelManager.instance.localPlayer.canControll = true;
        }
        else if (CrocManager.singleton != null)
        {
            CrocManager.singleton.PCChat = false;
            CrocManager.singleton.localPlayer.canControll = true;
        }
    }

    [PunRPC]
    void ChatLine(string name, string text, int actor)
    {
        Messages.text += name + ": " + text + "\n";

        // the painter: first right guess of another player wins
        if (readyWin && CrocManager.singleton != null && PhotonNetwork.isMasterClient && actor != PhotonNetwork.player.ID
            && string.Equals(text.Trim(), Language.Get("CR" + WORDCROC, "CRC").Trim(), StringComparison.OrdinalIgnoreCase))
        {
            readyWin = false;
            photonView.RPC("Guessed", PhotonTargets.All, actor, name, PhotonNetwork.player.NickName);
            foreach (PhotonPlayer p in PhotonNetwork.otherPlayers)
            {
                if (p.ID == actor)
                {
                    PhotonNetwork.SetMasterClient(p);       // the guesser draws next
                }
            }
        }
    }

    [PunRPC]
    void Guessed(int actor, string winner, string painter)
    {
        readyWin = false;
        GameManager.singleton.PanelWinner.SetActive(true);
        GameManager.singleton.Winner.text = winner;
        GameManager.singleton.Painter.text = painter;
        if (actor == PhotonNetwork.player.ID)
        {
            localCrocPoints += 10;
            int score = ZPlayerPrefs.GetInt("score", 0, true) + 10;      // saved where the guesser is paid
            ZPlayerPrefs.SetInt("score", score);
            ZPlayerPrefs.Save();
            GameManager.singleton.scoreText.text = score.ToString();
            CrocManager.singleton.showScore = true;     // points shown when the next round opens
        }
        CrocManager.singleton.Wins();
    }

    // time out: the word to everyone
    public void SystemInfo()
    {
        photonView.RPC("SystemLine", PhotonTargets.All, WORDCROC);
    }

    [PunRPC]
    void SystemLine(int word)
    {
        readyWin = false;       // the word is shown: the round is over
        Messages.text += Language.Get("CINFO") + ": " + Language.Get("CR" + word, "CRC") + "\n";
    }
}
