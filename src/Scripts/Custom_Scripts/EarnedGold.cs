/*
 * Flies a gold-amount label from a start point to the object named "Gold", then adds that amount
 * to the player's gold and plays the earn animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EarnedGold : MonoBehaviour
{
    public Text GoldTxt;
    public Animator MyGoldAnim;
    private Vector3 endPos;

    void Awake()
    {
        endPos = GameObject.Find("Gold").transform.position;
    }

    public void StartAnimation(Vector3 startingPos ,int damage)
    {
        GoldTxt.text = damage.ToString();
        StartCoroutine(move(startingPos, damage));
    }

    IEnumerator move(Vector3 startPos, int GoldToGet)
    {
        float step = 0;
        // step grows by 0.5 per second, so the flight takes about two seconds; Slerp treats
        // positions as vectors from the origin, so the path curves.
        while (step < 1)
        {
            step += Time.deltaTime * 0.5f;
            transform.position = Vector3.Slerp(startPos, endPos, step);
            yield return null;
        }
        PlayerStats.ZLATO += GoldToGet;
        // The trigger is skipped while the earn animation is already playing.
        if (!MyGoldAnim.GetCurrentAnimatorStateInfo(0).IsName("EarnGoldAnim"))
        {
            MyGoldAnim.SetTrigger("EarnGold");
        }
        yield return null;
        gameObject.SetActive(false);
    }

}
