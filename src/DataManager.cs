using UnityEngine;

/// <summary>
/// Empty component; RewardComponent only looks it up.
/// </summary>
public class DataManager : MonoBehaviour
{
}
