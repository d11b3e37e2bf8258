/*
 * Drives a single on-screen sheet that shows one minion's stats. The component registers itself as
 * the shared instance and hides its object at start, and SetData later fills the image and text
 * fields from a SheetData.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSheet : MonoBehaviour
{
    public GameObject image;
        public GameObject minionname;
        public GameObject description;
    public GameObject hp;
        public GameObject atkSpeed;
        public GameObject damage;
    public GameObject type;
    public GameObject traits;

    private static CharacterSheet instance;

    public static CharacterSheet Instance
    {
        get { return instance; }
    }

    void Start()
    {
        instance = this;
        gameObject.SetActive( false );
    }

    public void SetData( SheetData data )
    {
        image.GetComponent< Image >().sprite = data.Image;
         minionname.GetComponent< Text >().text = data.Name;
         description.GetComponent< Text >().text = data.Description;
        // Numeric stats arrive as strings and only get a label in front, e.g. HP "12" shows as
        // "hp: 12".
        hp.GetComponent< Text >().text = "hp: " + data.HP;
        atkSpeed.GetComponent< Text >().text = "attack speed: " + data.AtkSpeed;
        damage.GetComponent< Text >().text = "damage: " + data.Damage;
        traits.GetComponent< Text >().text = data.Traits;
    }
}
