/*
 * Finds a DataManager in the scene at Start; GiveReward has no body, so calling it changes
 * nothing.
 */
using UnityEngine;

public class RewardComponent : MonoBehaviour
{


    private DataManager dm;
    private GamePiece piece;
    private Grid gd;
    public int IncreaseBird = 1;

    // Use this for initialization
    void Start()

    {
        dm = FindObjectOfType<DataManager>();

    }

    public void GiveReward()

    {
    }

   
}
