using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// An intermediate scene that loads Gameplay as soon as it starts.
/// </summary>
public class loadingScene : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        SceneManager.LoadSceneAsync("Gameplay");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
