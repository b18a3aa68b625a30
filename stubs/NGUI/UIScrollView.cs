// Stands in for NGUI's UIScrollView: the game only turns dragging on and off (enabled).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
