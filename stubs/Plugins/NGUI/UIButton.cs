// Stand-in for NGUI's UIButton: a click runs its onClick delegates (in a prefab: target and methodName).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { EventDelegate.Execute(onClick); }
}
