using UnityEngine;

// all creatures and spells on the actionbar are instantiated when the turn phase is changing to prepare
public class PixelAction : MonoBehaviour
{
    // position of this button on the actionbar
    public int id;

    // the id of creature ot spell which is on this action button
    private int actionID;

    // locks the action if the turn number is under its needed tier
    private GameObject Lock;

    // img of the lock
    static Sprite LockImage;

    // prefab of the unlock particle effect
    private static GameObject unlockEffPrefab;

    // two ugly references to info window
    static GameObject NameGO;

    /// <summary>
    /// These are shared by all buttons and found only once, on the first Awake.
    /// </summary>
    static GameObject ImageGO;

    // name for debug reading
    private string debugName;

    // type of actionbar game object
    public ActionType type;

    // this card becomes playable if turn count is higher than its tier
    private int tier;

    // number of coin for playing this card
    private int playCost;

    // space between buttons on actionbar
    private float buttonSpace = 1.3f;

    // if the card is being dragged around with mouse
    private bool isDragging;

    // start position on the actionbar to return to
    Vector3 originalPos;

    // position of the mouse on screen
    private Vector3 screenSpace;

    // tile on the battlefield in which the card finally gets dropped
    private GameObject target;

    // sheet data being displayed in the info window when hovering a creature card
    SheetData sData;

    // getter setter for action id
    public int AssociatedActionID
    {
        get
        {
            return actionID;
        }
        set
        {
            actionID = value;
            FillData();
        }
    }

    // scales the button and instantiates the lock
    void Awake()
    {
        if (LockImage == null)
        {
            LockImage = Resources.Load<Sprite>("UI/Lock");
        }
        if (unlockEffPrefab == null)
        {
            unlockEffPrefab = Resources.Load<GameObject>("Graphics/Effects/ActionUnlock");
        }
        // buttonSpace is scaled with the button so the spacing matches the shrunken size.
        float size   = 0.45f;
        transform.localScale *= size;
        buttonSpace *= size;

        if (NameGO == null)
        {
            ImageGO = GameObject.Find("Info/Image");
            NameGO = GameObject.Find("Info/Name");
        }
    }

    // removes the lock once the tier is reached
    private void TurnEndEvent()
    {
        // Turn counts start at zero, so tier 1 is open on the first turn; the handler unsubscribes
        // once the lock is gone.
        if (TurnManager.Instance.TurnCount + 1 >= tier)
        {
            Instantiate(unlockEffPrefab, Lock.transform.position, Quaternion.identity);
            TurnManager.Instance.TurnEndEvent -= TurnEndEvent;
            Destroy(Lock);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isDragging)
        {
            RaycastHit hit;
            // Only colliders on the Drop layer count; a creature takes the hit tile and a spell
            // takes the tile's parent terrain object.
            int mask = 1 << LayerMask.NameToLayer("Drop");
            if (Physics.Raycast(transform.position, Vector3.forward, out hit, Mathf.Infinity, mask))
            {
                if (hit.transform.parent.tag == "grid" && type == ActionType.creature)
                {
                    target = hit.transform.gameObject;
                }
                else if (hit.transform.parent.tag == "terrain" && type == ActionType.spell)
                {
                    target = hit.transform.parent.gameObject;
                }
            }
            else
            {
                // Leaving the drop layer clears target, so a release there plays nothing.
                target = null;
            }

        }
    }

