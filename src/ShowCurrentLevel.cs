using Assets.Source.DataControl.GameData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no behaviour; the class name is all that is used.
/// </summary>
public class ShowCurrentLevel : MonoBehaviour {



	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
