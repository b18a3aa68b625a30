using System.Collections.Generic;
using UnityEngine;

/// <summary> 飾りの一覧 (番号順、decorationList[0] が飾り1) </summary>
public class DecorationManager : MonoBehaviour
{
	public List<FurnitureManager> decorationList = new List<FurnitureManager>();
}
