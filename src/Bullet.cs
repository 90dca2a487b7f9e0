/*
 * A fired bullet flies along its own up axis, bounces off tagged screen borders, and hits fish. On
 * a fish hit it spawns a net effect, passes itself and the fish to SFSResponse.PlayerShootFish,
 * plays the fish's hit effect and destroys itself. It is also destroyed on the first trigger
 * contact after three border bounces, or ten seconds after Start.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Bullet : MonoBehaviour {
	public int idBullet;
	public int typeBullet;
	public Player player;
	public  float speedBullet = 9f;
	int colliderNumber;
	bool hitFish;
	public GameObject objNet;
	public void SetInforBullet(int _idBullet,int _typeBullet, Player _player)
	{
		this.idBullet = _idBullet;
		this.typeBullet = _typeBullet;
		this.player = _player;
	}
	void Start()
	{
		StartCoroutine(IEAutoDestroy());
	}
	/// <summary>
	/// Velocity is rebuilt from rotation every frame, so the rotation changes made on a bounce are
	/// what actually turn the bullet.
	/// </summary>
	void Update () {
		GetComponent<Rigidbody2D>().velocity = transform.up * speedBullet;
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		// colliderNumber counts only border bounces. Once it reaches 3, any further trigger
		// contact destroys the bullet.
		if(colliderNumber < 3)
		{
			if (!hitFish && (other.gameObject.tag == "fish" || other.gameObject.tag == "fishBoss"))
			{
				hitFish = true;
				Showparticle();
				Fish fish = other.GetComponent<Fish>();
				SFSResponse.PlayerShootFish(this, fish);
				fish.EffectShootFish();

				// Destroy is deferred to the end of the frame, so the border checks below still
				// run during this call, and hitFish keeps a second fish entered in the same step
				// from being reported.
				Destroy(this.gameObject);
			}
			if (other.tag == "borderLeft" || other.tag == "borderRight")
			{
				colliderNumber +=1;
				Vector3 pointTemp = transform.position;
				Vector3 reflect = Vector3.Reflect((transform.position - pointTemp).normalized, Vector3.right);
				transform.GetComponent<Rigidbody2D>().velocity = reflect * speedBullet;
				// Negating z mirrors transform.up horizontally. For example, z = 30 points to
				// (-0.5, 0.87), and -30 points to (0.5, 0.87).
				transform.rotation = Quaternion.AngleAxis(-transform.rotation.eulerAngles.z, Vector3.forward);
			}
			else if (other.tag == "borderTop" || other.tag == "borderBottom")
			{
				Vector3 pointTemp = transform.position;
				colliderNumber += 1;
				Vector3 reflect = Vector3.Reflect((transform.position - pointTemp).normalized, Vector3.up);
				if (transform.rotation.eulerAngles.z < 0)
				{
					transform.rotation = Quaternion.AngleAxis(transform.rotation.eulerAngles.z - 180, Vector3.forward);
				}
				if (transform.rotation.eulerAngles.z > 0)
				{
					// The angle becomes 180 - z, which mirrors transform.up vertically. For
					// example, z = 30 gives up (-0.5, 0.87), and 150 gives (-0.5, -0.87).
					transform.rotation = Quaternion.AngleAxis(-transform.rotation.eulerAngles.z + 180, Vector3.forward);
				}
				transform.GetComponent<Rigidbody2D>().velocity =  reflect * speedBullet;

			}
		}
		else
			Destroy(this.gameObject);

	}
	
	/// <summary>
	/// Caps the bullet's lifetime at ten seconds, even if it never hits anything.
	/// </summary>
	IEnumerator IEAutoDestroy()
	{
		yield return new WaitForSeconds(10);
		Destroy(this.gameObject);
	}
	/// <summary>
	/// Spawns an active clone of objNet at the bullet's position and rotation, removed after 0.7 s.
	/// </summary>
	public void Showparticle()
	{
		GameObject objTemp = Instantiate(objNet, transform.position, transform.rotation);
		objTemp.SetActive(true);
		Destroy(objTemp, .7f);
	}

	/// <summary>
	/// Tints the child sprite to (0.5, 0.3, 0.3) over 0.2 s, then back to white after a 0.2 s
	/// delay.
	/// </summary>
	public void TweenColor()
	{
		iTween.ColorTo(transform.GetComponentInChildren<SpriteRenderer>().gameObject, iTween.Hash("r", 0.5f, "g", 0.3f,"b",0.3f,"time", 0.2f));
		iTween.ColorTo(transform.GetComponentInChildren<SpriteRenderer>().gameObject, iTween.Hash("r", 1, "g", 1, "b", 1, "delay", 0.2f, "time", 0.2f));
	}
}
