using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// A level-select button that loads its level through LoadingScene.
/// </summary>
public class levelInfo : MonoBehaviour
{

    public GameObject openState;
    public GameObject closedState;

    public int levelNumb;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartGame()
    {
        FindObjectOfType<menus>().btnClicked.Play();
        LevelSelection.LevelSelect = levelNumb;
        SceneManager.LoadSceneAsync("LoadingScene");
    }
}
