using UnityEngine;

public class OpenDoor : MonoBehaviour {
    public bool bOpen;
	// Use this for initialization
	void Start () 
	{
        bOpen = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void PlayOpenDoor()
    {
        transform.animation.Play("Take 001");
        bOpen = true;
    }
}
