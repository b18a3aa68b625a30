// Stands in for NGUI's UIWidgetContainer: the base of controls built from widgets.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
