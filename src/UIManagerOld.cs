/*
 * An empty component; adding it to an object does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManagerOld : MonoBehaviour
{
}
