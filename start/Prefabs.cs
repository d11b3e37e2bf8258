/*
 * Registers a builder function for each Resources path the game scripts load, so a load of that
 * path yields an object with the child names and components those scripts look up. Register has to
 * run before any scene is built; Host.Start calls it ahead of Scenes.Register, and the Game scene
 * reads the GridSlot prefab registered here. Builders assemble objects through Scenes.Make and
 * Scenes.Label. Minion model paths are not listed by hand but read from the minion data table, one
 * per minion id.
 */
using UnityEngine;

/// <summary>
/// The prefabs that the scripts load by Resources path, built once as assets with the structure
/// the scripts expect. Every other path is art and stays a blank placeholder.
/// </summary>
public static class Prefabs
{
    public static void Register()
    {
        Engine.RegisterPrefab("Prefabs/UI/ActionButton", ActionButton);
        // Both end screens share one builder and differ only in the object name and the label
        // text.
        Engine.RegisterPrefab("Prefabs/UI/EndScreen", () => EndScreen("EndScreen", "You won!"));
        Engine.RegisterPrefab("Prefabs/UI/EndScreenLose", () => EndScreen("EndScreenLose", "You lost!"));
        Engine.RegisterPrefab("Prefabs/UI/GridSlot", GridSlot);
        Engine.RegisterPrefab("Prefabs/Minion/hpBar", HPBar);
        Engine.RegisterPrefab("Prefabs/Terrain/Tile", Tile);
        Engine.RegisterPrefab("Prefabs/Objects/Tower_Prefab", Tower);
        Engine.RegisterPrefab("Prefabs/Objects/ManaCrystal_Prefab", () => Collectible("ManaCrystal_Prefab"));
        Engine.RegisterPrefab("Prefabs/Objects/Gold_Prefab", () => Collectible("Gold_Prefab"));
        Engine.RegisterPrefab("Graphics/Effects/DeathEffect_Prefab", Corpse);
        Engine.RegisterPrefab("Prefabs/MenuMusic", MenuMusic);
        // Ids run from 1 through DataCount inclusive. For a model value such as "Minions/Orc", the
        // path "Prefabs/Minions/Orc" is registered and the object is named "Orc".
        for (int id = 1; id <= MinionIOManager.Instance.DataCount; id++)
        {
            string model = MinionIOManager.Instance.GetDataByID(id)["model"];
            // The lambda captures model, which is declared inside the loop body, so each
            // registration keeps its own string. With no slash, LastIndexOf gives -1, and
            // Substring(0) keeps the whole value.
            Engine.RegisterPrefab("Prefabs/" + model, () => MinionModel(model.Substring(model.LastIndexOf('/') + 1)));
        }
    }

    static GameObject ActionButton()
    {
        GameObject button = Scenes.Make("ActionButton");
        button.AddComponent<SpriteRenderer>();
        // Text sits half a unit right of and below the button. Icon is a child of Text, not of the
        // button.
        GameObject text = Scenes.Label("Text", button, "", 0.5f, -0.5f);
        Scenes.Make("Icon", text, -0.3f).AddComponent<SpriteRenderer>();
        // Image is offset towards the camera (negative z) and Shadow away from it, so the image
        // draws over its shadow.
        Scenes.Make("Image", button, 0, 0, -0.05f).AddComponent<SpriteRenderer>();
        Scenes.Make("Shadow", button, 0, 0, 0.05f).AddComponent<SpriteRenderer>();
        button.AddComponent<PixelAction>();
        return button;
    }

    static GameObject EndScreen(string name, string text)
    {
        GameObject screen = Scenes.Make(name);
        Scenes.Label("Text", screen, text);
        screen.AddComponent<EndScript>();
        return screen;
    }

