using UnityEngine;

public class DebugFacebook : MonoBehaviour {
    public string token = string.Empty;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI ()
	{
		if ( GUI.Button ( new Rect(0, 0, 100, 30), "Login") )
		{
		}
		
		if ( GUI.Button ( new Rect(0, 35, 100, 30), "Account To Fb") )
		{
		}

		if ( GUI.Button ( new Rect(0, 70, 100, 30), "Fb Login") )
		{
		}
	}
}
