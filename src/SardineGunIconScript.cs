/*
 * Animates a sardine icon by switching its muzzle between two flap images every 0.1 s. After each
 * cycle it ends on a random one of them and starts a fresh copy of the coroutine, so the flapping
 * loops indefinitely.
 */
using UnityEngine;
using System.Collections;

public class SardineGunIconScript : MonoBehaviour {

	public GameObject Muzzle;

	void Start () {
		StartCoroutine(FlapTheSardine());
	}
	
	void Update () {

	}

	IEnumerator FlapTheSardine () {
		yield return new WaitForSeconds(0.1f);
		GHTool.SwitchImageTo(Muzzle, "Sardine_flap1");
		yield return new WaitForSeconds(0.1f);
		GHTool.SwitchImageTo(Muzzle, "Sardine_flap2");

		if (UnityEngine.Random.value < 0.5f) {
			GHTool.SwitchImageTo(Muzzle, "Sardine_flap1");
		} else {
			GHTool.SwitchImageTo(Muzzle, "Sardine_flap2");
		}
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(FlapTheSardine());
	}
}