    // for first setup this is impotant: tier, id, card description, minion and spell images, ...
    private void FillData()
    {
        TextMesh CostText = transform.Find("Text").gameObject.GetComponent<TextMesh>();
        if (type == ActionType.creature)
        {
            SimpleJSON.JSONNode data = MinionIOManager.Instance.GetDataByID(actionID);
            GetComponent<SpriteRenderer>().sprite = Common.gameManager.minionScroll;
            playCost = data["playCost"].AsInt;
            CostText.text = playCost.ToString();
            transform.Find("Image").gameObject.GetComponent<SpriteRenderer>().sprite =
             Resources.Load<Sprite>("Graphics/UnitPic/" + (string)data["buttonImage"]);
            tier = data["tier"].AsInt;
            sData = new SheetData();
            sData.Image = transform.Find("Image").gameObject.GetComponent<SpriteRenderer>().sprite;

            sData.Name = debugName = (string)data["name"];
            sData.AtkSpeed = (string)data["attackSpeed"];
            sData.Damage = (string)data["dmg"];
            sData.Description = (string)data["description"];
            sData.HP = (string)data["hp"];
            // Each pass overwrites Traits, so only the last trait is kept.
            for (int i = 0; i < data["traits"].Count; i++)
            {
                sData.Traits = data["traits"][i].Value;
            }

            // A lock is created only for creatures whose tier is still in the future, and it
            // subscribes to turn-end events to remove itself.
            if (TurnManager.Instance.TurnCount + 1 < tier)
            {
                Lock = new GameObject();
                Lock.transform.parent        = transform;
                Lock.transform.localPosition = Vector3.zero+Vector3.forward*-0.1f;
                Lock.transform.localScale    = Vector3.one;
                Lock.AddComponent<SpriteRenderer>().sprite = LockImage;
                TurnManager.Instance.TurnEndEvent += TurnEndEvent;
            }
        }
        else if (type == ActionType.spell)
        {
            GetComponent<SpriteRenderer>().sprite =
                Common.gameManager.spellScroll;
            playCost = SpellIOManager.Instance.GetDataByID(actionID)["playCost"].AsInt;
            CostText.text = playCost.ToString();
            transform.Find("Image").gameObject.GetComponent<SpriteRenderer>().sprite =
                Resources.Load<Sprite>("Graphics/SpellPic/" +
                                       (string)SpellIOManager.Instance.GetDataByID(actionID)["buttonImage"]);
            transform.Find("Text/Icon").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("UI/RecourcePics/ManaCrystal");
        }
        // With nine actions this is 5, so buttons 0 to 4 sit in the first row and 5 and up move to
        // a second row, shifted by half a space.
        int half = Mathf.CeilToInt(GeneralSettings.NumberOfActions / 2f);
        if (id >= half)
        {
            float space = (id - half) * buttonSpace + (buttonSpace / 2);
            // The second row adds to the current position, while the first row replaces it, so
            // FillData is meant to run once for these buttons.
            transform.localPosition += new Vector3(space, buttonSpace - 1.5f, 0);
        }
        else
        {
            transform.localPosition = new Vector3(id * buttonSpace , 0, 0);
        }
    }

    // mouse button is down
    void OnMouseDown()
    {
        CameraMove.canMove = false;
        // Creatures can only be picked up while paused, and spells only while not paused.
        if ((!TurnManager.Instance.Paused && type != ActionType.spell) || (TurnManager.Instance.Paused && type == ActionType.spell))
        {
            return;
        }
        if (TurnManager.Instance.TurnCount + 1 < tier)
        {
            Messenger.Message = "You can't play this minion this turn!";
            return;
        }
        originalPos = transform.localPosition;
        screenSpace = Camera.main.WorldToScreenPoint(transform.position);
        GetComponent<SpriteRenderer>().enabled = false;
        transform.Find("Text").gameObject.SetActive(false);
        transform.Find("Shadow").gameObject.SetActive(false);
        GameObject clickSound = new GameObject("ClickSound");
        clickSound.AddComponent<AudioSource>().clip = Resources.Load("Sounds/_UI/Click") as AudioClip;
        clickSound.GetComponent<AudioSource>().Play();
        clickSound.AddComponent<AutoDestroy>();
        DontDestroyOnLoad(clickSound);
        if (type == ActionType.creature)
        {
            CharacterSheet.Instance.SetData(sData);
            NameGO.GetComponent<TextMesh>().text = sData.Name;
            ImageGO.GetComponent<SpriteRenderer>().sprite =sData.Image;
        }
    }

