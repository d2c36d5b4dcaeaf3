/*
 * Scene component whose Start and Update callbacks do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelMapScript : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
