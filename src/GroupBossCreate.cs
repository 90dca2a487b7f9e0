/*
 * On Start, stores the position of the Boss child and its mirror across x = 0 as the group's way.
 * It adds one InforFish with mirrored endpoints for each child of Fish, then logs the component as
 * JSON. A Boss at (3, 1) gives the way (3, 1) then (-3, 1).
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupBoss : MonoBehaviour {

    public int IdGroup;
    public string NameGroup;
    public float SpeedGroup;
	public List<InforFish> ListFish;
	public List<Vector2> way = new List<Vector2>();

	void Start () {

		// Replaces the list on each Start, so the way always holds exactly these two points.
		way = new List<Vector2>();

		way.Add(transform.Find("Boss").transform.position);
		way.Add(new Vector2(-transform.Find("Boss").transform.position.x, transform.Find("Boss").transform.position.y));

		Transform fishTranform = transform.Find("Fish");
		

		ListFish = new List<InforFish>();
		foreach(Transform fish_child in fishTranform)
		{		
			ListFish.Add(new InforFish(fish_child.GetComponent<Fish>()));
		}

		SaveFile();
	}

	

	public void SaveFile() {		
		Debug.Log("save file");

		string json = JsonUtility.ToJson(this);
		Debug.Log(json);
	}


}

[System.Serializable]
public class InforFish {
	public int TypeFish;
	public List<Vector2> way = new List<Vector2>();

	public InforFish(Fish _fish) {
		way = new List<Vector2>();
		TypeFish = _fish.typeFish;
		way.Add(_fish.gameObject.transform.position);
		way.Add(new Vector2(-_fish.gameObject.transform.position.x, _fish.gameObject.transform.position.y));
	}
}
