/*
 * Toggles the linked character sheet object on or off with each mouse release over this object.
 */
using UnityEngine;

public class ShowCharacterSheet : MonoBehaviour
{
    public GameObject characterSheet;

    public int minionID;

    void OnMouseUp()
    {
        if ( characterSheet.activeInHierarchy )
        {
            characterSheet.SetActive( false );
        }
        else
        {
            characterSheet.SetActive( true );
        }
    }
}
