/*
 * Runs a spin on click. With coin_con at 1, it draws a number from 0 to 99, plays the standard
 * spin and a sound, then after 3 s switches to the slow animation and picks a prize coroutine by
 * range. Each prize coroutine waits 2 s, plays its animation and one to four chimes a second
 * apart; result shows the panel 2 s later. Otherwise the condition panel opens, and
 * onClickConditionOK closes it.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

public class Roll : MonoBehaviour {

	public AudioClip Roll_Standard, Roll_Slow, Roll_1;
	private int Roll_random;
	public GameObject Roll_condition, panel_result;
	private int max = 100;
	private int coin_con = 2;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
	void onClickRoll(){
		if (coin_con == 1) {
			// Random.Range with ints excludes max, so the values run from 0 to 99.
			Roll_random = Random.Range (0, max);
			print (Roll_random);
			gameObject.GetComponent<Animation> ().Play ("Standard");
			// Sounds play at the position of a scene object found by name, so that object must
			// exist whenever a spin or chime plays.
			AudioSource.PlayClipAtPoint (Roll_Slow, GameObject.Find ("Quay_dze").transform.position);
			StartCoroutine (Slow ());
		}
		else
			Roll_condition.SetActive (true);

	}
	void onClickConditionOK(){
		Roll_condition.SetActive (false);
	}
	IEnumerator Slow(){
		yield return new WaitForSeconds(3f);
		GetComponent<Animation> ().Play ("Slow");
		// Bands: 0–50 gives 100 (51 values), 51–70 gives 200, 71–80 gives 500, 81–88 gives 1000
		// and 89–96 gives 2000.
		if (Roll_random <= 50) {
			StartCoroutine (C100());
		} else if (Roll_random <= 70) {
			StartCoroutine (C200());
		} else if (Roll_random <= 80) {
			StartCoroutine (C500());
		} else if (Roll_random <= 88) {
			StartCoroutine (C1000());
		} else if (Roll_random <= 96) {
			StartCoroutine (C2000());
		}
	}
	IEnumerator C100(){
		yield return new WaitForSeconds(2f);
		GetComponent<Animation> ().Play ("100");
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		StartCoroutine(result());
	}
	IEnumerator C200(){
		yield return new WaitForSeconds(2f);
		GetComponent<Animation> ().Play ("200");
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		yield return new WaitForSeconds(1f);
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		StartCoroutine(result());
	}
	IEnumerator C500(){
		yield return new WaitForSeconds(2f);
		GetComponent<Animation> ().Play ("500");
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		yield return new WaitForSeconds(1f);
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		StartCoroutine(result());
	}
	IEnumerator C1000(){
		yield return new WaitForSeconds(2f);
		GetComponent<Animation> ().Play ("1000");
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		yield return new WaitForSeconds(1f);
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		yield return new WaitForSeconds(1f);
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		StartCoroutine(result());
	} 
	/// <summary>
	/// The 2000 prize chimes four times, so its panel appears 2 + 3 + 2 = 7 s after the slow
	/// animation starts.
	/// </summary>
	IEnumerator C2000(){
		yield return new WaitForSeconds(2f);
		GetComponent<Animation> ().Play ("2000");
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		yield return new WaitForSeconds(1f);
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		yield return new WaitForSeconds(1f);
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		yield return new WaitForSeconds(1f);
		AudioSource.PlayClipAtPoint (Roll_1, GameObject.Find ("Quay_dze").transform.position);
		StartCoroutine(result());
	}
	IEnumerator result() {
		yield return new WaitForSeconds(2f);
		panel_result.SetActive (true);
	}
}
