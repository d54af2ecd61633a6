/*
 * Builds every scene and the player prefabs in code and registers them with Engine by name;
 * Runtime calls Register and then loads "Menu" by name. Objects are made through Obj and Add.
 * Place fills a component's fields by reflection with new child objects named after those fields,
 * which lets Runtime's Find reach them by the field names. Menu builds the persistent managers,
 * the whole canvas and the event wiring, then calls SceneObjects, which is also registered on its
 * own as AfterGame. Game and Croc each build a round manager with view id 1 and a chat with view
 * id 2.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// the scenes and prefabs, built in code where Unity would load them from its files
public static class Scenes
{
    /// <summary>
    /// Order matters: skin i becomes prefab "Player" + (i + 1), and Menu writes skinCost, skinOwne
    /// and skinKey in this same order, so Robot at index 2 gets cost 3 and key 1002.
    /// </summary>
    public static readonly string[] Skins = { "Classic", "Pirate", "Robot" };

    public static void Register()
    {
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("Game", Game);
        Engine.RegisterScene("Croc", Croc);
        Engine.RegisterScene("AfterGame", SceneObjects);
        for (int i = 0; i < Skins.Length; i++)
        {
            // The for variable is shared by all iterations; without this copy, every factory
            // called later would see i == 3 and index past Skins.
            int skin = i;
            Engine.RegisterPrefab("Player" + (i + 1), () => PlayerPrefab(skin));
        }
    }

    /// <summary>
    /// A null parent leaves the object at the root; the requested components are added by the
    /// constructor, before parenting and activation.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Hands back the component rather than the object, for callers that keep only the component.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active, typeof(T)).GetComponent<T>();
    }

    // makes the object each named field of the owner points at, under the parent ("!" first: hidden at the start)
    static Transform Place(Component owner, Transform parent, params string[] fields)
    {
        Transform last = null;
        foreach (string spec in fields)
        {
            string name = spec.TrimStart('!');
            FieldInfo f = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            GameObject go = Obj(name, parent, !spec.StartsWith("!"));
            object value = f.FieldType == typeof(GameObject) ? go : (object)go.AddComponent(f.FieldType);
            // Image fields get a sprite named after the field, which Describe then prints, so
            // "(scoreText)" style tags identify images.
            if (value is Image image) image.sprite = new Sprite { name = name };
            f.SetValue(owner, value);
            last = go.transform;
        }
        return last;
    }

    /// <summary>
    /// These clips carry names only; no sample data is assigned here.
    /// </summary>
    static AudioClip[] Clips(params string[] names) { return names.Select(n => new AudioClip { name = n }).ToArray(); }

    static Transform[] Points(string name, int count, float z)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            Transform t = Obj(name + i, null, true).transform;
            // The points are spaced 3 units apart along x, so Points("GameSpawn", 12, 10) runs
            // from GameSpawn0 at (0,0,10) to GameSpawn11 at (33,0,10), all at the scene root.
            t.position = new Vector3(i * 3, 0, z);
            return t;
        }).ToArray();
    }

    static GameObject Plane(string name, Transform parent, bool active, params Type[] more)
    {
        // Every plane gets a renderer and a collider before any extra types, and carries the
        // "Plane" tag.
        GameObject go = Obj(name, parent, active, new[] { typeof(MeshRenderer), typeof(MeshCollider) }.Concat(more).ToArray());
        go.tag = "Plane";
        return go;
    }

    // the tool objects a hand holds, the first one out
    static GameObject[] Tools(Transform parent)
    {
        // The tutorial's DrawLocal and every player prefab use this same Tool0..Tool7 layout.
        return Enumerable.Range(0, 8).Select(i => Obj("Tool" + i, parent, i == 0, typeof(Animator))).ToArray();
    }

    /// <summary>
    /// Builds the menu under one GameManager root that also carries FriendManager. Because of the
    /// "!" prefix, MenuPanel is the only canvas panel visible at first; every other top-level panel
    /// starts hidden.
    /// </summary>
    static void Menu()
    {
        GameObject main = Obj("GameManager", null, true);
        GameManager gm = main.AddComponent<GameManager>();
        FriendManager fm = main.AddComponent<FriendManager>();
        gm.Version = "1.0";
        gm.languageList = new[] { "ENGLISH", "РУССКИЙ", "DEUTSCH", "中文", "ไทย", "Українська", "Español", "Italiano", "Nederlands", "Português", "日本語" };
        gm.skinList = Skins.Select(s => new Texture2D(4, 4) { name = s }).ToArray();
        gm.skinNameList = Skins;
        // Parallel per-skin arrays, in Skins order: Classic costs 0, Pirate 1, Robot 3.
        gm.skinCost = new[] { 0, 1, 3 };
        gm.skinOwne = new[] { 0, 1, 1 };
        gm.skinKey = new[] { 1000, 1001, 1002 };
        gm.pingState = new[] { new Sprite { name = "ping good" }, new Sprite { name = "ping fair" }, new Sprite { name = "ping bad" } };
        gm.resetColor = Color.black;
        gm.trash = new Texture2D(48, 48) { name = "trash" };

        // PlayerMenu is made first, and its transform becomes the parent of playerMenu, which then
        // gets a SkinnedMeshRenderer on top of whatever Place gave it.
        Transform world = Place(gm, main.transform, "PlayerMenu");
        Place(gm, world, "playerMenu").gameObject.AddComponent<SkinnedMeshRenderer>();
        Place(gm, main.transform, "CamMenu");
        Transform canvas = Obj("Canvas", main.transform, true).transform;

        // The inner Place creates the panel and returns its transform; the outer Place fills the
        // panel with its child fields.
        Place(gm, Place(gm, canvas, "MenuPanel"), "Name", "scoreText", "DiamondsTextM", "menuPlayerName", "tStart", "tCrocStart", "tLobby");
        Place(gm, Place(gm, canvas, "!NamePanel"), "tEnterName", "tutorName");
        Place(gm, Place(gm, canvas, "!LoginPanel"), "tUname", "PlayerName", "BTSingIn", "BTReg", "BTSingOut", "tSingInBT", "tSingUpBT");
        Place(gm, Place(gm, canvas, "!SingInPanel"), "logInS", "tLogInS", "pasS", "tPas1S", "singD1", "BTLogin", "singInBTtext");
        Place(gm, Place(gm, canvas, "!SingUpPanel"), "LogIn", "tlogIn", "regL1", "regD1", "pas1", "tPas1", "regL2", "regD2", "pas2", "tPas2", "regL3", "regD3", "BTRegistration", "singUpBTtext");
        Transform lobby = Place(gm, canvas, "!LobbyPanel");
        Place(gm, lobby, "online", "region", "create", "refresh", "connect", "!conStatus", "serverListContent", "tBTCreate", "tBTConnect", "serverNameFind");
        Transform connecting = Place(gm, canvas, "!ConnectingPanel");
        Place(gm, connecting, "tCLoading");
        Place(gm, Place(gm, connecting, "!errorFind"), "tFindError");
        Place(gm, Place(gm, connecting, "!errorName"), "tErrorName");
        Place(gm, Place(gm, lobby, "!errorNEmpy"), "tNameError");
        // The friend list belongs to FriendManager's fields, so fm is the owner while the parent
        // is still gm's lobby panel.
        Transform friends = Place(fm, lobby, "!FriendList");
        Place(fm, friends, "FriendsCountText", "LogText", "PanelList");
        // AddFriendField is not a field of either manager, so it is made with Add and is reachable
        // only by its name, for example "type AddFriendField …".
        Add<InputField>("AddFriendField", friends);
        Transform creation = Place(gm, canvas, "!CreationPanel");
        Place(gm, creation, "tBTCte", "tInfoNameRoom", "serverName", "mode", "tCreateInfo", "cVisible", "tсVisible");
        Place(gm, Place(gm, canvas, "!LoadingScreen"), "tOnLoad", "tGLoading");
        Place(gm, Place(gm, canvas, "!OptionsPanel"), "tVolume", "Volume", "tTouchTime", "tSensSlider", "tTouchSpeed", "tSpeedSlider", "languageText", "!EscButton");
        Transform shop = Place(gm, canvas, "!ShopPanel");
        Place(gm, shop, "tSelectSkin", "skinName", "DiamondsText");
        // Captions live on a child Text named Label, which lets Find reach the button by caption:
        // "click SELECT" matches buttonSelect through its label.
        Add<Text>("Label", Place(gm, shop, "buttonSelect")).text = "SELECT";
        Add<Text>("Cost", Place(gm, shop, "buttonBuy"));
        Transform gallery = Place(gm, canvas, "!GalleryPanel");
        Place(gm, gallery, "tMyGallery", "NameInGallery", "ScoreInGallery", "DiamondInGallery", "ThemeGallery", "LikesGallery");
        Place(gm, Place(gm, gallery, "!DeleteImagePanel"), "tDeleteImage");
        Place(gm, Place(gm, canvas, "!ControllPanel"), "tControll", "tMenu", "tMovement", "tChat", "tDraw", "tErase", "tSMS");
        Place(gm, Place(gm, canvas, "!EscWindowPanel"), "tExit", "tDisconnect");
        Place(gm, canvas, "!ESCPanel", "!TopPanel", "!DicsonnectedPanel");

        Transform game = Place(gm, canvas, "!GamePanel");
        Place(gm, Place(gm, game, "roomInfo"), "roomName", "roomPlayersHeader", "gVisible", "tgVisible");
        Place(gm, Place(gm, game, "!MinPlayerInfoPanel"), "tInfoStart");
        Place(gm, Place(gm, game, "!ThmPanel"), "Theme", "tTheme");
        Place(gm, Place(gm, game, "!Timer"), "TimerText");
        Place(gm, game, "MSG", "PingView", "BtOpt", "BtChat", "KeyBoardChat", "!CrocChat", "!painterChat", "!LikeButtons");
        Place(gm, Place(gm, game, "!BTS"), "tStartGameBT");
        Add<Text>("Label", Place(gm, game, "!ServerBTChangeTHM")).text = "New theme (T)";
        Place(gm, Place(gm, game, "!PanelWinner"), "Winner", "Painter");
        Place(gm, Place(gm, game, "!PanelNobody"), "NobodyText");
        Place(gm, Place(gm, game, "!PanelLeave"), "Leaver");
        Place(gm, Place(gm, game, "!IventPanel"), "iColorBT");
        Place(gm, Place(gm, game, "!ColorPanel"), "tSelectColor");
        Place(gm, Place(gm, game, "!ClearPanel"), "tBomb");
        Place(gm, Place(gm, game, "!PanelSelectThm"), "selectTheTHM", "BtSelect1", "BtSelect2", "BtSelect3");
        Place(gm, Place(gm, game, "!ScoreFinalPanel"), "scoreFinal");
        Place(gm, Place(gm, game, "!DiamondFinalPanel"), "diamondFinal");
        Place(gm, game, "!UIControll");
        Place(gm, Place(gm, game, "!TutorialPanel"), "tSelectPen", "tForStartPaint", "tSelectErase", "tForStartErase", "tSelectBox", "tForStartBox", "tUndo", "tFinishTutor", "tSkip");
        Place(fm, game, "!RIList");
        gm.tErrorName.text = "This name is already taken";
        // A Button is added to the tSkip object so that click can reach it; its listener swaps the
        // tutorial view back to the menu camera and player before calling BTtoMain.
        Button skip = gm.tSkip.gameObject.AddComponent<Button>();
        skip.onClick.AddListener(() =>
        {
            gm.TutorialPanel.gameObject.SetActive(false);
            gm.PlayerTutor.SetActive(false);
            gm.CamMenu.SetActive(true);
            gm.PlayerMenu.SetActive(true);
            gm.BTtoMain();
        });
        // The help objects have no field-driven Place, so they are made directly as hidden
        // children of GamePanel.
        gm.helpIvent = new[] { Obj("Help1", game, false), Obj("Help2", game, false) };

        // UI events are bound here to GameManager methods; a control left out of this wiring has
        // no handler when it changes.
        gm.Volume.onValueChanged.AddListener(gm.SetMasterVolume);
        gm.tSensSlider.onValueChanged.AddListener(gm.setTSens);
        // The range is set before the listener is attached.
        gm.tSpeedSlider.minValue = 0.1f;
        gm.tSpeedSlider.maxValue = 10;
        gm.tSpeedSlider.onValueChanged.AddListener(gm.setTSpeed);
        gm.cVisible.onValueChanged.AddListener(gm.BTPC);
        gm.gVisible.onValueChanged.AddListener(gm.BTPublic);
        // The dropdown gets its caption Text before its options. Index 0 is Painter and 1 is Croc,
        // and that index is what ChangeMode receives.
        gm.mode.captionText = Add<Text>("Caption", gm.mode.transform);
        gm.mode.options.AddRange(new[] { new Dropdown.OptionData("Painter"), new Dropdown.OptionData("Croc") });
        gm.mode.onValueChanged.AddListener(gm.ChangeMode);
        // One option per CloudRegionCode name, in declaration order, so a dropdown index equals
        // the name's position in the enum.
        gm.region.options.AddRange(Enum.GetNames(typeof(CloudRegionCode)).Select(n => new Dropdown.OptionData(n)));
        gm.region.onValueChanged.AddListener(gm.ChangeRegion);
        gm.menuPlayerName.onEndEdit.AddListener(gm.OnNickChange);
        // The login name field and the tutorial name field share one handler.
        gm.PlayerName.onEndEdit.AddListener(gm.OnNickEditEnd);
        gm.tutorName.onEndEdit.AddListener(gm.OnNickEditEnd);
        gm.tLogInS.onEndEdit.AddListener(gm.OnEndLoginName);
        gm.tPas1S.onEndEdit.AddListener(gm.OnEndLoginPas);
        gm.tlogIn.onEndEdit.AddListener(gm.OnEndRegName);
        gm.tPas1.onEndEdit.AddListener(gm.OnEndPas1);
        gm.tPas2.onEndEdit.AddListener(gm.OnEndPas2);

        // the tutorial canvas
        Transform tutor = Place(gm, main.transform, "!PlayerTutor");
        // The hidden tutorial holds a DrawLocal wired like a player's Draw, on a 48x48 canvas, but
        // with tool size 1 and tSens 0.35.
        DrawLocal local = tutor.gameObject.AddComponent<DrawLocal>();
        local.Plane = Plane("TutorialPlane", tutor, true);
        local.DrawCam = Add<Camera>("TutorialCamera", tutor);
        local.anim_hand = Add<Animator>("Hand", tutor);
        local.animBody = Add<Animator>("Body", tutor);
        local.Tool_Objects = Tools(tutor);
        local.moneta = Obj("Coin", tutor, false);
        local.sizeX = local.sizeY = 48;
        local.Tool_Size = 1;
        local.color = Color.black;
        local.tSens = 0.35f;

        // The room-list entry is handed to Engine.Asset as a factory; inside it the painter image
        // starts active and the croc image inactive, each with a named sprite.
        gm.RoomName = Engine.Asset(() =>
        {
            GameObject item = new GameObject("RoomItem", typeof(Image), typeof(RoomJoiner));
            Add<Text>("Label", item.transform);
            RoomJoiner joiner = item.GetComponent<RoomJoiner>();
            joiner.PainterImage = Obj("PainterImage", item.transform, true, typeof(Image));
            joiner.PainterImage.GetComponent<Image>().sprite = new Sprite { name = "painter" };
            joiner.CrocImage = Obj("CrocImage", item.transform, false, typeof(Image));
            joiner.CrocImage.GetComponent<Image>().sprite = new Sprite { name = "croc" };
            return item;
        });
        fm.FriendUIPrefab = Engine.Asset(() =>
        {
            GameObject item = new GameObject("FriendItem", typeof(PlayerFI));
            item.GetComponent<PlayerFI>().NameText = Add<Text>("FriendName", item.transform);
            item.GetComponent<PlayerFI>().StatusText = Add<Text>("Status", item.transform);
            return item;
        });

        // AudioManager's Awake destroys any later copy, so building Menu again does not stack a
        // second set of audio sources.
        Add<AudioManager>("AudioManager", null);
        MusicManager music = Add<MusicManager>("MusicManager", null);
        music.menuTheme = Clips("menu theme", "last seconds theme");
        music.mainTheme = Clips("round theme 1", "round theme 2");
        Add<apd>("apd", null);
        // Called last so the scene-local objects also exist in the menu scene; AfterGame registers
        // this method on its own.
        SceneObjects();
    }

    // the menu's scene objects that are not kept across scenes
    static void SceneObjects()
    {
        Add<FPS>("FPS", null);
        GameObject gallery = Obj("GalleryPlane", null, true, typeof(MeshRenderer), typeof(GalleryIdentity));
        gallery.GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// A fresh array on each call, so the Game and Croc managers never share one array.
    /// </summary>
    static Color[] Sky() { return new[] { new Color(0.5f, 0.7f, 1f), new Color(1f, 0.8f, 0.6f), new Color(0.6f, 0.9f, 0.7f) }; }

    static void RoomChat()
    {
        GameObject go = Obj("Chat", null, true, typeof(PhotonView));
        // A fixed view id, identical on every device that builds the scene, which is how PUN RPCs
        // address the matching view; it differs from the manager's id 1 in the same scene.
        go.GetComponent<PhotonView>().viewID = 2;
        go.AddComponent<Chat>().Messages = Add<Text>("Messages", go.transform);
    }

    static void Game()
    {
        GameObject go = Obj("LevelManager", null, true, typeof(PhotonView));
        go.GetComponent<PhotonView>().viewID = 1;
        LevelManager lm = go.AddComponent<LevelManager>();
        lm.skyColors = Sky();
        lm.spawnToLobby = Points("LobbySpawn", 12, 0);
        lm.spawnToGame = Points("GameSpawn", 12, 10);
        lm.Planes = Enumerable.Range(0, 12).Select(i => Plane("Plane" + i, null, false)).ToArray();
        foreach (GameObject plane in lm.Planes) plane.GetComponent<MeshCollider>().enabled = false;
        // PlanesTexture and TextPlanes are derived from Planes, so index i in all three refers to
        // the same plane; LobbyPlanesText pairs with LobbyPlanes the same way.
        lm.PlanesTexture = lm.Planes.Select(p => p.GetComponent<MeshRenderer>()).ToArray();
        lm.TextPlanes = lm.Planes.Select(p => Add<Text>("Name", p.transform)).ToArray();
        lm.Lobby4Planes = Obj("Lobby4Planes", null, true);
        lm.LobbyPlanes = Enumerable.Range(0, 4).Select(i => Plane("LobbyPlane" + i, lm.Lobby4Planes.transform, false, typeof(VoitPlane))).ToArray();
        lm.LobbyPlanesText = lm.LobbyPlanes.Select(p => Add<Text>("Name", p.transform)).ToArray();
        lm.WinnerPanel = Obj("WinnerPanel", null, false);
        lm.WinnerPlane = Obj("WinnerPlane", lm.WinnerPanel.transform, true, typeof(MeshRenderer), typeof(VoitPlane));
        lm.WinnerLOGO = Add<Text>("WinnerLOGO", lm.WinnerPanel.transform);
        lm.WinnerText = Add<Text>("WinnerText", lm.WinnerPanel.transform);
        RoomChat();
    }

    static void Croc()
    {
        GameObject go = Obj("CrocManager", null, true, typeof(PhotonView));
        go.GetComponent<PhotonView>().viewID = 1;
        CrocManager cm = go.AddComponent<CrocManager>();
        cm.skyColors = Sky();
        cm.croc = new Texture2D(48, 48) { name = "croc" };
        // Croc uses four spawn points, a single plane active from the start, and a PlaneName text
        // at the root.
        cm.spawnPos = Points("CrocSpawn", 4, 0);
        cm.Plane = Plane("CrocPlane", null, true);
        cm.LIKEPANEL = Obj("LikePanel", null, false);
        cm.PlaneName = Add<Text>("PlaneName", null);
        RoomChat();
    }

    // the player: camera child first, hand and body, the tools, the coin; its skin on the body
    static GameObject PlayerPrefab(int skin)
    {
        // The name matches the prefab name Register gives skin + 1. The Player and Draw components
        // point at each other, and Draw also gets the root's PhotonView and camera.
        GameObject root = new GameObject("Player" + (skin + 1), typeof(PhotonView));
        root.tag = "Player";
        Camera cam = Add<Camera>("Camera", root.transform);
        Player player = root.AddComponent<Player>();
        Draw draw = root.AddComponent<Draw>();
        player.draw = draw;
        draw.p = player;
        draw.pview = root.GetComponent<PhotonView>();
        draw.DrawCam = cam;
        draw.anim_hand = Add<Animator>("Hand", root.transform);
        GameObject body = Obj("Body", root.transform, true, typeof(SkinnedMeshRenderer), typeof(Animator));
        // The material and texture are named after the skin, so skin 1 gives "Pirate", which
        // Describe can show as "picture Pirate 4x4 …".
        body.GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material { name = Skins[skin], mainTexture = new Texture2D(4, 4) { name = Skins[skin] } };
        draw.animBody = body.GetComponent<Animator>();
        draw.Tool_Objects = Tools(root.transform);
        draw.moneta = Obj("Coin", root.transform, false);
        draw.sizeX = draw.sizeY = 48;
        draw.Tool_Size = 2;
        draw.color = Color.black;
        return root;
    }
}
