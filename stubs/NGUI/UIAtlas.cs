// Stands in for NGUI's UIAtlas: an atlas is known by its name; art is not shipped.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
