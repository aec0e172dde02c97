/*
 * Loads a scene by name through SceneManager; Start and Update do nothing.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
public class SceneChanger : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ChangeScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}
