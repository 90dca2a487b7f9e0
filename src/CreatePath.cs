/*
 * On Start, builds one Way for each direct child of pathManager that has a PathManager, holding
 * that child's waypoint positions in order. It then logs this component as JSON built by
 * JsonUtility.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreatePath : MonoBehaviour {

	public Transform pathManager;
	public List<Way> Ways;

	void Start () {
		SaveFile();
	}

	public void GetPath() {
		Ways = new List<Way>();
		foreach(Transform way in pathManager) {
			PathManager path = way.GetComponent<PathManager>();
			if(path != null) {
				Ways.Add(new Way(path));
			}
			
		}
	}

	public void SaveFile() {		
		Debug.Log("save file");
		GetPath();
		string json = JsonUtility.ToJson(this);
		Debug.Log(json);
	}

}

[System.Serializable]
public class Way {
	public List<Vector2> way;

	public Way(PathManager _path) {
		way = new List<Vector2>();
		foreach(Transform waypoint in _path.waypoints) {
			// Assigning a world position to a Vector2 drops z, so only x and y are exported.
			way.Add(waypoint.position);
		}
		
	}

}
