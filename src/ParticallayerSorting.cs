using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Empty placeholder component.
/// </summary>
public class ParticallayerSorting : MonoBehaviour
{
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }
}
