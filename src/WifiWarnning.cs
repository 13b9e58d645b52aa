/*
 * Loops a four-bar signal animation while the object is enabled. It restarts from one bar on each
 * OnEnable and stops its coroutine on OnDisable.
 */
using System.Collections;
using UnityEngine;

public class WifiWarnning : MonoBehaviour
{
	public GameObject wifi_1;

	public GameObject wifi_2;

	public GameObject wifi_3;

	public GameObject wifi_4;

	private int animStauts = 1;

	private void OnEnable()
	{
		StartCoroutine(WifiAnim());
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator WifiAnim()
	{
		animStauts = 1;
		wifi_1.SetActive(true);
		wifi_2.SetActive(false);
		wifi_3.SetActive(false);
		wifi_4.SetActive(false);
		while (true)
		{
			// Every 0.35 s one more bar shows. At step 5, default resets to bar one, so a full
			// cycle takes 1.4 s.
			yield return Yielders.GetWaitForSeconds(0.35f);
			animStauts++;
			switch (animStauts)
			{
			case 2:
				wifi_2.SetActive(true);
				break;
			case 3:
				wifi_3.SetActive(true);
				break;
			case 4:
				wifi_4.SetActive(true);
				break;
			default:
				animStauts = 1;
				wifi_2.SetActive(false);
				wifi_3.SetActive(false);
				wifi_4.SetActive(false);
				break;
			}
		}
	}
}
