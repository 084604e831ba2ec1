using UnityEngine;

public class DebugBackToGS : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    void OnGUI()
    {
        if (GUI.Button(new Rect(20, 50, 100, 60), "BackToGS"))
        {
            GLoginUI.BackToGs();
        }
    }
}
