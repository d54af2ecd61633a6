/*
 * Fills one friend row: GetInfo stores the name and shows the room, online or offline, and
 * RefreshInfo finds that name in a newer list to redraw, keeping the row when it is absent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// friend item of the friends list
public class PlayerFI : MonoBehaviour
{
    public Text NameText;
    public Text StatusText;
    private string friend;

    public void GetInfo(FriendInfo info)
    {
        friend = info.Name;
        NameText.text = info.Name;
        StatusText.text = info.IsInRoom ? "in room " + info.Room : info.IsOnline ? "online" : "offline";
    }

    public void RefreshInfo(FriendInfo[] friends)
    {
        FriendInfo info = friends.FirstOrDefault(f => f.Name == friend);
        if (info != null)
        {
            GetInfo(info);
        }
    }
}
