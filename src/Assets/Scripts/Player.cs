using System;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

// player in a room: its drawing, points and look
public class Player : Photon.MonoBehaviour, IComparable<Player>
{
    public Draw draw;
    public int typeGame;        // 0 painter, 1 croc
    public bool canControll = true;
    public int currentPosition;     // plane index
    public int Points;      // coins in this vote
    public int savePoints;      // coins in this round
    public MouseLook mouseLook = new MouseLook();

    void Start()
    {
        if (photonView.isMine)
        {
            mouseLook.XSensitivity = GameManager.singleton.tSpeedi;     // touch speed from settings
            mouseLook.YSensitivity = GameManager.singleton.tSpeedi;
        }
        else
        {
            GetComponentInChildren<Camera>().enabled = false;       // only the local camera looks
        }
    }

    // most points first
    public int CompareTo(Player other)
    {
        return other.Points.CompareTo(Points);
    }
}
