/*
 * Declares the boss kinds as an enum of five values, with no other code.
 */
using UnityEngine;

public enum BOSSTYPE
{
    PLANT,
    SPIDER,
    SLIME,
    JELLY,
    FINAL

}
