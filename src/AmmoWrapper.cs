/*
 * Plain holder pairing an ammo type name with an amount.
 */
using UnityEngine;

public class AmmoWrapper
{
    public string ammoType;
    public int ammoAmount;
}
