using UnityEngine;

public class Toy : MonoBehaviour {
    /// <summary>
    /// -1 means unassigned; PutToy sets it to the index into AllToys.
    /// </summary>
    public int id = -1;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