    // mouse button is up
    void OnMouseUp()
    {
        CameraMove.canMove = true;
        // The same phase and tier checks are repeated so a release that was refused on mouse-down
        // does not play anything.
        if (AssociatedActionID == 0 || (!TurnManager.Instance.Paused && type != ActionType.spell) || (TurnManager.Instance.Paused && type == ActionType.spell))
        {
            // A card picked up before the phase changed still goes back to the bar.
            if (!GetComponent<SpriteRenderer>().enabled)
            {
                isDragging = false;
                ReturnToActionBar();
            }
            return; 
        }
        if (TurnManager.Instance.TurnCount + 1 < tier)
        {
            return;
        }
        isDragging = false;
        // Cost is checked against coin for creatures and mana for spells; the card always returns
        // to the bar afterwards.
        if (target != null && playCost <= Common.player.Coin && type == ActionType.creature)
        {
            AddToGrid();
        }
        else if (target != null && playCost <= Common.player.Mana && type == ActionType.spell)
        {
            CastSpell();
        }
        ReturnToActionBar();

    }

    // add a minion to the tile
    private void AddToGrid()
    {
        // AddToGrid checks again for a grid element and the paused phase before charging coin.
        if (target.GetComponent<GridElement>() == null || TurnManager.Instance.Paused == false)
        {
            return;
        }
        Common.player.Coin -= playCost;
        target.GetComponent<GridElement>().AddMinion(actionID, transform.Find("Image").gameObject.GetComponent<SpriteRenderer>().sprite);
    }

    // sends the card back to the action bar
    private void ReturnToActionBar()
    {
        transform.localPosition = originalPos;
        GetComponent<SpriteRenderer>().enabled = true;
        transform.Find("Text").gameObject.SetActive(true);
        transform.Find("Shadow").gameObject.SetActive(true);
    }

    // mouse is dragging the card
    void OnMouseDrag()
    {
        if ((!TurnManager.Instance.Paused && type != ActionType.spell) || (TurnManager.Instance.Paused && type == ActionType.spell))
        {
            return;
        }
        if (TurnManager.Instance.TurnCount + 1 < tier)
        {
            return;
        }
        isDragging = true;
        Vector3 cursor = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
        Vector3 objPos = Camera.main.ScreenToWorldPoint(cursor);
        transform.position = objPos;
    }

    // add a minion to the target tile
    private void SummonCreature()
    {
        int lane = target.GetComponent<Tile>().lane;
        Common.gameManager.AddMinion(lane, actionID, Owner.player);
        Common.player.Coin -= playCost;
        GameObject summoningClone = Instantiate(gameObject);
        summoningClone.transform.position = transform.position;
        summoningClone.transform.localScale = transform.lossyScale;
    }

    // adding a spell on the battlefield
    private bool CastSpell()
    {
        Tile tile      = target.GetComponent<Tile>();
        var data       = SpellIOManager.Instance.GetDataByID(actionID);
        GameObject loaded   = Resources.Load("Prefabs/Spells/" + (string)data["model"]) as GameObject;
        GameObject spell    = Instantiate(loaded, tile.transform.position, Quaternion.identity);
        // The z value of -3 puts the spell in front of the tiles.
        spell.transform.position = new Vector3(spell.transform.position.x, spell.transform.position.y, -3);
        var c                    = spell.AddComponent<PixelSpell>();
        c.castedOnTile           = (tile).gameObject;
        // Init runs the whole spell at once, so castedOnTile must be set first; mana is charged
        // after the cast.
        c.Init(actionID);
        Common.player.Mana -= playCost;
        return true;
    }

    // unsubscribing event
    void OnDestroy()
    {
        TurnManager.Instance.TurnEndEvent -= TurnEndEvent;
    }
}
