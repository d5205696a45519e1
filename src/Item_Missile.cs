/*
 * Declares no members, so everything it does is inherited from Item.
 */
using UnityEngine;

public class Item_Missile : Item
{
}
