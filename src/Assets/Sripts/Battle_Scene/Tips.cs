/*
 * Shows one tip, chosen at random from TipsList, in TipsTxt when the object starts; the integer
 * Random.Range excludes its upper bound, so every index it gives is valid.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour
{
	public Text TipsTxt;
	public string[] TipsList;

	private void Start()
	{
		TipsTxt.text = TipsList[Random.Range(0, TipsList.Length)];
	}
}
