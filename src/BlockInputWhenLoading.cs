using System.Collections;
using UnityEngine;

/// <summary>
/// Ignores NGUI input for the first second after this object starts, by disabling its UICamera in
/// Awake and enabling it again from a delayed Start.
/// </summary>
public class BlockInputWhenLoading : MonoBehaviour
{
	public UICamera uiCamera;
	private void Awake()
	{
        if (uiCamera == null)
        {
            uiCamera = GetComponent<UICamera>();
        }
		uiCamera.enabled = false;
	}
	private IEnumerator Start()
	{
		yield return (Yielders.GetWaitForSeconds(1f));
		uiCamera.enabled = true;
	}
}
