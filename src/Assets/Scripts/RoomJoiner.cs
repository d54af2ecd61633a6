using UnityEngine;

// room item of the lobby list
public class RoomJoiner : MonoBehaviour
{
    public string RoomName;
    public GameObject PainterImage;
    public GameObject CrocImage;
    private int mode;

    // croc room: croc image in place of the painter one
    public void Croc()
    {
        mode = (int)typeGame.CROC;
        PainterImage.SetActive(false);
        CrocImage.SetActive(true);
    }

    // click: join this room in its mode
    public void Join()
    {
        GameManager.singleton.ChangeMode(mode);
        PhotonNetwork.JoinRoom(RoomName);
        GameManager.singleton.ChangeTo(GameManager.singleton.ConnectingPanel);
    }
}
