/*
 * Static store passing the winning player's index from healthManager to winscreenController.
 */
using UnityEngine;

public static class dataHub
{
    private static int winner;

    public static int Winner
    {
        get { return winner; }
        set { winner = value; }
    }
}
