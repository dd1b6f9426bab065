using UnityEngine;

public class Help_Item : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Destroys this object on the first frame in which move.Need_delete is true.
		if(move.Need_delete == true)
			Destroy(gameObject);
	}
}
