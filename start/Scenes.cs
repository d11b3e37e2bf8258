/*
 * Registers one builder per scene and provides the object-making helpers that this class and
 * Prefabs both use. Each builder creates a tagged main camera first, then the named objects, and
 * fills in the component references that tie them together. Private serialized fields are filled
 * by reflection through Serialized. Host.Start calls Register after Prefabs.Register, so every
 * prefab path is known before any scene builds, and the Game scene depends on that.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The six scenes, built in code: just the objects that the scripts look up or bind, wired as the
/// editor would, in an order whose Awake works. Registered in build order, MainMenu first.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Each scene's build index comes from its place in this list. Host.Start loads index 0, so
        // reordering these lines changes which scene opens and shifts every later index.
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("FactionSelector", FactionSelector);
        Engine.RegisterScene("MissionSelector", MissionSelector);
        Engine.RegisterScene("Shop", Shop);
        Engine.RegisterScene("Game", Game);
        Engine.RegisterScene("ads", Ads);
    }

    /// <summary>A new object, under parent if given, at a local position.</summary>
    public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // Without a parent the object is a root, and the local position set below is also its
        // world position.
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Label(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<TextMesh>().text = text;
        return go;
    }

    /// <summary>
    /// UIText uses the UI Text component, while Label uses TextMesh. Host.Look reads both kinds.
    /// </summary>
    static GameObject UIText(string name, GameObject parent, string text = "", float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<Text>().text = text;
        return go;
    }

    static GameObject MenuButton(string name, MainButtons.ButtonType type, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<MainButtons>().type = type;
        return go;
    }

    static GameObject UIButton(string name, GameObject parent, float x, float y, System.Action onClick)
    {
        GameObject go = Make(name, parent, x, y);
        // The lambda calls onClick when the button is clicked. Host.Click invokes onClick only
        // while the Button component is enabled.
        go.AddComponent<Button>().onClick.AddListener(() => onClick());
        return go;
    }

    /// <summary>Sets a [SerializeField] private field, as the editor does.</summary>
    static void Serialized(object target, string field, object value)
    {
        // The field is looked up by name among non-public instance fields of the runtime type. If
        // the name is wrong, GetField returns null and SetValue throws, so a renamed field fails
        // when the scene loads.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject MainCamera(float x = 0, float y = 0)
    {
        GameObject go = Make("Main Camera", null, x, y, -10);
        // The MainCamera tag is what lets Camera.main find this object. Host.ScreenPoint uses
        // Camera.main to turn object positions into mouse coordinates, and without it every click
        // lands at the screen centre.
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        return go;
    }

    static void MainMenu()
    {
        MainCamera();
        GameObject canvas = Make("Canvas");
        GameObject ruby = UIText("Ruby", canvas, "", 20, 15);
        // The Canvas only acts as a parent. MainMenu gets the Ruby text object through its ruby
        // field.
        Make("MainMenu").AddComponent<MainMenu>().ruby = ruby;

        GameObject newGameType = Make("Panel_newgameType", null, 0, -4);
        MenuButton("newgame", MainButtons.ButtonType.newgame, newGameType, -5);
        MenuButton("Mission", MainButtons.ButtonType.Mission, newGameType, 5);

        GameObject settings = Make("Panel_Settings", null, 0, -4);
        GameObject mute = MenuButton("mute", MainButtons.ButtonType.mute, settings, 0, 3);
        Label("Text", mute, "Mute");
        GameObject smackTalk = MenuButton("smackTalkSetting", MainButtons.ButtonType.smackTalkSetting, settings, 0, -1);
        Label("Text", smackTalk, "Enable SmackTalk");
        // ClosePopUp is nested three levels down, so its Host path is
        // Panel_Settings/Window/Buttons/ClosePopUp.
        MenuButton("ClosePopUp", MainButtons.ButtonType.ClosePopUp, Make("Buttons", Make("Window", settings)), 8, 5);
        SettingMenu settingMenu = settings.AddComponent<SettingMenu>();
        settingMenu.muteButton = mute;
        settingMenu.SmackTalkButton = smackTalk;

        // GameObject.Find skips inactive objects, so the dialog button's dialog field is how this
        // inactive Dialog is reached.
        GameObject dialog = Label("Dialog", null, "Drag minions onto the grid, start the turn, and send ten to the far end to win.", 0, 8);
        dialog.SetActive(false);
        MenuButton("GameSelection", MainButtons.ButtonType.GameSelection, null, 0, 4);
        MenuButton("settings", MainButtons.ButtonType.settings, null, 0, -8);
        MenuButton("shop", MainButtons.ButtonType.shop, null, -10, -8);
        MenuButton("exit", MainButtons.ButtonType.exit, null, 10, -8);
        MenuButton("facebuke", MainButtons.ButtonType.facebuke, null, 25, -15);
        MenuButton("dialog", MainButtons.ButtonType.dialog, null, -25, -15).GetComponent<MainButtons>().dialog = dialog;
    }

    static void FactionSelector()
    {
        MainCamera();
        // The description text is nested as Canvas/DescBG/Text and is handed to FactionSelection
        // as selectedDescription.
        GameObject description = UIText("Text", Make("DescBG", Make("Canvas"), 0, -12), "Drag three factions in the slots above to play with them");
        GameObject selection = Make("FactionSelection");
        var buttons = new GameObject[3];
        // Index i places Faction(i+1) at x = -10 + 10i, y -4, giving -10, 0 and 10, and places the
        // root-level Slot(i+1) at the same x with y 8. The slots are not children of
        // FactionSelection.
        for (int i = 0; i < 3; i++)
        {
            buttons[i] = Make("Faction" + (i + 1), selection, -10 + 10 * i, -4);
            buttons[i].AddComponent<SpriteRenderer>();
            Make("Image", buttons[i]).AddComponent<SpriteRenderer>();
            buttons[i].AddComponent<FactionButton>();

            GameObject slot = Make("Slot" + (i + 1), null, -10 + 10 * i, 8);
            slot.layer = LayerMask.NameToLayer("Drop");
            slot.AddComponent<BoxCollider>().size = new Vector3(6, 6, 1);
            Make("Image", slot).AddComponent<SpriteRenderer>();
        }
        GameObject start = Make("StartButton", selection, 0, -16);
        start.AddComponent<StarButton>();
        // FactionSelection is added only after its three buttons and the start button exist, and
        // its fields are set right after.
        FactionSelection factionSelection = selection.AddComponent<FactionSelection>();
        factionSelection.factionButtons = buttons;
        factionSelection.startButton = start;
        factionSelection.selectedDescription = description;

        Make("prev", null, -20, -4).AddComponent<PrevNextFactionSelect>().buttonType = PrevNextFactionSelect.ButtonTypeSFaction.prev;
        Make("next", null, 20, -4).AddComponent<PrevNextFactionSelect>().buttonType = PrevNextFactionSelect.ButtonTypeSFaction.next;
        MenuButton("menu", MainButtons.ButtonType.menu, null, -28, 15);
    }

    static void MissionSelector()
    {
        MainCamera();
        for (int id = 1; id <= 6; id++)
        {
            // Region id places the region at x = -25 + 10(id - 1), so the six regions sit at -25
            // through 25. Quest q sits at local y = 6 - 4q, which gives 2, -2 and -6.
            GameObject region = Make("Mission" + id, null, -25 + 10 * (id - 1), 0);
            Make("Lock", region);
            for (int q = 1; q <= 3; q++)
            {
                GameObject questObject = Make("Quest" + q, region, 0, 6 - 4 * q);
                // Host's Mouse ignores an object whose colliders are all disabled, so a quest
                // takes no click until its collider is enabled.
                questObject.AddComponent<BoxCollider>().enabled = false;
                questObject.AddComponent<MeshRenderer>();
                Quest quest = questObject.AddComponent<Quest>();
                // missionID is set to the quest index 1 to 3, not the region id. The region id
                // goes to MissionMapElement.ID.
                quest.missionID = q;
                quest.completedImage = Resources.Load<Texture>("Graphics/Map/QuestCompleted");
                quest.selectEffect = Resources.Load<GameObject>("Graphics/Effects/QuestSelect");
            }
            region.AddComponent<MissionMapElement>().ID = id;
        }
        Make("UnlockQuest", null, 0, -12).AddComponent<UnlockQuest>().unlockEffect = Resources.Load<GameObject>("Graphics/Effects/UnlockEffect");
        Make("StartQuest", null, 0, -12).AddComponent<StartQuest>();
        Label("Message", null, "", 0, 14);
        MenuButton("menu", MainButtons.ButtonType.menu, null, -28, 15);
    }

    static void Shop()
    {
        MainCamera();
        GameObject shopObject = Make("Shop");
        // The item template is built through Engine.BuildAsset and handed to Shop as
        // shopItemPrefab. Its name, price and Picture children are what the item's text and image
        // go into.
        GameObject itemPrefab = Engine.BuildAsset(() =>
        {
            GameObject item = Make("ShopItem");
            Label("name", item, "", 0, 3);
            Label("price", item, "", 0, -3);
            Make("Picture", item).AddComponent<SpriteRenderer>();
            item.AddComponent<BoxCollider>().size = new Vector3(7, 7, 1);
            return item;
        });
        GameObject holder = Make("ItemHolder", shopObject, -8, 2);
        GameObject coinText = Label("CoinText", shopObject, "", 20, 15);
        GameObject message = Label("Message", shopObject, "", 0, 12);

        // PopUp sits at z -1 and is switched off only after its children and ShopPopUp fields are
        // set.
        GameObject popUp = Make("PopUp", null, 0, 0, -1);
        ShopPopUp preview = popUp.AddComponent<ShopPopUp>();
        preview.FactionName = Label("FactionName", popUp, "", 0, 9);
        preview.Description = UIText("Description", popUp, "", 0, 6);
        preview.MinionSlot = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            preview.MinionSlot[i] = Make("Minion" + (i + 1), popUp, -8 + 8 * i, 1);
            preview.MinionSlot[i].AddComponent<SpriteRenderer>();
        }
        preview.Spell = Make("Spell", popUp, -4, -4);
        preview.Spell.AddComponent<SpriteRenderer>();
        preview.Building = Make("Building", popUp, 4, -4);
        preview.Building.AddComponent<SpriteRenderer>();
        // These lambdas read Common.shop when clicked, so they depend on the Shop component having
        // stored itself there.
        preview.purchaseButton = UIButton("Purchase", popUp, -5, -10, () => Common.shop.activeShopItem.Buy());
        UIButton("Close", popUp, 10, 9, () =>
        {
            // Closing hides the pop-up and reactivates every object in Shop.soldeffects.
            popUp.SetActive(false);
            foreach (GameObject sold in Common.shop.soldeffects)
            {
                sold.SetActive(true);
            }
        });
        popUp.SetActive(false);

        Shop shop = shopObject.AddComponent<Shop>();
        shop.shopItemPrefab = itemPrefab;
        shop.itemHolder = holder;
        shop.CoinText = coinText;
        shop.popUp = popUp;
        // message is a private serialized field on Shop, so it is set by reflection rather than by
        // plain assignment.
        Serialized(shop, "message", message);

        // The page buttons only write Page minus or plus one. Any range check belongs to the Page
        // property.
        UIButton("PageBack", null, -20, -12, () => Common.shop.Page = Common.shop.Page - 1);
        UIButton("PageForward", null, 20, -12, () => Common.shop.Page = Common.shop.Page + 1);
        MenuButton("menu", MainButtons.ButtonType.menu, null, -28, 15);
    }

    static void Game()
    {
        GameObject camera = MainCamera();
        TurnManager turnManager = Make("TurnManager").AddComponent<TurnManager>();
        // ActionBar and SpellBar are camera children at the same local spot, so both follow the
        // camera.
        turnManager.actionBar = Make("ActionBar", camera, -14, -15, 5);
        turnManager.spellBar = Make("SpellBar", camera, -14, -15, 5);

        GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.summonEffect = Resources.Load<GameObject>("Graphics/Effects/SummonEffect");
        gameManager.minionScroll = Resources.Load<Sprite>("UI/MinionScroll");
        gameManager.spellScroll = Resources.Load<Sprite>("UI/SpellScroll");

        Make("PixelTerrain").AddComponent<PixelTerrain>();
        // bottom, MinionGenerator and MinionTemp carry no component and serve only as named
        // objects.
        Make("bottom", null, 0, -12);
        Make("MinionGenerator");
        Make("MinionTemp");

        // Point holds the player and enemy flag Images at x -4 and 4, 16 units above the camera
        // centre.
        GameObject point = Make("Point", camera, 0, 16, 5);
        Make("PlayerFlag", point, -4).AddComponent<Image>();
        Make("EnemyFlag", point, 4).AddComponent<Image>();

        GameObject sheet = Make("CharacterSheet", camera, 18, 0, 5);
        Make("Image", sheet, 0, 8).AddComponent<Image>();
        CharacterSheet characterSheet = sheet.AddComponent<CharacterSheet>();
        // transform.Find returns the Image child made two lines earlier, before CharacterSheet was
        // added.
        characterSheet.image = sheet.transform.Find("Image").gameObject;
        characterSheet.minionname = UIText("Name", sheet, "", 0, 5);
        characterSheet.description = UIText("Description", sheet, "", 0, 3);
        characterSheet.hp = UIText("HP", sheet, "", 0, 1);
        characterSheet.atkSpeed = UIText("AttackSpeed", sheet, "", 0, -1);
        characterSheet.damage = UIText("Damage", sheet, "", 0, -3);
        characterSheet.type = UIText("Type", sheet, "", 0, -5);
        characterSheet.traits = UIText("Traits", sheet, "", 0, -7);

        GameObject info = Make("Info", camera, 26, -14, 5);
        Make("Image", info).AddComponent<SpriteRenderer>();
        Label("Name", info, "", 0, -2);
        info.AddComponent<ShowCharacterSheet>().characterSheet = sheet;

        GameObject messenger = Make("Messenger", camera, 0, 10, 5);
        UIText("Text", messenger);
        Make("bg", messenger);
        // Messenger gets its Text and bg children before the component itself is added.
        messenger.AddComponent<Messenger>();

        GameObject minionInformation = Make("MinionInformation", camera, 0, 12, 5);
        minionInformation.AddComponent<Text>();
        minionInformation.AddComponent<MinionInformation>();

        Make("StartTurn", camera, 20, -15, 5).AddComponent<StartTurn>();

        GameObject book = Make("Spellbook");
        Animation open = book.AddComponent<Animation>();
        open.AddClip("open");
        open.clip = "open";
        // The Animation plays its open clip by itself. The 30-by-24 box collider lets the book
        // take mouse input through Host.
        open.playAutomatically = true;
        book.AddComponent<BoxCollider>().size = new Vector3(30, 24, 1);
        GameObject grid = Make("GridDisplay", book, 12, 8, -1);
        grid.tag = "grid";
        GridDisplay gridDisplay = grid.AddComponent<GridDisplay>();
        // This load returns the GridSlot builder registered by Prefabs, so Prefabs.Register must
        // have run first.
        gridDisplay.slot = Resources.Load<GameObject>("Prefabs/UI/GridSlot");
        gridDisplay.spellbook = book;
        camera.AddComponent<CameraMove>().book = book;

        // These names match the strings PlayerBase.ShowOnCounter finds, so renaming them stops the
        // player's coin and mana from showing.
        Counter("CoinCounter", camera, -28);
        Counter("ManaCounter", camera, -20);
        Make("Music").AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/Music/Battle");
        MenuButton("menu", MainButtons.ButtonType.menu, camera, -28, 15);
    }

    static void Counter(string name, GameObject parent, float x)
    {
        GameObject counter = Label(name, parent, "", x, 15);
        // Label takes no z, so the counter is moved 5 forward afterwards to match the other camera
        // children at local z 5.
        counter.transform.localPosition += new Vector3(0, 0, 5);
        Label("Shadow", counter, "");
        // TextShadow is added after its Shadow child exists.
        counter.AddComponent<TextShadow>();
    }

    static void Ads()
    {
        MainCamera();
        Make("AdManager").AddComponent<AdManager>();
    }
}
