/*
 * Holds one AudioSource; MainMenu gives it ClickSound's AudioSource.
 */
using UnityEngine;

public class menus : MonoBehaviour
{
    public AudioSource btnClicked;
}