    static GameObject GridSlot()
    {
        GameObject slot = Scenes.Make("GridSlot");
        // The Drop layer and the 0.35-unit box collider make the slot a drop target. Its own
        // sprite starts hidden and the Effect child starts inactive; GridElement gets that child
        // through its effect field.
        slot.layer = LayerMask.NameToLayer("Drop");
        slot.AddComponent<SpriteRenderer>().enabled = false;
        Scenes.Make("Image", slot, 0, 0, -0.01f).AddComponent<SpriteRenderer>();
        GameObject effect = Scenes.Make("Effect", slot);
        effect.SetActive(false);
        slot.AddComponent<BoxCollider>().size = new Vector3(0.35f, 0.35f, 1);
        GridElement element = slot.AddComponent<GridElement>();
        element.effect = effect;
        element.slotInsertEffect = Resources.Load<GameObject>("Graphics/Effects/SlotInsertEffect");
        return slot;
    }

    static GameObject HPBar()
    {
        GameObject bar = Scenes.Make("hpBar");
        GameObject actual = Scenes.Make("hp_actual", bar);
        actual.AddComponent<SpriteRenderer>();
        // The visible bar is the hp_actual child, stretched threefold along x. The root hpBar only
        // groups it.
        actual.transform.localScale = new Vector3(3, 1, 1);
        return bar;
    }

    static GameObject Tile()
    {
        GameObject tile = Scenes.Make("Tile");
        // The tag marks the whole tile as terrain. Drops are caught by the collider on the Ground
        // child, which is on the Drop layer.
        tile.tag = "terrain";
        tile.AddComponent<Tile>();
        GameObject ground = Scenes.Make("Ground", tile);
        ground.layer = LayerMask.NameToLayer("Drop");
        ground.AddComponent<BoxCollider>().size = new Vector3(6.2f, 6.2f, 1);
        return tile;
    }

    static GameObject Tower()
    {
        GameObject tower = Scenes.Make("Tower_Prefab");
        tower.AddComponent<MeshRenderer>();
        // Index i loads Tower_Damage followed by i, so the array holds Tower_Damage0 through
        // Tower_Damage4 in that order.
        var damageStates = new Texture[5];
        for (int i = 0; i < damageStates.Length; i++)
        {
            damageStates[i] = Resources.Load<Texture>("Graphics/Buildings/Tower_Damage" + i);
        }
        tower.AddComponent<DamageStates>().damageStates = damageStates;
        Scenes.Make("Flag", tower, 0, 2).AddComponent<SpriteRenderer>();
        return tower;
    }

    static GameObject Collectible(string name)
    {
        GameObject collectible = Scenes.Make(name);
        // Gold and mana crystals share this builder. Only the root name differs, and each gets an
        // Object child whose Animation has an Appear clip.
        Scenes.Make("Object", collectible).AddComponent<Animation>().AddClip("Appear");
        return collectible;
    }

    static GameObject Corpse()
    {
        GameObject corpse = Scenes.Make("DeathEffect_Prefab");
        // Whatever is spawned from the death-effect path carries a DeadMinion component, so that
        // effect object is also the corpse.
        corpse.AddComponent<DeadMinion>();
        return corpse;
    }

    static GameObject MenuMusic()
    {
        GameObject music = Scenes.Make("MenuMusic");
        music.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/Music/Menu");
        music.AddComponent<MenuMusic>();
        return music;
    }

    static GameObject MinionModel(string name)
    {
        GameObject model = Scenes.Make(name);
        Animation animation = model.AddComponent<Animation>();
        // The model's Animation has three clips, named move, idle and attack.
        animation.AddClip("move");
        animation.AddClip("idle");
        animation.AddClip("attack");
        MinionSounds sounds = model.AddComponent<MinionSounds>();
        // Each sound array holds a single clip, loaded from Sounds/Minions/ by the model name plus
        // an event suffix such as _Attack.
        sounds.attackSounds = new[] { Resources.Load<AudioClip>("Sounds/Minions/" + name + "_Attack") };
        sounds.summonSounds = new[] { Resources.Load<AudioClip>("Sounds/Minions/" + name + "_Summon") };
        sounds.deathSounds = new[] { Resources.Load<AudioClip>("Sounds/Minions/" + name + "_Death") };
        sounds.reaciveDamageSounds = new[] { Resources.Load<AudioClip>("Sounds/Minions/" + name + "_Hit") };
        sounds.selectionSounds = new[] { Resources.Load<AudioClip>("Sounds/Minions/" + name + "_Select") };
        return model;
    }
}
