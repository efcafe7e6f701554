/*
 * Makes the first N level buttons clickable, where N is gameData.GetCurrentLevel(); levels must
 * hold at least N entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelInitializer : MonoBehaviour
{
    public levelInfo[] levels;

    // Use this for initialization
    void Start()
    {
        int openLevels = gameData.GetCurrentLevel();
        for (int i = 0; i < openLevels; i++)
        {
            levels[i].GetComponent<Button>().interactable = true;
        }
    }
}
