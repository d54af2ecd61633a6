/*
 * Keeps a list of friend names saved in PlayerPrefs as one '|'-joined string, asks Photon to look
 * them up, and builds UI entries under PanelList from PhotonNetwork.Friends. setUpList loads the
 * stored list and starts a repeating UpdateList lookup, which is cancelled on joining a room or
 * disconnecting. OnUpdatedFriendList either rebuilds the entries or refreshes the cached PlayerFI
 * entries in place. The name "Null" is used as a marker entry: it is read when no key exists and
 * added when the last friend is removed, hidden from the UI and the total, and dropped once a real
 * name is present.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class FriendManager : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key holding all friend names joined with splitChar, e.g. "Ann|Bob".
	/// </summary>
	public const string FriendSaveKey = "LSFriendList";
	public const string FriendListName = "LSFriendList";
	
	public static FriendManager singleton;
	public GameObject FriendList;
	public GameObject RIList;
	public Transform RList;
	/// <summary>
	/// When set, the next OnUpdatedFriendList rebuilds all entries instead of refreshing them; set
	/// after every add or remove.
	/// </summary>
	[HideInInspector]
	public bool WaitForEvent = false;

	[Header("References")]
	public GameObject FriendUIPrefab;
	public Transform PanelList;
	public Text FriendsCountText;
	[SerializeField] private Text LogText;
	
	[HideInInspector]
	public List<string> Friends = new List<string>();

    /// <summary>
    /// Seconds between the repeating UpdateList lookups started by setUpList.
    /// </summary>
    [Range(1, 60)]
	[Space(5)]
	public float UpdateEvery = 15f;
	
	char splitChar = '|';
	
	[Header("Settings")]
	public bool SortOnline = true;

	private int OnlineCount;

    /// <summary>
    /// Current sort mode, seeded from SortOnline in Awake and changed by SetOnlineFirst and
    /// ChangeOnlineFirst.
    /// </summary>
    private bool onlineFirst;

	/// <summary>
	/// PlayerFI components of the entries built by InstanceFriend; refreshed in place or destroyed
	/// by CleanCacheList.
	/// </summary>
	List<PlayerFI> cacheFriendsInfo = new List<PlayerFI>();

	/// <summary>
	/// Only the first instance becomes singleton; the log text starts fully transparent until
	/// ShowLog fades it in.
	/// </summary>
	void Awake()
	{
		if (singleton == null)
			singleton = this;

		onlineFirst = SortOnline;

		if (LogText != null)
			LogText.canvasRenderer.SetAlpha(0);
	}


    /// <summary>
    /// Each child is detached before Destroy, which takes effect only at the end of the frame, so
    /// childCount falls at once and the loop ends.
    /// </summary>
    void crearList()
    {
        while (PanelList.transform.childCount > 0)
        {
            Transform child = PanelList.transform.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }
    }

    

    public void BTOpenF()
    {
        FriendList.SetActive(true);
    }

    public void BTCloseF()
    {
        FriendList.SetActive(false);
    }

    public void BTOpenR()
    {
        RIList.SetActive(true);
    }

    public void BTCloseR()
    {
        RIList.SetActive(false);
    }

    /// <summary>
    /// A missing key yields the single name "Null", so a first run still sends a lookup; an empty
    /// stored string leaves the list empty and skips it.
    /// </summary>
    void GetFriendsStore()
	{
		Friends.Clear();

		string v = PlayerPrefs.GetString(FriendSaveKey, "Null");

		if (!string.IsNullOrEmpty(v))
		{
			string[] fs = v.Split(splitChar);
			Friends.AddRange(fs);
		}

		if (Friends.Count > 0)
		{
            PhotonNetwork.FindFriends(Friends.ToArray());
            UpdateFriendList(true);
        }
		else
        {
            Debug.Log("Anyone friend store");
            return;
		}
    }

	/// <summary>
	/// Remove drops only the first match, so two calls clear up to two "Null" markers once a real
	/// name exists; the cleaned list is saved before the lookup.
	/// </summary>
	void UpdateList()
	{
		if (PhotonNetwork.connected == false || PhotonNetwork.Friends == null)
			return;

		GameManager.singleton.PopulateServerList();
		
		if (Friends.Count > 0)
		{
			if (Friends.Count > 1 && Friends.Contains("Null"))
            {
                Friends.Remove("Null");
                Friends.Remove("Null");
                SaveFriends();
            }
            PhotonNetwork.FindFriends(Friends.ToArray());
		}
	}

	public void SaveFriends()
	{
		string value = string.Join(splitChar.ToString(), Friends.ToArray());
		PlayerPrefs.SetString(FriendSaveKey, value);
	}

	/// <summary>
	/// Outside a room, the lookup is re-sent and the entries are rebuilt at once; inside a room,
	/// only the saved list changes.
	/// </summary>
	public void AddFriend(InputField field)
	{
		string fName = field.text;

		if (string.IsNullOrEmpty(fName))
			return;

		if (hasThisFriend(fName))
		{
			ShowLog("Already has added this friend.");
			return;
		}

		Friends.Add(fName);

		if(!PhotonNetwork.inRoom)
		{
			PhotonNetwork.FindFriends (Friends.ToArray ());

			UpdateFriendList (true);
		}
		SaveFriends();

		WaitForEvent = true;

		field.text = string.Empty;
	}
    /// <summary>
    /// Unlike the InputField overload, it skips the empty and duplicate checks; RemoveFriend uses
    /// it to insert the "Null" marker.
    /// </summary>
    public void AddFriend(string friend)
	{
		Friends.Add(friend);

		if(!PhotonNetwork.inRoom)
		{
			PhotonNetwork.FindFriends (Friends.ToArray ());

			UpdateFriendList (true);
		}
		SaveFriends();

		WaitForEvent = true;
	}

	/// <summary>
	/// Removing the last name leaves the list empty, so "Null" is added and saved to keep the
	/// stored list non-empty.
	/// </summary>
	public void RemoveFriend(string friend)
	{
		if(Friends.Contains(friend))
		{
			Friends.Remove(friend);
			
			SaveFriends();

			if (Friends.Count > 0)
            {
                if (Friends.Count > 1 && Friends.Contains("Null"))
                {
                    Friends.Remove("Null");
                    Friends.Remove("Null");
                    SaveFriends();
                }
                PhotonNetwork.FindFriends(Friends.ToArray());
            }
            else
            {
                AddFriend("Null");
                PhotonNetwork.FindFriends(Friends.ToArray());
            }

            UpdateFriendList(true);
			
			WaitForEvent = true;
		}
		else
			Debug.Log("This user doesnt exist");
	}

	public void setUpList()
	{
		GetFriendsStore();

		InvokeRepeating("UpdateList", 1f, UpdateEvery);
	}

	void OnJoinedRoom()
	{
		CancelInvoke("UpdateList");
	}

	void OnDisconnectedFromPhoton()
	{
		CancelInvoke("UpdateList");
	}

	/// <summary>
	/// Creates one blank entry per name; these are not added to cacheFriendsInfo, so CleanCacheList
	/// leaves them in place.
	/// </summary>
	public void InstanceFriendList(string[] friends)
	{
		for (int i = 0; i < friends.Length; i++)
		{
			GameObject go = Instantiate(FriendUIPrefab);
            go.transform.SetParent(PanelList, false);
        }
	}

	/// <summary>
	/// Outside the lobby, entries are cleared only when Photon reports no friends. Otherwise a
	/// rebuild happens when no entries exist yet or WaitForEvent is set, and a refresh in all other
	/// cases.
	/// </summary>
	public void OnUpdatedFriendList()
	{
        if (!PhotonNetwork.connected || PhotonNetwork.Friends == null || !PhotonNetwork.insideLobby)
		{
			if (PhotonNetwork.Friends == null || PhotonNetwork.Friends.Count <= 0)
			{
				CleanCacheList();
			}
			return;
		}


        if ((cacheFriendsInfo.Count <= 0 && PhotonNetwork.Friends != null) || WaitForEvent)
			UpdateFriendList(true);
		else
			UpdateFriendList ();
	}

	/// <summary>
	/// instance true rebuilds the entries from PhotonNetwork.Friends, skipping "Null"; with
	/// onlineFirst, online friends come before offline ones, otherwise Photon's order is kept.
	/// instance false asks each cached entry to refresh from the same array and drops destroyed
	/// ones.
	/// </summary>
	public void UpdateFriendList(bool instance = false)
	{
		if (PhotonNetwork.Friends == null || !PhotonNetwork.insideLobby)
		{
			Debug.Log("not in lobby");
			return;
		}

		FriendInfo[] friends = PhotonNetwork.Friends.ToArray();

		if (instance)
		{
			CleanCacheList();
			if (friends.Length > 0)
			{
                List<FriendInfo> OnlineFriends = new List<FriendInfo>();
				List<FriendInfo> OfflineFriends = new List<FriendInfo>();

				for (int i = 0; i < friends.Length; i++)
				{
                    if (friends[i].Name != "Null") { 
					if (onlineFirst)
					{
						if (friends[i].IsOnline)
                            OnlineFriends.Add(friends[i]);
						else
                            OfflineFriends.Add(friends[i]);
                    }
					else
						InstanceFriend(new FriendInfo[] { friends[i] });
                }
				}
				if (onlineFirst)
				{
				    if (OnlineFriends.Count > 0)
				    {
					  InstanceFriend(OnlineFriends.ToArray());
				    }
				    if (OfflineFriends.Count > 0)
				    {
					  InstanceFriend(OfflineFriends.ToArray());
				    }
				}
				
			}
		}
		else 
		{
			for (int i = 0; i < cacheFriendsInfo.Count; i++)
			{
				if (cacheFriendsInfo[i] != null)
				{
					cacheFriendsInfo[i].RefreshInfo(friends);
					Debug.Log("refreshing");
				}
				else
					cacheFriendsInfo.RemoveAt(i);
			}	
		}

		UpdateCount(friends);
		
	}

	void InstanceFriend(FriendInfo[] friends)
	{
        Debug.Log("createL");
        for (int i = 0; i < friends.Length; i++)
        {
            GameObject go = Instantiate(FriendUIPrefab);

			PlayerFI info = go.GetComponent<PlayerFI>();
			info.GetInfo(friends[i]);

            cacheFriendsInfo.Add(info);
			go.name = friends[i].Name;

            go.transform.SetParent(PanelList, false);
        }
    }

	/// <summary>
	/// Online friends are counted among all results, but the total excludes "Null": online A,
	/// offline B and the marker show "1/2".
	/// </summary>
	void UpdateCount(FriendInfo[] friends)
	{
		OnlineCount = 0;

		foreach (var item in friends)
		{
			if (item.IsOnline)
				OnlineCount++;
		}

		if (FriendsCountText != null)
			FriendsCountText.text = OnlineCount + "/" + friends.Count(f => f.Name != "Null");
	}

	void CleanCacheList()
	{
		if (cacheFriendsInfo.Count > 0)
		{
			for (int i = 0; i < cacheFriendsInfo.Count; i++)
			{
				Destroy(cacheFriendsInfo[i].gameObject);
			}
		}
		cacheFriendsInfo.Clear();

	}

	public void SetOnlineFirst(bool first)
	{
		onlineFirst = first;
		UpdateFriendList(true);
	}

	public void ChangeOnlineFirst()
	{
		onlineFirst =! onlineFirst;
		UpdateFriendList(true);
	}


	/// <summary>
	/// Cancelling the pending HideLog gives every new message the full 3 seconds: it fades in over
	/// 0.7 s, then fades out over 1 s.
	/// </summary>
	public void ShowLog(string log)
	{
		CancelInvoke("HideLog");

		if (LogText != null)
		{
			LogText.text = log;
			LogText.CrossFadeAlpha(1, 0.7f, true);
		}

		Invoke("HideLog", 3);
	}
	void HideLog()
	{
		if (LogText != null)
		{
			LogText.CrossFadeAlpha(0 , 1, true);
		}
	}

    /// <summary>
    /// Exact, case-sensitive match against the stored names.
    /// </summary>
    public bool hasThisFriend(string fname)
    {
        for (int i = 0; i < Friends.Count; i++)
        {
            if (Friends[i] == fname)
                return true;
        }

        return false;
    }

}
