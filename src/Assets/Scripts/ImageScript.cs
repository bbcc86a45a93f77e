/*
 * Ends an intro image by enabling the main camera's CamRotateAround, then destroying this object
 * and loadingimg.
 */
using UnityEngine;

public class ImageScript : MonoBehaviour {
    public GameObject loadingimg;
	// Use this for initialization
	void Start () {
        
	}

    public void endimage()
    {
        Camera.main.GetComponent<CamRotateAround>().enabled = true;
        Destroy(gameObject);
        Destroy(loadingimg);
    }
}
