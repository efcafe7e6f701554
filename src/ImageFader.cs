/*
 * An empty component, added disabled beside Fader's disabled Image.
 */
using UnityEngine;

public class ImageFader : MonoBehaviour { }
