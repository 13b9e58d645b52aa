/*
 * Plays a set of star animations one after another in a random order, looping while the component
 * runs. All stars start hidden and are hidden again on disable. Each pass shuffles the order, then
 * shows and plays each star and waits that star's own interval before the next.
 */
using System.Collections;
using UnityEngine;

public class StarAnimControl : MonoBehaviour
{
    public Animation[] starAnim;
    /// <summary>
    /// Indexed the same way as starAnim, so it needs at least as many entries as there are stars.
    /// </summary>
    public float[] interval;

    private void Awake()
    {
        AllHide();
    }

    private void OnDisable()
    {
        AllHide();
    }

    private void OnEnable()
    {
        StartCoroutine("_PlayAnim");
    }

    void AllHide()
    {
        for (int i = 0; i < starAnim.Length; i++)
        {
            starAnim[i].gameObject.SetActive(false);
        }
    }

    public void PlayAnim()
    {
        // Stopping by name first keeps only one loop running when the animation is restarted.
        StopCoroutine("_PlayAnim");
        StartCoroutine("_PlayAnim");
    }

    IEnumerator _PlayAnim()
    {
        int cnt = starAnim.Length;
        int[] idx = new int[cnt];
        for (int i = 0; i < cnt; i++)
        {
            idx[i] = i;
        }

        //Random the play order
        for (int i = 0; i < cnt; i++)
        {
            // Swaps each slot with a random one, possibly itself, giving a new order on every
            // pass.
            int switchIdx = Random.Range(0, cnt);
            int temp = idx[i];
            idx[i] = idx[switchIdx];
            idx[switchIdx] = temp;
        }

        for (int i = 0; i < cnt; i++)
        {
            int chooseIdx = idx[i];
            starAnim[chooseIdx].gameObject.SetActive(true);
            starAnim[chooseIdx].Play();
            // The wait uses the chosen star's index, not its position in the shuffled order.
            yield return Yielders.GetWaitForSeconds(interval[chooseIdx]);
        }

        // Starts a new pass with a fresh shuffle; stars shown earlier stay active until AllHide
        // runs.
        StartCoroutine("_PlayAnim");
    }
}
