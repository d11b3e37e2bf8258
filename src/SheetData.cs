/*
 * Carries the values a character sheet displays, all as text except the image.
 */
using UnityEngine;

public class SheetData
{
    public Sprite Image;
    public string Name;
    public string Description;
    public string HP;
    public string AtkSpeed;
    public string Damage;
    public string Type;
    public string Traits;
}
