// Stands in for NGUI's UIRect: the common base of widgets and panels.
using UnityEngine;

public class UIRect : MonoBehaviour
{
}
